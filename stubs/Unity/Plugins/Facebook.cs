// Stand-in for the Facebook SDK for Unity (Facebook.Unity): it signs in one test user, whose id
// and name come from GAME_FB_USER ("id:name"; default "100001:Facebook Tester"). Graph calls on
// /me answer that user's fields (id, name, first_name; the user shares no others) and
// /me/picture a blank picture; a feed share answers success. Analytics calls print what they are
// sent. As the SDK does, every answer reaches its callback on the frame loop, after the call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public interface IResult
	{
		string Error { get; }

		string RawResult { get; }

		IDictionary<string, object> ResultDictionary { get; }

		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	sealed class Result : ILoginResult, IGraphResult, IShareResult
	{
		public string Error { get; set; }

		public string RawResult { get; set; }

		public IDictionary<string, object> ResultDictionary { get; set; }

		public bool Cancelled { get; set; }

		public Texture2D Texture { get; set; }

		public string PostId { get; set; }

		internal static Result Of(Dictionary<string, object> fields)
		{
			return new Result { RawResult = JsonSerializer.Serialize(fields), ResultDictionary = fields };
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }

		internal AccessToken(string userId)
		{
			UserId = userId;
		}
	}

	public static class FB
	{
		static readonly TestUser user = TestUser.FromEnvironment("GAME_FB_USER", "100001:Facebook Tester");

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			EngineLoop.RunOnFrameLoop(() =>
			{
				IsInitialized = true;
				if (onInitComplete != null)
				{
					onInitComplete();
				}
			});
		}

		public static void ActivateApp()
		{
			Debug.Log("Facebook ActivateApp");
		}

		/// <summary>
		/// The sign-in comes without a login dialog and never fails or is cancelled. Every
		/// permission asked for is listed as granted. With the real SDK, the user sees a dialog and
		/// may cancel it or decline permissions.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			EngineLoop.RunOnFrameLoop(() =>
			{
				AccessToken.CurrentAccessToken = new AccessToken(user.id);
				Dictionary<string, object> fields = new Dictionary<string, object>();
				fields["user_id"] = user.id;
				fields["granted_permissions"] = string.Join(",", permissions ?? Enumerable.Empty<string>());
				callback?.Invoke(Result.Of(fields));
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			EngineLoop.RunOnFrameLoop(() => callback?.Invoke(Graph(query)));
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Facebook FeedShare to " + toId + ": " + link + " | " + linkName + " | " + linkCaption + " | " + linkDescription + " | " + picture);
			// Without the publish permission the share dialog answers success with no post id.
			EngineLoop.RunOnFrameLoop(() => callback?.Invoke(Result.Of(new Dictionary<string, object>())));
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("Facebook LogAppEvent " + logEvent + " " + valueToSum + " " + Print(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("Facebook LogPurchase " + logPurchase + " " + currency + " " + Print(parameters));
		}

		static string Print(Dictionary<string, object> parameters)
		{
			return parameters == null ? "{}" : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		}

		// "/me?fields=a,b" and "/me/picture?width=..&height=..[&redirect=0]" of the signed-in user.
		static Result Graph(string query)
		{
			if (!IsLoggedIn)
			{
				return new Result { Error = "An active access token must be used to query information about the current user." };
			}
			string[] parts = query.Split('?');
			Dictionary<string, string> args = new Dictionary<string, string>();
			if (parts.Length > 1)
			{
				foreach (string pair in parts[1].Split('&'))
				{
					string[] keyValue = pair.Split('=');
					args[keyValue[0]] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : string.Empty;
				}
			}
			Dictionary<string, object> fields = new Dictionary<string, object>();
			if (parts[0] == "/me")
			{
				string[] asked = args.ContainsKey("fields") ? args["fields"].Split(',') : new string[] { "name" };
				fields["id"] = user.id;
				if (asked.Contains("name"))
				{
					fields["name"] = user.name;
				}
				if (asked.Contains("first_name"))
				{
					// The first name is the user's name cut at its first space. For example,
					// "Facebook Tester" gives "Facebook". The Graph API instead answers the first
					// name stored in the profile.
					fields["first_name"] = user.name.Split(' ')[0];
				}
				return Result.Of(fields);
			}
			if (parts[0] == "/me/picture")
			{
				int width = args.ContainsKey("width") ? int.Parse(args["width"]) : 50;
				int height = args.ContainsKey("height") ? int.Parse(args["height"]) : 50;
				if (args.ContainsKey("redirect") && args["redirect"] == "0")
				{
					// The test user has no picture of their own: the default silhouette, at no address.
					Dictionary<string, object> data = new Dictionary<string, object>();
					data["url"] = string.Empty;
					data["is_silhouette"] = true;
					data["width"] = width;
					data["height"] = height;
					fields["data"] = data;
					return Result.Of(fields);
				}
				return new Result { RawResult = string.Empty, Texture = new Texture2D(width, height) };
			}
			return new Result { Error = "Unknown path components: " + parts[0] };
		}
	}
}
