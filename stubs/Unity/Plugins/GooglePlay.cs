// Stand-in for the Google Play sign-in of the Stan's Assets mobile plug-ins (UM_GameServiceManager,
// GooglePlayConnection, GooglePlayManager): Connect signs in one test user, whose id and name come
// from GAME_GOOGLE_USER ("id:name"; default "g100001:Google Tester"), and answers success on the
// frame loop; the player profile answers that user's fields (no picture, no account e-mail).
using System;
using SA.Common.Pattern;
using UnityEngine;

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	public bool IsConnected { get; private set; }

	public void Connect()
	{
		EngineLoop.RunOnFrameLoop(() =>
		{
			IsConnected = true;
			GooglePlayManager.Instance.SignIn();
			GooglePlayConnection.Connected(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
			if (OnPlayerConnected != null)
			{
				OnPlayerConnected();
			}
		});
	}

	public void Disconnect()
	{
		EngineLoop.RunOnFrameLoop(() =>
		{
			IsConnected = false;
			GooglePlayManager.Instance.SignOut();
			if (OnPlayerDisconnected != null)
			{
				OnPlayerDisconnected();
			}
		});
	}
}

public static class GooglePlayConnection
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	internal static void Connected(GooglePlayConnectionResult result)
	{
		if (ActionConnectionResultReceived != null)
		{
			ActionConnectionResultReceived(result);
		}
	}
}

public enum GP_ConnectionResultCode
{
	SUCCESS = 0
}

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;

	internal GooglePlayConnectionResult(GP_ConnectionResultCode code)
	{
		this.code = code;
	}

	public bool IsSuccess
	{
		get { return code == GP_ConnectionResultCode.SUCCESS; }
	}
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
	static readonly TestUser user = TestUser.FromEnvironment("GAME_GOOGLE_USER", "g100001:Google Tester");

	public GooglePlayerTemplate player { get; private set; }

	public string currentAccount { get; private set; }

	internal void SignIn()
	{
		player = new GooglePlayerTemplate(user.id, user.name);
		currentAccount = string.Empty;
	}

	internal void SignOut()
	{
		player = null;
		currentAccount = null;
	}
}

public class GooglePlayerTemplate
{
	public string playerId { get; private set; }

	public string name { get; private set; }

	public string iconImageUrl { get; private set; }

	internal GooglePlayerTemplate(string playerId, string name)
	{
		this.playerId = playerId;
		this.name = name;
		iconImageUrl = string.Empty;
	}
}
