using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One received emoticon of the profile's history tab: its picture and how many times it came.
/// </summary>
public class ProfilePlayerHistoryEmoticon : MonoBehaviour
{
    public Image imgEmoticon;
    public Text txtCounter;

    public void Init(PokerProfileHistoryEmoticonData data)
    {
        txtCounter.text = data.emoticonUsedCounter.ToString();

        for (int i = 0; i < StaticData.listEmotItem.Count; i++)
        {
            if (StaticData.listEmotItem[i].id == data.receivedEmoticonImageID)
            {
                imgEmoticon.sprite = AssetManager.instance.LoadSprite(StaticData.listEmotItem[i].keywordEmoSprite);
                break;
            }
        }
    }
}
