/*
 * Shows one day of the daily login reward as a gold "Day n" label, the reward text and a stacked
 * chip image, with a clear mark once the reward has been claimed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonus : MonoBehaviour
{
    public Text dailyTxt;
    public Text rewardValue;

    public Sprite defaultImage;
    public Image rewardImage ;
    public Image clearImage;

    RewardDailyLoginData dataDailyLogin;

    public void Init(RewardDailyLoginData reward,int idx)
    {
        dataDailyLogin = reward;
        // The mark is hidden first because ShowClearImage can only enable it, so a reused tile
        // does not keep an earlier mark.
        clearImage.enabled = false;
        ShowClearImage();
        
        // The index is zero-based: idx 0 shows "Day 1".
        string dayVal = "Day " + (idx + 1).ToString();
        dailyTxt.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, dayVal); 
        rewardValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold , dataDailyLogin.rewardStringValue);
        GlobalSystem.instance.SpriteStackChipFormatter(rewardImage, dataDailyLogin.stackSize, dataDailyLogin.currType);
    }

    public void ShowClearImage()
    {
        if (dataDailyLogin.rewardClaimFlag) 
        {
            clearImage.enabled = true;
        }
    }
}
