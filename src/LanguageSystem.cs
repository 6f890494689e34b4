using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CasinoMiniJSON;

internal class LanguageAPIResponse : APIResponse {
	public int languageIndex = -1;
}

/// <summary>
/// Language selection screen. Each language button stores the choice locally and then sends a
/// request.
/// </summary>
public class LanguageSystem : MonoBehaviour {
	private void ChangeScene () {
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Logs the language that is currently selected, stores it for LanguageManager and goes on.
	/// </summary>
	public void Btn_OK () {
		//SET LANGUAGE BISA DILIHAT DARI SINI
		if (StaticData.language == EnumData.LanguageType.english) {
			Debug.Log("dari System : English");
		} else if (StaticData.language == EnumData.LanguageType.bahasa) {
			Debug.Log("dari System : Bahasa");
		} else if (StaticData.language == EnumData.LanguageType.chinese_trad) {
			Debug.Log("dari System : che_trad");
		} else if (StaticData.language == EnumData.LanguageType.chinese_simple) {
			Debug.Log("dari System : che_simple");
		}
		PlayerPrefs.SetInt("choosenLanguage", (int)StaticData.language);
		ChangeScene();
	}

	private void Btn_API () {
		APIRequest request = new APIRequest();		
		request.apiName = "MASIH BELUM ADA";

		//section field yg berhubungan dgn email
		//dari game2 lama gak digunain, jd di-ignore saja
		List<SecurityEncryptionData> securityEncryptionDataList = new List<SecurityEncryptionData>();
		// With encryption on, the email goes as a ciphertext plus its IV in "ivEmail"; otherwise
		// it goes as plain text. The field is always empty here.
		if (NetworkConfig.IsUsingEncryption) {
			securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(""));
			request.formData.AddField("email", securityEncryptionDataList[0].encrypted);
			request.formData.AddField("ivEmail", securityEncryptionDataList[0].iv);
		} else {
			request.formData.AddField("email", "");
		}
		securityEncryptionDataList.Clear();

		//section field yg berhubungan dgn email

		request.callback = LanguageCallback;
		request.parser = LanguageResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// The language is stored in StaticData before the request is sent, so a request that fails
	/// does not undo the choice.
	/// </summary>
	public void Btn_ENG () {
		StaticData.language = EnumData.LanguageType.english;

		APIRequest request = new APIRequest();		
		request.apiName = "MASIH BELUM ADA";

		//section field yg berhubungan dgn email
		//dari game2 lama gak digunain, jd di-ignore saja
		
		List<SecurityEncryptionData> securityEncryptionDataList = new List<SecurityEncryptionData>();
		if (NetworkConfig.IsUsingEncryption) {
			securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(""));
			request.formData.AddField("email", securityEncryptionDataList[0].encrypted);
			request.formData.AddField("ivEmail", securityEncryptionDataList[0].iv);
		} else {
			request.formData.AddField("email", "");
		}		
		securityEncryptionDataList.Clear();

		//section field yg berhubungan dgn email

		request.callback = LanguageCallback;
		request.parser = LanguageResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	public void Btn_IND () {
		StaticData.language = EnumData.LanguageType.bahasa;

		APIRequest request = new APIRequest();		
		request.apiName = "MASIH BELUM ADA";

		//section field yg berhubungan dgn email
		//dari game2 lama gak digunain, jd di-ignore saja
		
		List<SecurityEncryptionData> securityEncryptionDataList = new List<SecurityEncryptionData>();
		if (NetworkConfig.IsUsingEncryption) {
			securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(""));
			request.formData.AddField("email", securityEncryptionDataList[0].encrypted);
			request.formData.AddField("ivEmail", securityEncryptionDataList[0].iv);
		} else {
			request.formData.AddField("email", "");
		}		
		securityEncryptionDataList.Clear();

		//section field yg berhubungan dgn email

		request.callback = LanguageCallback;
		request.parser = LanguageResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	public void Btn_CH_SIMPL () {
		StaticData.language = EnumData.LanguageType.chinese_simple;

		APIRequest request = new APIRequest();		
		request.apiName = "MASIH BELUM ADA";

		//section field yg berhubungan dgn email
		//dari game2 lama gak digunain, jd di-ignore saja
		
		List<SecurityEncryptionData> securityEncryptionDataList = new List<SecurityEncryptionData>();
		if (NetworkConfig.IsUsingEncryption) {
			securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(""));
			request.formData.AddField("email", securityEncryptionDataList[0].encrypted);
			request.formData.AddField("ivEmail", securityEncryptionDataList[0].iv);
		} else {
			request.formData.AddField("email", "");
		}
		securityEncryptionDataList.Clear();

		//section field yg berhubungan dgn email

		request.callback = LanguageCallback;
		request.parser = LanguageResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	public void Btn_CH_TRAD () {
		StaticData.language = EnumData.LanguageType.chinese_trad;

		APIRequest request = new APIRequest();		
		request.apiName = "MASIH BELUM ADA";

		//section field yg berhubungan dgn email
		//dari game2 lama gak digunain, jd di-ignore saja
		
		List<SecurityEncryptionData> securityEncryptionDataList = new List<SecurityEncryptionData>();
		if (NetworkConfig.IsUsingEncryption) {
			securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(""));
			request.formData.AddField("email", securityEncryptionDataList[0].encrypted);
			request.formData.AddField("ivEmail", securityEncryptionDataList[0].iv);
		} else {
			request.formData.AddField("email", "");
		}
		securityEncryptionDataList.Clear();

		//section field yg berhubungan dgn email

		request.callback = LanguageCallback;
		request.parser = LanguageResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	///
	/// Callback for language API
	/// 
	/// <param name="response">Response.</param>
	public void LanguageCallback (APIResponse response) {
		// Hides the loading spinner on both success and error.
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError) {
			Debug.Log(response.errorMessage);
			Debug.Log("Fatal System Error./n Commencing Shutdown...");
		} else {
			//do nothing
		}
	}

	///
	/// Parser for language API
	/// 
	/// <param name="jsonText">Json text.</param>
	public APIResponse LanguageResponseParser (string jsonText) {
		// The JSON body is not read, so languageIndex always keeps its default of -1.
		return new LanguageAPIResponse();
	}
}
