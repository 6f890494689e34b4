using System;
using Xunit;

/// <summary>
/// Rules of the game's own helpers that the jobs rest on. They share static state
/// (NetworkConfig, StaticData), so they run in one collection.
/// </summary>
[Collection("Game static state")]
public class GameRulesTests
{
    [Fact]
    public void BackendUrlIsThisMachinesPortRootAndApiName()
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080";

        Assert.Equal("http://127.0.0.1:" + port + "/casino/api/axhInitial.php", NetworkUtility.ConstructBackendURL("axhInitial.php"));
    }

    [Fact]
    public void Md5SumIsLowerCaseHex()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", NetworkUtility.Md5Sum("abc"));
    }
}
