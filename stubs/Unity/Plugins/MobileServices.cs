// Stand-in for the device services of the Stan's Assets mobile plug-ins: the gallery picker
// (UM_Camera) answers a small blank picture; Google Cloud Messaging (GoogleCloudMessageService)
// registers the device under a new registration id and, with no push server, gets no message;
// the native popups (AndroidMessage, MobileNativeMessage) and Google Analytics
// (AndroidGoogleAnalytics) print what they are given. Answers reach the game on the frame loop.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_Camera : Singleton<UM_Camera>
{
	public event Action<UM_ImagePickResult> OnImagePicked;

	public void GetImageFromGallery()
	{
		EngineLoop.RunOnFrameLoop(() => OnImagePicked?.Invoke(new UM_ImagePickResult(new Texture2D(64, 64))));
	}
}

public class UM_ImagePickResult
{
	public Texture2D image { get; private set; }

	internal UM_ImagePickResult(Texture2D image)
	{
		this.image = image;
	}
}

public class GoogleCloudMessageService : Singleton<GoogleCloudMessageService>
{
	public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;
	public static event Action<string> ActionCouldMessageLoaded;
	public static event Action<string, Dictionary<string, object>> ActionGCMPushLaunched;
	public static event Action<string, Dictionary<string, object>> ActionGCMPushReceived;

	public string registrationId { get; private set; }

	public string lastMessage { get; private set; }

	public void Init()
	{
		Debug.Log("GoogleCloudMessageService Init");
	}

	/// <summary>
	/// The registration id is a random GUID made on the first call and given again on every later
	/// call. The real service gets its id from Google's servers.
	/// </summary>
	public void RgisterDevice()
	{
		if (registrationId == null)
		{
			registrationId = Guid.NewGuid().ToString("N");
		}
		GP_GCM_RegistrationResult result = new GP_GCM_RegistrationResult(registrationId);
		EngineLoop.RunOnFrameLoop(() => ActionCMDRegistrationResult?.Invoke(result));
	}
}

public class GP_GCM_RegistrationResult
{
	public bool IsSucceeded { get; private set; }

	public string RegistrationDeviceId { get; private set; }

	internal GP_GCM_RegistrationResult(string registrationDeviceId)
	{
		IsSucceeded = true;
		RegistrationDeviceId = registrationDeviceId;
	}
}

public class UM_PushRegistrationResult
{
	public bool IsSucceeded;
	public string deviceId;
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Debug.Log("AndroidMessage " + title + ": " + message);
		return new AndroidMessage();
	}
}

public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message)
	{
		Debug.Log("MobileNativeMessage " + title + ": " + message);
	}
}

public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics>
{
	public void StartTracking()
	{
		Debug.Log("GoogleAnalytics StartTracking");
	}

	public void SetTrackerID(string trackerId)
	{
		Debug.Log("GoogleAnalytics SetTrackerID " + trackerId);
	}

	public void SendView(string sceneName)
	{
		Debug.Log("GoogleAnalytics SendView " + sceneName);
	}

	public void SendEvent(string categoryName, string actionName, string lableName, long value)
	{
		Debug.Log("GoogleAnalytics SendEvent " + categoryName + " | " + actionName + " | " + lableName + " | " + value);
	}

	public void CreateTransaction(string transID, string affiliation, float revenue, float tax, float shipping, string currencyCode)
	{
		Debug.Log("GoogleAnalytics CreateTransaction " + transID + " | " + affiliation + " | " + revenue + " | " + tax + " | " + shipping + " | " + currencyCode);
	}
}
