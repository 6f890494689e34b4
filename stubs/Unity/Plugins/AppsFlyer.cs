// Stand-in for the AppsFlyer SDK for Unity (attribution and analytics): each call prints what it
// is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
		Print("setAppsFlyerKey " + key);
	}

	public static void setAppID(string appleAppId)
	{
		Print("setAppID " + appleAppId);
	}

	public static void setCollectAndroidID(bool shouldCollect)
	{
		Print("setCollectAndroidID " + shouldCollect);
	}

	public static void setCollectIMEI(bool shouldCollect)
	{
		Print("setCollectIMEI " + shouldCollect);
	}

	public static void setImeiData(string imeiData)
	{
		Print("setImeiData " + imeiData);
	}

	public static void setAndroidIdData(string androidIdData)
	{
		Print("setAndroidIdData " + androidIdData);
	}

	public static void setCurrencyCode(string currencyCode)
	{
		Print("setCurrencyCode " + currencyCode);
	}

	public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
	{
		Print("createValidateInAppListener " + aObject + " " + callbackMethod + " " + callbackFailedMethod);
	}

	/// <summary>
	/// In this stub no conversion data ever arrives, because it never calls the named object's
	/// callback methods, which the SDK does, so code waiting on that callback never runs.
	/// </summary>
	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
	{
		Print("loadConversionData " + callbackObject + " " + callbackMethod + " " + callbackFailedMethod);
	}

	public static void trackAppLaunch()
	{
		Print("trackAppLaunch");
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Print("trackRichEvent " + eventName + " {" + string.Join(", ", eventValues.Select(v => v.Key + "=" + v.Value)) + "}");
	}

	static void Print(string call)
	{
		Debug.Log("AppsFlyer " + call);
	}
}
