/*
 * Fills one achievement row with a gold title, a white description and a white "current/max"
 * progress line. It hides the notifier unless the status is cleared, and shows the clear overlay
 * once the status is clearedandclaimed. Pressing the row hides any active object named "Panel
 * Reward", destroys an existing reward panel clone and builds a new PanelReward under the parent
 * given to Init. That panel gets the row's data, claim callback and selection overlay, so Init
 * must run before the button is used.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ListAchievementTitle : MonoBehaviour {

    public Text achievementTitle;
    public Text achievementDescription;
    public Text progress;
    public GameObject notifier;

    public GameObject overlayClear;
    public GameObject overlaySelected;

    public GameObject panelRewardPrefab;
    public Transform panelRewardParent;

    AchievementData data;
    Action<int> claim;
    List<GameObject> listGameObjTitle = new List<GameObject>();

    public void Init (AchievementData dataAchievement, Transform transform, Action<int> claimAction) {
        data = dataAchievement;
        // The parameter named transform hides the component's own transform property. It is stored
        // as the parent for reward panels and may be null, in which case createPanelReward looks a
        // parent up by name.
        panelRewardParent = transform;
        claim = claimAction;

        achievementTitle.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, data.achievementTitle);
        achievementDescription.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, data.achievementDescription);
		string currentProgress = GlobalUtility.CurrencyFormater(data.currentProgress);
		string maxProgress = GlobalUtility.CurrencyFormater(data.maxProgress);
		// Example: a progress of 1500 out of 3000 shows as the two formatted values joined by a
		// slash.
		progress.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, currentProgress + "/" + maxProgress);
        // Only the cleared status keeps the notifier in its prefab state; unclear and
        // clearedandclaimed both hide it.
        if(this.data.achievementStatusState != EnumData.AchievementStatusState.cleared) 
        {
            notifier.SetActive(false);
        }

        if(this.data.achievementStatusState == EnumData.AchievementStatusState.clearedandclaimed)
        {
            overlayClear.SetActive(true);
        }
    }

    public void btnListAchievementTitle () {
        // GameObject.Find returns only active objects, so a panel that is already hidden is left
        // as it is.
        GameObject oldPopup = GameObject.Find("Panel Reward");
        if(oldPopup)
        {
            oldPopup.SetActive(false);
        }
        createPanelReward();
    }

    void ClearList () {
        for (int i = 0, count = listGameObjTitle.Count; i < count ; i++) {
            Destroy(listGameObjTitle[i]);
        }
        listGameObjTitle.Clear();
    }

    void RemovePanelReward () {
        // Instantiated prefabs get the "(Clone)" suffix, which is how the previous panel is found;
        // only the first match is destroyed.
        GameObject oldClone = GameObject.Find("Panel Reward(Clone)");
        if (oldClone)
        {
            Destroy(oldClone);
        }
        else
        {
            return;
        }
        
    }

    void createPanelReward()
    {
        RemovePanelReward();

        GameObject gObj = Instantiate(panelRewardPrefab);
        
        Debug.Log(panelRewardParent);
        if (!panelRewardParent)
        {
            // This fallback runs when Init had no parent, and the result is kept in the field for
            // later presses. If no active object has that name, reading .transform throws.
            panelRewardParent = GameObject.Find("Panel Reward Container").transform;
        }
        // SetParent keeps the world position by default, so the local values are reset afterwards.
        // This puts the panel at the parent's origin, unrotated and at unit scale.
        gObj.transform.SetParent(panelRewardParent);
        gObj.transform.localPosition = Vector3.zero;
        gObj.transform.localEulerAngles = Vector3.zero;
        gObj.transform.localScale = Vector3.one;
        gObj.GetComponent<PanelReward>().Init(data, claim, overlaySelected);
    }
}
