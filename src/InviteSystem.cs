/*
 * Shows the player's referral code, fetched from the server, and builds one row per entry in
 * listInviteShow. Init sends the request with ReferralCodeResponseParser and ReferralCodeCallback.
 * The screen shows the cached code until the callback replaces it, and an empty code becomes the
 * "--------" placeholder. A share popup offers a Facebook feed post carrying the code. Guests are
 * sent to the Connect scene instead, and a Facebook user who is not logged in logs in first
 * through AuthCallback. StaticData.popupState is shared with Update, where Escape closes an open
 * popup or otherwise goes back a scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CasinoMiniJSON;
using Facebook.Unity;

/// <summary>
/// ReferralCodeResponseParser fills this from the "code" key of the server JSON.
/// </summary>
public class ReferralCodeAPIResponse : APIResponse {
	public string referralCode;
}

public class InviteSystem : MonoBehaviour {

	public Text referralCodePlayer;
	public Image inviteReward;
	public Transform parentList;
	public GameObject prefabListInvite;
	public GameObject popUp, popShare;

	public List<InviteData> listInviteShow = new List<InviteData>();

	/// <summary>
	/// Tracks the rows this screen created, so ClearList can destroy them.
	/// </summary>
	List<ListInvite> listCreatedObj = new List<ListInvite>();

	/// <summary>
	/// Popups are reset before anything can open them. The list is built after Init sends the
	/// request, without waiting for the reply.
	/// </summary>
	private void Start () {
		PopUpDefaultCondition();
		Init();
		CreateListTable();
	}

	private void Update () {
		// Escape is ignored while the global loading state is on.
		if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading) {
			if (StaticData.popupState == EnumData.PopupState.on) {
				PopUpDefaultCondition();
				GlobalSystem.instance.CloseAllPopup();
			} else {
				SceneUtility.BackToPreviousScene();
			}
		}
	}

	private void Init() {
		APIRequest request = new APIRequest();
		request.apiName = "axhGetReferralCode.php";
		request.callback = ReferralCodeCallback;
		request.parser = ReferralCodeResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

		// Shows the cached code right away, because the request above finishes later.
		referralCodePlayer.text = StaticData.referralCode;
		GlobalSystem.instance.SpriteStackChipFormatter(inviteReward, 2, EnumData.CurrencyType.diamond);
	}

	/// <summary>
	/// Destroys every created row and empties the tracker, so calling CreateListTable again
	/// rebuilds the list without duplicates.
	/// </summary>
	private void ClearList () {
		for (int i = 0, imax = listCreatedObj.Count; i < imax; i++) {
			Destroy(listCreatedObj[i].gameObject);
		}
		listCreatedObj.Clear();
	}

	public void CreateListTable() {
		//Panggil fungsi clear list disini
		ClearList();

		for (int i = 0, imax = listInviteShow.Count; i < imax; i++) {
			GameObject listObj = Instantiate(prefabListInvite);
			// SetParent keeps the world position by default, so the local position, rotation and
			// scale are reset afterwards to place the row relative to parentList.
			listObj.transform.SetParent(parentList);
			listObj.transform.localPosition = Vector3.zero;
			listObj.transform.localEulerAngles = Vector3.zero;
			listObj.transform.localScale = Vector3.one;
			listObj.GetComponent<ListInvite>().Init(listInviteShow[i]);
			listCreatedObj.Add(listObj.GetComponent<ListInvite>());
		}
	}

	/// <summary>
	/// Also sets popupState to off, which Update reads to decide whether Escape closes a popup or
	/// leaves the scene.
	/// </summary>
	private void PopUpDefaultCondition () {
		popUp.SetActive(false);
		popShare.SetActive(false);
		StaticData.popupState = EnumData.PopupState.off;
	}

	public void BtnPopShareClose () {
		GlobalSystem.instance.playSoundEndTap();
		PopUpDefaultCondition();
	}

	public void BtnPopShareOpen () {
		GlobalSystem.instance.playSoundTap();
		popUp.SetActive(true);
		popShare.SetActive(true);
		StaticData.popupState = EnumData.PopupState.on;
	}

	public void BtnFacebook() {
		// Guests get a notice whose callback moves to the Connect scene. Other login types share
		// right away if Facebook is logged in, and log in first if it is not.
		if(StaticData.loginType != EnumData.LoginType.guest) {
			if(FB.IsLoggedIn) {
				Uri shareLink = new Uri("http://m.onelink.me/5020b93a");
				Uri imgLink = new Uri("http://poker-gate.example/casino/image/logo/app_logo128.png");
				FB.FeedShare(AccessToken.CurrentAccessToken.UserId, shareLink, "Play Royal Poker Now!!", "GET IT ON GOOGLE PLAY", "Use this referral code to get rewards. My referral code is "+StaticData.referralCode, imgLink, "", ShareCallback);
			} else {
				Debug.Log("facebook login but error");
				FBLoginSDK();
			}	
		} else {
				Debug.Log("ShareLink success!");
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_notice", "invite_btn_fb", "", MoveToConnect);
				return;
		}
	}

	void MoveToConnect () {
		SceneUtility.ChangeScene("Connect");
	}

	void FBLoginSDK () {
		List<string> perms = new List<string>() {"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions(perms, AuthCallback);
		// The spinner is hidden at the start of AuthCallback, on every path.
		GlobalSystem.instance.ShowLoadingRotation(true);
	}


	void AuthCallback(IResult result) {
		GlobalSystem.instance.ShowLoadingRotation(false);
		// A login error shows a failure popup and shares nothing. The share runs only once the
		// login has taken effect.
		if (result.Error != null) {
			Debug.Log(result.Error);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "invite_fb_login_failed", "btn_ok");
			return;
		}
		if (FB.IsLoggedIn) {
			Uri shareLink = new Uri("http://m.onelink.me/5020b93a");
			Uri imgLink = new Uri("http://poker-gate.example/casino/image/logo/app_logo128.png");
			FB.FeedShare(AccessToken.CurrentAccessToken.UserId, shareLink, "Play Royal Poker Now!!", "GET IT ON GOOGLE PLAY", "Use this referral code to get rewards. My referral code is "+StaticData.referralCode, imgLink, "", ShareCallback);
		} else {
			Debug.Log("facebook login but error");
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "invite_fail_auth", "btn_ok");
		}
	}

	public void BtnGooglePlus () {
		Debug.Log("g+ Share");
		if (!string.IsNullOrEmpty(StaticData.googleId)) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "invite_fail_btn_g+", "btn_ok");
			return;
		}
		
		Debug.Log("ShareLink success!");
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "invite_fail_btn_g+", "btn_ok");
	}

	void GoogleLoginSDK () {
		if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected) {
			GlobalSystem.instance.GooglePlayConnect();
		} else {
			Social.localUser.Authenticate (AuthGoogleLogin);
		}
	}

	/// <summary>
	/// On success this stores the player id and shows the loading spinner. An empty id shows the
	/// login-failed popup instead.
	/// </summary>
	void AuthGoogleLogin (bool success) {
		if (success) {
			StaticData.googleId = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.player.playerId;
			GlobalSystem.instance.ShowLoadingRotation(true);
			if (!string.IsNullOrEmpty(StaticData.googleId)) {
			} else {
				// login gagal, munculkan pop up
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "invite_google_login_failed", "btn_ok");
			}
		} else {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "invite_google_auth_failed", "btn_ok");
		}
	}

	public void CopyReferralText () {
		//fungsi ini untuk meng copy text didalam referral text
		if (referralCodePlayer.text == "--------" || StaticData.referralCode == "--------") {
			return;
		}
		UniPasteBoard.SetClipBoardString(referralCodePlayer.text);

		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "invite_copy_referral", "btn_ok");
	}

	public void ReferralCodeCallback(APIResponse response) {
		// On error the code on screen is left as it was. The cast below relies on the response
		// coming from ReferralCodeResponseParser.
		if (response.isError) {
			Debug.Log(response.errorMessage);
		}else{
			ReferralCodeAPIResponse castedResponse = (ReferralCodeAPIResponse)response;
			if (castedResponse.referralCode == string.Empty) {
				StaticData.referralCode = "--------";
				referralCodePlayer.text = "--------";
			}else{
				StaticData.referralCode = castedResponse.referralCode;
				referralCodePlayer.text = castedResponse.referralCode;
			}
		}
	}

	public APIResponse ReferralCodeResponseParser(string jsonText) {
		Debug.Log("Referral Code json: " + jsonText);
		ReferralCodeAPIResponse response = new ReferralCodeAPIResponse();
		// The JSON is read as a dictionary, and only its "code" value is used.
		Dictionary<string, object> rawObj = Json.Deserialize(jsonText) as Dictionary<string, object>;
		response.referralCode = APIUtility.GetString(rawObj, "code");

		return response;
	}

	void ShareCallback (IShareResult result) {
		// Only a success without a post id closes the popup. A cancel, an error or a returned post
		// id just logs and leaves it open.
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) {
			Debug.Log("ShareLink Error: "+result.Error);
		} else if (!string.IsNullOrEmpty(result.PostId)) {
			// Print post identifier of the shared content
			Debug.Log(result.PostId);
		} else {
			// Share succeeded without postID
			Debug.Log("ShareLink success!");
			PopUpDefaultCondition();
		}
	}
}
