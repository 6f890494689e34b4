/*
 * An achievement row with a coin reward that opens a reward panel for itself when tapped. Init
 * stores the data, the parent for the panel and the claim callback, then fills the texts. The
 * button handler hides any object named "Panel Reward", destroys an earlier clone, and
 * instantiates a fresh panel under the parent, passing it the data, the claim callback and this
 * row's selection overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListAchievementCoins : MonoBehaviour {


	public Text achievementDescription;
	public Text progress;

	public GameObject notifier;
	public GameObject overlayClear;
	public GameObject overlaySelected;

	public GameObject panelRewardPrefab;
	public Transform panelRewardParent;

	AchievementData data;
	System.Action<int> claim;

	public void Init(AchievementData dataAchievement, Transform transform, System.Action<int> claimAction)
	{
		data = dataAchievement;
		panelRewardParent = transform;
		claim = claimAction;

		achievementDescription.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, data.achievementDescription);

		var cur = GlobalUtility.CurrencyFormater (data.currentProgress); 
		var max = GlobalUtility.CurrencyFormater (data.maxProgress);
		progress.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, cur + "/" + max);
		// The notifier stays visible only in the cleared state; cleared-and-claimed shows the
		// clear overlay instead.
		if (data.achievementStatusState != EnumData.AchievementStatusState.cleared) {
			notifier.SetActive (false);
		}
		if (data.achievementStatusState == EnumData.AchievementStatusState.clearedandclaimed) {
			overlayClear.SetActive (true);
		}
	}

	public void btnListAchievementCoins()
	{
		GameObject oldPopup = GameObject.Find ("Panel Reward");
		if (oldPopup) {
			oldPopup.SetActive (false);
		}
		createPanelReward ();

	}

	void removePanelReward(){
		GameObject popNotif = GameObject.Find("Panel Reward(Clone)");
		if (popNotif){
			Destroy (popNotif);
		}
	}

	void createPanelReward(){
		removePanelReward();
		GameObject popReward = Instantiate (panelRewardPrefab);
		Debug.Log (panelRewardParent);
		// When Init received no parent, the container is looked up by name, and the .transform
		// access throws if no such object exists.
		if (!panelRewardParent) {
			panelRewardParent = GameObject.Find ("Panel Reward Container").transform;
		}
		popReward.transform.SetParent (panelRewardParent);
		// Local position, rotation and scale are reset after parenting so the panel sits at the
		// container's origin at its prefab size.
		popReward.transform.localPosition = Vector3.zero;
		popReward.transform.localEulerAngles = Vector3.zero;
		popReward.transform.localScale = Vector3.one;
		popReward.GetComponent<PanelReward> ().Init (data, claim, overlaySelected);

	}

}
