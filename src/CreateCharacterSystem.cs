using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CasinoMiniJSON;
using DG.Tweening;
using SA.Common.Pattern;
using Facebook.Unity;

public class CreateCharacterSystem : MonoBehaviour {
	private string log = string.Empty;
	public InputField fieldNickname;
	public InputField fieldReferralCode;

	public GameObject loadingIcon;
	public GameObject textReferalCode;
	public Image profilePicture;
	private Texture2D finalTexture;
	public LobbyReward rewardPopUpScript;
	public GameObject overlay;
	bool isDefaultImage = true;
	Texture2D texture;

	void OnEnable(){
	}

	void OnDisable() {
	}

	/// <summary>
	/// Updates this instance.
	/// KEY PRESSED HANDLER
	/// </summary>
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(!GlobalSystem.instance.isLoading) {
				if(StaticData.popupState == EnumData.PopupState.on) {
					StaticData.popupState = EnumData.PopupState.off;
					GlobalSystem.instance.CloseAllPopup();
				} else {
					StaticData.popupState = EnumData.PopupState.on;
					GlobalSystem.instance.SetPopupConfirmExitGame();
				}
			}
		}
	}

	void Start(){
		if(string.IsNullOrEmpty(StaticData.facebookId) == false && StaticData.loginType == EnumData.LoginType.facebook) {
			if(FB.IsLoggedIn) {
				GetFacebookProfile();
			}
		
		} else if(string.IsNullOrEmpty(StaticData.googleId) == false && StaticData.loginType == EnumData.LoginType.google_plus) {
			GetGooglePlusProfile();
		} else if(string.IsNullOrEmpty(StaticData.playerAvatar) == false) {
			Debug.Log("avatar load-create "+StaticData.playerAvatar);
				StartCoroutine(CoreAPI.instance.LoadImage(StaticData.playerAvatar, null, profilePicture));
		}

		if(StaticData.loginType == EnumData.LoginType.guest) {
			fieldReferralCode.gameObject.SetActive(false);
			textReferalCode.SetActive(false);
		}

		Singleton<UM_Camera>.Instance.OnImagePicked += OnImageLoad;
	}

	void OnDestroy() {
		Singleton<UM_Camera>.Instance.OnImagePicked -= OnImageLoad;
	}


	void OnImageLoad(UM_ImagePickResult result) {
		Texture2D IMG = result.image;
		// A cancelled or failed pick brings no image, and the picture stays as it was.
		if(IMG == null) {
			return;
		}
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_chng_img", "btn_ok", null);

		loadingIcon.SetActive(true);
		profilePicture.gameObject.SetActive(false);
		texture = IMG;

		Texture2D hardCopyTexture = GlobalUtility.ChangeTextureFormat(texture, UnityEngine.TextureFormat.RGB24);
		
		if(hardCopyTexture.width > StaticData.maxWidthResolution || hardCopyTexture.height > StaticData.maxHeightResolution) {
			
			float widthRatio = (float)StaticData.maxWidthResolution / hardCopyTexture.width;
			float heightRatio = (float)StaticData.maxHeightResolution / hardCopyTexture.height;
			
			Texture2D rescaledTexture = null;
			if(widthRatio < heightRatio) {
				rescaledTexture = GlobalUtility.ScaleTexture(hardCopyTexture, (int)(hardCopyTexture.width * widthRatio), (int)(hardCopyTexture.height * widthRatio));
			} else {
				rescaledTexture = GlobalUtility.ScaleTexture(hardCopyTexture, (int)(hardCopyTexture.width * heightRatio), (int)(hardCopyTexture.height * heightRatio));
			}

			finalTexture = rescaledTexture;
		} else {
			finalTexture = hardCopyTexture;
		}
		Sprite sp = Sprite.Create(finalTexture, new Rect(0, 0,finalTexture.width, finalTexture.height), new Vector2(0.5f, 0.5f));
		loadingIcon.SetActive(false);
		profilePicture.gameObject.SetActive(true);
		profilePicture.sprite = sp;
		isDefaultImage = false;
	}

	/// <summary>
	/// Loads the image char.
	/// iniciate the load sprite function
	/// </summary>
	/// <param name="path">Path.</param>
	public void LoadImageChar(string path) {
		
		StartCoroutine(LoadSprite(path));
	}

	/// <summary>
	/// Loads the sprite.
	/// resize the picture, convert it into sprite save it into picture holder above
	/// </summary>
	/// <returns>The sprite.</returns>
	private IEnumerator LoadSprite(string path)
	{
		loadingIcon.SetActive(true);
		profilePicture.gameObject.SetActive(false);
		
		var filePath = "file://" + path;
		var www = new WWW(filePath);
		yield return www;

		Texture2D originalTexture = www.texture;
		www.Dispose();
		
		Texture2D rgb24Texture = GlobalUtility.ChangeTextureFormat(originalTexture, UnityEngine.TextureFormat.RGB24);

		if(rgb24Texture.width > StaticData.maxWidthResolution || rgb24Texture.height > StaticData.maxHeightResolution) {
			
			float widthRatio = (float)StaticData.maxWidthResolution / rgb24Texture.width;
			float heightRatio = (float)StaticData.maxHeightResolution / rgb24Texture.height;
			
			Texture2D rescaledTexture = null;
			if(widthRatio < heightRatio) {
				rescaledTexture = GlobalUtility.ScaleTexture(rgb24Texture, (int)(rgb24Texture.width * widthRatio), (int)(rgb24Texture.height * widthRatio));
			} else {
				rescaledTexture = GlobalUtility.ScaleTexture(rgb24Texture, (int)(rgb24Texture.width * heightRatio), (int)(rgb24Texture.height * heightRatio));
			}

			finalTexture = rescaledTexture;
		} else {
			finalTexture = rgb24Texture;
		}

		Sprite sp = Sprite.Create(finalTexture, new Rect(0, 0,finalTexture.width, finalTexture.height), new Vector2(0.5f, 0.5f));
		loadingIcon.SetActive(false);
		profilePicture.gameObject.SetActive(true);
		profilePicture.sprite = sp;
		isDefaultImage = false;
	}
	
	/// <summary>
	/// Uploads the data to server.
	/// </summary>
	private void UploadDataToServer() {
		APIRequest request = new APIRequest();
		request.apiName = "axhUpdateAvatar.php";
		List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();

		request.parser = UploadAPIParser;
		request.callback = UploadAPICallback;

		if(string.IsNullOrEmpty(fieldNickname.text) == false) {
			//add field nickname to formDataDictionary
			if(NetworkConfig.IsUsingEncryption) {
				encryptedData.Add(SecurityEncryptionUtility.Encrypt(fieldNickname.text.ToString()));
				request.formData.AddField("nickName", encryptedData[0].encrypted);
				request.formData.AddField("ivNickName", encryptedData[0].iv);
			} else {
				request.formData.AddField("nickName", fieldNickname.text);
			}
		}

		GlobalSystem.instance.ShowLoadingRotation(true);

		//add field photo to formaDataDictionary
		if(!isDefaultImage) {
			Texture2D IMTexture = ImageUtility.GetTextureFromSprite(profilePicture.sprite);
			request.formData.AddBinaryData("fileImage", IMTexture.EncodeToJPG(), "profile_picture", "text/plain");
		}

		if(string.IsNullOrEmpty(fieldReferralCode.text) == false) {
			//add field referralCode to formDataDictionary
			if(NetworkConfig.IsUsingEncryption) {
				encryptedData.Add(SecurityEncryptionUtility.Encrypt(fieldReferralCode.text.ToString()));
				request.formData.AddField("referralCode", encryptedData[1].encrypted);
				request.formData.AddField("ivReferralCode", encryptedData[1].iv);
			} else {
				request.formData.AddField("referralCode", fieldReferralCode.text);
			}
		}

		encryptedData.Clear();
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	private APIResponse UploadAPIParser(string jsonText) {
		CreateCharacterAPIResponse response = new CreateCharacterAPIResponse();
		Dictionary<string, object> N = Json.Deserialize(jsonText) as Dictionary<string, object>;

		Debug.Log("Create Character: " + jsonText);

		response.status = APIUtility.GetInt(N, "status");
		response.message = APIUtility.GetString(N, "message");
		response.nickName = APIUtility.GetString(N, "nickName");
		response.avatar = APIUtility.GetString(N, "avatar");

		response.rewards = APIUtility.GetLong(N, "rewards");

		if(response.rewards > 0) {
			response.rewardStringValue = GlobalUtility.CurrencyFormater(response.rewards);
			response.stackSize = 2;
			response.currType = EnumData.CurrencyType.silver; //silver
		}

		return response;
	}

	/// <summary>
	/// Uploads the API callback.
	/// CALLBACK UPLOAD DATA SERVER
	/// </summary>
	/// <param name="response">Response.</param>
	private void UploadAPICallback(APIResponse response) {
		GlobalSystem.instance.ShowLoadingRotation(false);
		if(response.isError) {
			Debug.Log("ERROR UPLOADING FILE-" + response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_error_upload", "btn_ok", null);
		} else {
			CreateCharacterAPIResponse jsonResult = (CreateCharacterAPIResponse)response;
			
			if(jsonResult.status == 1) {
				
				StaticData.userName = jsonResult.nickName;
				StaticData.playerAvatar = jsonResult.avatar;
				GlobalUtility.SaveData();
				StaticData.isCreateCharacterSuccess = true;
				

				if(Application.isMobilePlatform) {
					GlobalSystem.instance.RegisterDeviceToGCM();
				}

				GlobalSystem.instance.TrackAPI("Create Character", "Success Create Character", "Create Character", -1);
				Dictionary<string, object> eventValue = new Dictionary<string, object>();
				eventValue["fb_content_id"] = "character_creation";
				eventValue["fb_description"] = "Character creation was successful!";
				eventValue["fb_success"] = "1";
				GlobalSystem.instance.TrackEventsViaFacebook("Create Character", null, eventValue);

				if(Application.isMobilePlatform) {
					Dictionary<string, string> eventValues = new Dictionary<string, string>();
					eventValues.Add("af_success", "1");
					AppsFlyer.trackRichEvent("af_create_character", eventValues);
				}

				StaticData.isFirstTime = false;

				if(jsonResult.rewardStringValue != null || jsonResult.rewardStringValue == string.Empty) {
					GlobalSystem.instance.TrackAPI("Member Get Member", "Friend Referral Success", "Friend Referral", -1);
					Dictionary<string, object> eventValueMGM = new Dictionary<string, object>();
					eventValueMGM["fb_content_id"] = "member_get_member";
					eventValueMGM["fb_description"] = "Friend referral was successful!";
					eventValueMGM["fb_success"] = "1";
					GlobalSystem.instance.TrackEventsViaFacebook("Member Get Member", null, eventValueMGM);

					if(Application.isMobilePlatform) {
						Dictionary<string, string> eventValues = new Dictionary<string, string>();
						eventValues.Add("af_success", "1");
						AppsFlyer.trackRichEvent("af_member_get_member", eventValues);
					}

					overlay.SetActive(true);

					UpdatePCU();
				} else {
					UpdatePCU();
				}
			} else {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, jsonResult.message, "btn_ok", null);
			}
		}
	}

	private IEnumerator setReferralCodeReward(string value, int stackSize, EnumData.CurrencyType coinType) {
		RewardDailyLoginData data = new RewardDailyLoginData();
		data.rewardStringValue = value;
		data.stackSize = stackSize;
		data.currType = coinType;

		rewardPopUpScript.Init(data);

		yield return new WaitForSeconds(3.5f);

		UpdatePCU();
	}


	public void UpdatePCU() {
		GlobalSystem.instance.ShowLoadingRotation(true);
		APIRequest request = new APIRequest();
		request.apiName = "axhUpdatePCU.php";
		
		request.parser = UpdatePCUResponseParser;
		request.callback = UpdatePCUCallback;
		List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();
		
		//add field memberID to formDataDictionary
		if(NetworkConfig.IsUsingEncryption) {
			encryptedData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			request.formData.AddField("memberId", encryptedData[0].encrypted);
			request.formData.AddField("ivMemberId", encryptedData[0].iv);
		} else {
			request.formData.AddField("memberId", StaticData.playerId);
		}				
		
		encryptedData.Clear();
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}
	
	public APIResponse UpdatePCUResponseParser(string jsonText) {
		UpdatePCUAPIResponse response = new UpdatePCUAPIResponse();
		
		Dictionary<string, object> N = Json.Deserialize(jsonText) as Dictionary<string, object>;
		
		response.status = APIUtility.GetInt(N, "status");
		response.message = APIUtility.GetString(N, "message");

		return response;
	}
	
	private void UpdatePCUCallback(APIResponse response) {
		GlobalSystem.instance.ShowLoadingRotation(false);
		if(response.isError) {
			Debug.Log("Error: " + response.errorMessage);
			GlobalSystem.instance.ShowLoadingRotation(true);
			Invoke("UpdatePCU", 3f);
		} else {
			Debug.Log("back to lobby");
			SceneUtility.ChangeScene("Lobby");
		}
	}

	/// <summary>
	/// Btns the upload.
	/// </summary>
	public void Btn_Upload() {
		Singleton<UM_Camera>.instance.GetImageFromGallery();
	}

	public void BrowseGalery() {
		Debug.Log("Open Android Galery Here");

		#if UNITY_ANDROID && !UNITY_EDITOR
			string controllerObject = gameObject.name;
			string methodName = "LoadImageChar";

			
			object[] Parameters = new object[2];
			Parameters[0] = controllerObject;
			Parameters[1] = methodName;

			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("OpenGallery", Parameters);
		#endif
		
	}
	
	/// <summary>
	/// Btns Ok.
	/// click OK on the createcharacter scene
	/// </summary>
	public void Btn_OK() {

		if(fieldNickname.text.Length < 4) {
			Debug.Log("Nickname must be 3 or more character");
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_create_btn_ok", "btn_ok", null);

		} else {
			Debug.Log("nickname and referral is ok");
			
			if(fieldReferralCode.text.Length > 0) {
				if(fieldReferralCode.text.Length == 8) {
					UploadDataToServer();
				} else {
					GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops","login_referral_code_fail","btn_ok", null);
					
					fieldReferralCode.text = string.Empty;
				}
			} else {
				UploadDataToServer();
			}
		}
	}
	
	void GetFacebookProfile() {
		FB.API("/me?fields=first_name", HttpMethod.GET , DisplayNameCallBack);
		FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET , DisplayProfilePicCallBack);
		GlobalSystem.instance.ShowLoadingRotation(true);
	}
	
	void DisplayNameCallBack(IResult result) {
        string name = string.Empty;
        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.RawResult);
            IDictionary<string, object> dict = result.ResultDictionary;
            name = dict["first_name"].ToString();
            fieldNickname.text = name;
        }
        else
        {
            name = result.Error.ToString();
            Debug.Log(name);
            GlobalSystem.instance.SetPopupSingleBtn(string.Empty, name, null);
		}
	}
	
	/// <summary>
	/// Displaies the profile pic call back.
	/// </summary>
	/// <param name="result">Result.</param>
	void DisplayProfilePicCallBack(IGraphResult result) {
		GlobalSystem.instance.ShowLoadingRotation(false);
        if(result.Texture != null) {
            //Set Profile picture

			isDefaultImage = false;
			profilePicture.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2()); ;
        } else {
            string name = string.Empty;
            name = result.Error.ToString();
            Debug.Log(name);
            GlobalSystem.instance.SetPopupSingleBtn(string.Empty, name, null);
		}
	}

	/// <summary>
	/// GET DATA USER GOOGLE PLUS
	/// </summary>
	void GetGooglePlusProfile() {
		fieldNickname.text = Singleton<GooglePlayManager>.Instance.player.name;
		
		var myUrl = Singleton<GooglePlayManager>.Instance.player.iconImageUrl;
        StartCoroutine(CoreAPI.instance.LoadImage(myUrl, null, profilePicture));

		isDefaultImage = false;
	}


	//EXTENSION REFERRALCODE CHECK FUNCTION
	#region---extension

	private void CheckReferralMember(string memberName) {
		APIRequest request = new APIRequest();
		request.apiName = "axhPostReferralCode.php";
		
		request.parser = MemberGetMemberAPIParser;
		request.callback = MemberGetMemberAPICallback;
		List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();
		
		//add field memberName to formDataDictionary
		if(NetworkConfig.IsUsingEncryption) {
			encryptedData.Add(SecurityEncryptionUtility.Encrypt(memberName.ToString()));
			request.formData.AddField("referralCode", encryptedData[0].encrypted);
			request.formData.AddField("ivReferralCode", encryptedData[0].iv);
		} else {
			request.formData.AddField("referralCode", memberName);
		}
		encryptedData.Clear();
		GlobalSystem.instance.ShowLoadingRotation(true);		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}
	
	private APIResponse MemberGetMemberAPIParser(string jsonText) {
		
		MemberGetMemberAPIResponse response = new MemberGetMemberAPIResponse();

		Dictionary<string, object> N = Json.Deserialize(jsonText) as Dictionary<string, object>;
		Debug.Log(jsonText);
		response.status = APIUtility.GetInt(N, "status");
		response.message = APIUtility.GetString(N, "message");

		Dictionary<string, object> result = N["result"] as Dictionary<string, object>;
		response.childName = APIUtility.GetString(result, "childName");
		response.referralCode = APIUtility.GetString(result, "referralCode");
		response.rewards = APIUtility.GetLong(result, "rewards");
		response.rewardStringValue = GlobalUtility.CurrencyFormater(response.rewards);
		response.stackSize = 2;
		response.currType = EnumData.CurrencyType.silver; //silver if 0

		return response;
	}
	
	private void MemberGetMemberAPICallback(APIResponse response) {
		GlobalSystem.instance.ShowLoadingRotation(false);
		if(response.isError) {
			Debug.Log("ERROR UPLOADING CODE-" + response.errorMessage);
			fieldReferralCode.text = string.Empty;
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "createchar_invalid_referral", "btn_ok", null);
		} else {
			MemberGetMemberAPIResponse jsonResult = (MemberGetMemberAPIResponse)response;

			if(jsonResult.status == 1) {
				GlobalSystem.instance.TrackAPI("Member Get Member", "Friend Referral Success", "Friend Referral", -1);
				Dictionary<string, object> eventValue = new Dictionary<string, object>();
				eventValue["fb_content_id"] = "member_get_member";
				eventValue["fb_description"] = "Friend referral was successful!";
				eventValue["fb_success"] = "1";
				GlobalSystem.instance.TrackEventsViaFacebook("Member Get Member", null, eventValue);

				if(Application.isMobilePlatform) {
					Dictionary<string, string> eventValues = new Dictionary<string, string>();
					eventValues.Add("af_success", "1");
					AppsFlyer.trackRichEvent("af_member_get_member", eventValues);
				}

				overlay.SetActive(true);

				Invoke("UploadDataToServer", 3f);
			} else {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, jsonResult.message, "btn_ok", null);
			}
		}
	}

	#endregion
}
