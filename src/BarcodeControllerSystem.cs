/*
 * Reads a barcode from the device camera and posts the decoded text to a QR login endpoint. Start
 * sets up the camera feed, the decoder and two encoders, then shows the feed on the plane. Update
 * polls the decoder every frame and passes the first successful result to SendQRCode, which signs
 * and sends the request. QrPromoResponseParser turns the reply into a response object, and
 * QrPromoCallback shows a popup that leads back to the lobby. OnDestroy stops the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CielaSpike.Unity.Barcode;
using System;

public class BarcodeControllerSystem : MonoBehaviour {
    public GameObject plane;
    WebCamTexture cameraTexture;
    Material cameraMat;
    WebCamDecoder decoder;
    GUIContent qrImage = new GUIContent();
    GUIContent pdf417Image = new GUIContent();
    GUIContent resultString = new GUIContent();
    IBarcodeEncoder qrEncoder;
    IBarcodeEncoder pdf417Encoder;
    Vector2 scroll = Vector2.zero;
    /// <summary>
    /// Once Update sets this, nothing in this class clears it, so only the first decoded result in
    /// each scene instance is sent.
    /// </summary>
    bool isSuccessDecode = false;


    void Update () {
        // Unity reports the Android back key as Escape, so either one leaves the scanner for the
        // lobby.
        if(Input.GetKeyDown(KeyCode.Escape)){
            SceneUtility.ChangeScene( "Lobby" );
        }

        var result = decoder.Result;
        bool foundBarcode = false;
        // The flag is set before the request goes out, so a barcode that stays in view does not
        // trigger repeated requests on later frames.
        if(result.Success && !isSuccessDecode){
            foundBarcode = true;
            isSuccessDecode = true;
            SendQRCode (result.Text);
        }

     }

    void SendQRCode(string result){
        GlobalSystem.instance.ShowLoadingRotation (true);
        // Whole seconds since the Unix epoch, truncated to int and sent as the "time" field.
        int time = (int)DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
        // The signature input is the decoded text, the session, the time and the secret key joined
        // in that order. For example, text "abc", session "s" and time 1000 give "abcs1000"
        // followed by the key.
        string hashThis = result + StaticData.apiSession + time + StaticData.MD5KeySecret;

        APIRequest request = new APIRequest();
        request.fixUrl = "https://api.gameserver.example/html/qrlogin.php";
        request.formData.AddField("qrEncoded", result);
        request.formData.AddField("sessUser", StaticData.apiSession);
        request.formData.AddField("time", time.ToString());
        request.formData.AddField("sign", NetworkUtility.Md5Sum(hashThis));

        request.callback = QrPromoCallback;
        request.parser = QrPromoResponseParser;
        // The request runs as a coroutine on this component, so it stops if this object is
        // destroyed.
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Runs the same signed request as SendQRCode with a fixed payload instead of a scanned one. It
    /// does not show the loading indicator.
    /// </summary>
    public void SendQRCodeBtnTest(){
		int time = (int)DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;

		string result = "TW96aWxsYS81LjAgKFdpbmRvd3MgTlQgNi4xOyBXT1c2NCkgQXBwbGVXZWJLaXQvNTM3LjM2IChLSFRNTCwgbGlrZSBHZWNrbykgQ2hyb21lLzQ5LjAuMjYyMy4xMTIgU2FmYXJpLzUzNy4zNg==,MWY1NWY2MWE2MDhiMjVmMzAzMTJlY2ViNTJiZGE4Y2Y=";
		string hashThis = result + StaticData.apiSession + time + StaticData.MD5KeySecret;

		APIRequest request = new APIRequest();
		request.fixUrl = "https://api.gameserver.example/html/qrlogin.php";
		request.formData.AddField("qrEncoded", result);
		request.formData.AddField("sessUser", StaticData.apiSession);
		request.formData.AddField("time", time.ToString());
		request.formData.AddField("sign", NetworkUtility.Md5Sum(hashThis));

		request.callback = QrPromoCallback;
		request.parser = QrPromoResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

    IEnumerator Start () {
		
        // Reading .material gives this renderer its own material instance, so the camera texture
        // assigned later appears only on this plane.
        cameraMat = plane.GetComponent<MeshRenderer>().material;


		// Initialize the decoder and barcode encoders.
		decoder = GetComponent<WebCamDecoder>();
		qrEncoder = Barcode.GetEncoder(BarcodeType.QR_CODE, new QrCodeEncodeOptions() { ECLevel = QrCodeErrorCorrectionLevel.H });
		pdf417Encoder = Barcode.GetEncoder(BarcodeType.PDF_417);

		// Set some basic encoding options.
		qrEncoder.Options.Margin = 1;
		pdf417Encoder.Options.Margin = 2;

		// The web player platforms need webcam permission before the devices can be opened.
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
		}
		WebCamDevice[] devices = WebCamTexture.devices;
		string deviceName = devices[0].name;
		// Takes the first listed camera and asks for a resolution of half the screen in each
		// dimension.
		cameraTexture = new WebCamTexture(deviceName, Screen.width / 2, Screen.height / 2);
		cameraTexture.Play();


		// Waits for the decoder's start coroutine to finish before the feed is shown on the plane.
		yield return StartCoroutine(decoder.StartDecoding(cameraTexture));
        cameraMat.mainTexture = cameraTexture;
        // Turns the plane about its up axis by the camera's reported rotation, so the image
        // appears upright.
        plane.transform.rotation = plane.transform.rotation * Quaternion.AngleAxis (cameraTexture.videoRotationAngle, Vector3.up);

	}

    // Leaving the scene stops the camera, which otherwise keeps running.
    void OnDestroy () {
        if (cameraTexture != null) {
            cameraTexture.Stop();
        }
    }

    IEnumerator DoneQR(){
        // Stops the decoder after a result has been handled.
        decoder.StopDecoding();
		yield return new WaitForSeconds(0.4f);
    }

    //callback for promo qr api
    public void QrPromoCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        // This popup is replaced right away by the error or success popup set below.
        GlobalSystem.instance.SetPopupSingleBtn("Success", "Callback was successful", null);
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            //no retry if error
            GlobalSystem.instance.SetPopupSingleBtn("Error", 
                response.errorMessage, ChangeToLobby);
        }
        else
        {
            // The cast holds because QrPromoResponseParser always builds a QrPromoAPIResponse.
            QrPromoAPIResponse apiResponse = (QrPromoAPIResponse)response;
            GlobalSystem.instance.TrackAPI("Reward Exchange", "Success QR Read", "QR Promo", -1);


            Dictionary<string, object> dictTrack = new Dictionary<string, object>();
            dictTrack["fb_content_id"] = "open_promo_qr";
            dictTrack["fb_description"] = "Opening QR for Reward Exchange";
            dictTrack["fb_success"] = "1";

            GlobalSystem.instance.TrackEventsViaFacebook("Exchange Rewards via QR", null, dictTrack);
            if (Application.isMobilePlatform)
            {
                
                Dictionary<string, string> dicAF = new Dictionary<string, string>();
                dicAF.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_promo_qr", dicAF);

            }


            GlobalSystem.instance.SetPopupSingleBtn("Success",
                apiResponse.message, ChangeToLobby);
        }

        // Both branches end here, so decoding stops whether the server accepted or rejected the
        // code.
        StartCoroutine("DoneQR");
    }

    void ChangeToLobby()
    {
        SceneUtility.ChangeScene("Lobby");
    }

    public APIResponse QrPromoResponseParser(string jsonText)
    {
        Debug.Log("QR Promo Json: " + jsonText);
        QrPromoAPIResponse result = new QrPromoAPIResponse();
        Dictionary<string, object> dict =
            CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        result.status = APIUtility.GetInt(dict, "code");
        // The popup text comes from the JSON "status" field, while the numeric result comes from
        // "code".
        result.message = APIUtility.GetString(dict, "status");

        // Only code 100 counts as success. For example, code 100 leaves isError false, and code
        // 200 sets it true.
        if (result.status != 100)
        {
            result.isError = true;
        }

        return result;
    }
}
