using System;

/// <summary>
/// Where the game's servers are. The Local environment is this machine: the backend and the
/// socket server listen on the port named by GAME_SERVER_PORT (8080 when it is not set).
/// </summary>
public static class NetworkConfig
{
    public enum EnvironmentType
    {
        Local,
        Development,
        Staging,
        Production
    }

    public static EnvironmentType runEnvironment = EnvironmentType.Local;

    /// <summary>
    /// When on, form fields go out AES-encrypted, each with its iv field.
    /// </summary>
    public static bool IsUsingEncryption = true;

    static string localPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080";

    /// <summary>
    /// Host and port of the HTTP backend, e.g. "127.0.0.1:8080".
    /// </summary>
    public static string backendIPAddress = "127.0.0.1:" + localPort;
    public static string backendRoot = "/casino/api/";

    public static string socketIPAddress = "127.0.0.1";
    public static int socketPort = int.Parse(localPort);

    public static string pingDestination = "127.0.0.1";
}
