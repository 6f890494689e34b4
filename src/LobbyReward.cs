/*
 * Shows a claimed daily reward's amount and chip image, and hides itself with a sound and a HUD
 * chip animation when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyReward : MonoBehaviour {
	public static LobbyReward instance;
	public Text txtReward;
	public Image imageReward;
	RewardDailyLoginData dataDailyLogin;

	void Awake() {
		instance = this;
	}

	void Start() {
		if (Application.loadedLevelName == "Poker Tutorial" || SceneUtility.currentScene == "Create Character")
			return;

		// Start runs once per component, so this 3-second auto close only happens after the first
		// enable, and never in the tutorial or character scenes.
		Invoke("BtnCloseReward", 3.0f);

	}

	void OnDestroy() {
		instance = null;
	}

	public void Init(RewardDailyLoginData reward) {
		gameObject.SetActive(true);
		txtReward.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, reward.rewardStringValue);
		GlobalSystem.instance.SpriteStackChipFormatter(imageReward, reward.stackSize, reward.currType);
	}

	public void BtnCloseReward() {
		GlobalSystem.instance.playSoundEndTap();
		HUDSystem.instance.SetGlobalChipAnimation();
		gameObject.SetActive(false);
	}

}
