// The one test user the sign-in stand-ins (Facebook, Google Play) sign in: "id:name" from an
// environment variable (GAME_FB_USER, GAME_GOOGLE_USER), or the stand-in's default.
using System;

internal sealed class TestUser
{
	internal readonly string id;
	internal readonly string name;

	TestUser(string id, string name)
	{
		this.id = id;
		this.name = name;
	}

	internal static TestUser FromEnvironment(string variable, string defaultUser)
	{
		string user = Environment.GetEnvironmentVariable(variable);
		string[] parts = (string.IsNullOrEmpty(user) ? defaultUser : user).Split(new char[] { ':' }, 2);
		return new TestUser(parts[0], parts.Length > 1 ? parts[1] : parts[0]);
	}
}
