/*
 * Checks the NetworkUtility and GlobalUtility helpers, and how CoreAPI.SendRequestToServer turns
 * backend replies into APIResponse values. The request tests start a loopback HttpListener, point
 * NetworkConfig.backendIPAddress at it, and pump EngineLoop frames until the request's callback
 * fires; Dispose puts the old address back. Requests by apiName are judged by the reply's status
 * field, and requests by fixUrl by a code field that must be 100.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the game's own helpers that the jobs rest on. They share static state
/// (NetworkConfig, StaticData, the engine loop), so they run in one collection.
/// </summary>
[Collection("Game static state")]
public class GameRulesTests
{
    [Fact]
    public void BackendUrlIsThisMachinesPortRootAndApiName()
    {
        // When GAME_SERVER_PORT is set, the backend URL is expected to use that port, and 8080
        // otherwise.
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080";

        Assert.Equal("http://127.0.0.1:" + port + "/casino/api/axhInitial.php", NetworkUtility.ConstructBackendURL("axhInitial.php"));
    }

    [Fact]
    public void Md5SumIsLowerCaseHex()
    {
        // The expected value is the MD5 digest of "abc" written as 32 lower-case hex digits.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", NetworkUtility.Md5Sum("abc"));
    }

    [Fact]
    public void CurrencyListKeepsServerOrderIdsAndChips()
    {
        // 3000000000 is beyond int range, so the chip value has to be carried in a type wider than
        // int.
        List<object> chips = CasinoMiniJSON.Json.Deserialize("[{\"currencyID\":1,\"chip\":5000},{\"currencyID\":3,\"chip\":3000000000}]") as List<object>;

        List<CurrencyData> parsed = GlobalUtility.ParseCurrencyData(chips);

        Assert.Equal(2, parsed.Count);
        Assert.Equal(1, parsed[0].id);
        Assert.Equal(5000, parsed[0].value);
        Assert.Equal(3, parsed[1].id);
        Assert.Equal(3000000000, parsed[1].value);
    }

    [Fact]
    public void CurrencyFormaterGroupsThousands()
    {
        Assert.Equal("999", GlobalUtility.CurrencyFormater(999));
        Assert.Equal("1,234,567", GlobalUtility.CurrencyFormater(1234567));
    }

    [Fact]
    public void BackendRepliesFollowTheStatusRules()
    {
        using (Backend backend = new Backend())
        {
            // The four replies are status 0 with a message, status 0 without one, status 1, and an
            // empty body, one for each case checked below.
            backend.replies["axhZero.php"] = "{\"status\":0,\"message\":\"Wrong password\"}";
            backend.replies["axhZeroSilent.php"] = "{\"status\":0}";
            backend.replies["axhOk.php"] = "{\"status\":1,\"message\":\"fine\"}";
            backend.replies["axhEmpty.php"] = "";

            APIResponse error = Send(backend, "axhZero.php", null);
            Assert.True(error.isError);
            Assert.True(error.isConnect);
            Assert.Equal(0, error.callStatus);
            Assert.Equal("Wrong password", error.errorMessage);

            Assert.Equal("Unknown Error", Send(backend, "axhZeroSilent.php", null).errorMessage);

            APIResponse ok = Send(backend, "axhOk.php", null);
            Assert.False(ok.isError);
            // A status-1 reply is handed to request.parser, and the marked errorMessage shows that
            // the parser's response reached the callback.
            Assert.Equal("parsed {\"status\":1,\"message\":\"fine\"}", ok.errorMessage);

            APIResponse empty = Send(backend, "axhEmpty.php", null);
            Assert.True(empty.isError);
            Assert.True(empty.isConnect);
            Assert.Equal("Server Error : Empty json given", empty.errorMessage);

            string listening = NetworkConfig.backendIPAddress;
            // FreePort releases its port at once, so nothing listens there and the connection
            // fails; the test expects this to be reported as a timeout with callStatus 400.
            NetworkConfig.backendIPAddress = "127.0.0.1:" + Backend.FreePort();
            APIResponse unreachable = Send(backend, "axhOk.php", null);
            NetworkConfig.backendIPAddress = listening;
            Assert.True(unreachable.isError);
            Assert.False(unreachable.isConnect);
            Assert.True(unreachable.isTimeOut);
            Assert.Equal(400, unreachable.callStatus);
            Assert.Equal("Can't connect to server!!", unreachable.errorMessage);
        }
    }

    [Fact]
    public void FixedUrlRepliesSucceedOnlyWithCode100()
    {
        using (Backend backend = new Backend())
        {
            backend.replies["qrok.php"] = "{\"code\":100,\"status\":\"Reward claimed\"}";
            backend.replies["qrfail.php"] = "{\"code\":101,\"status\":\"Code used\"}";

            // With fixUrl set and no apiName, the request goes to that full URL; success then
            // rests on code 100, and the reply's status text becomes the error message.
            Assert.False(Send(backend, null, backend.root + "qrok.php").isError);

            APIResponse failed = Send(backend, null, backend.root + "qrfail.php");
            Assert.True(failed.isError);
            Assert.Equal(101, failed.callStatus);
            Assert.Equal("Code used", failed.errorMessage);
        }
    }

    /// <summary>
    /// Runs CoreAPI.SendRequestToServer as a coroutine on the engine's frame loop until its
    /// callback answers. The parser marks a response it made, so a parsed reply can be told apart.
    /// </summary>
    static APIResponse Send(Backend backend, string apiName, string fixUrl)
    {
        APIRequest request = new APIRequest();
        request.apiName = apiName;
        request.fixUrl = fixUrl;
        request.parser = jsonText => new APIResponse() { errorMessage = "parsed " + jsonText };
        APIResponse answer = null;
        request.callback = response => answer = response;

        GameObject host = new GameObject("CoreAPI test");
        // The coroutine advances only when EngineLoop.RunFrame runs, so the loop below drives it
        // frame by frame; the 20-second deadline returns null for a reply that never comes instead
        // of hanging.
        host.AddComponent<CoroutineHost>().StartCoroutine(new CoreAPI().SendRequestToServer(request));
        DateTime end = DateTime.Now.AddSeconds(20);
        while (answer == null && DateTime.Now < end)
        {
            EngineLoop.RunFrame();
        }
        UnityEngine.Object.Destroy(host);
        return answer;
    }

    class CoroutineHost : MonoBehaviour
    {
    }

    /// <summary>
    /// A loopback HTTP server answering each path's last segment with its reply; the backend
    /// address points at it while it runs.
    /// </summary>
    class Backend : IDisposable
    {
        public readonly Dictionary<string, string> replies = new Dictionary<string, string>();
        public readonly string root;
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// The field initializer captures the address before the constructor overwrites it, so
        /// Dispose can restore it.
        /// </summary>
        readonly string previousAddress = NetworkConfig.backendIPAddress;

        public Backend()
        {
            int port = FreePort();
            root = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(root);
            listener.Start();
            NetworkConfig.backendIPAddress = "127.0.0.1:" + port;
            // Requests are served on a background thread, which keeps the test thread free to pump
            // frames and does not keep the process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                try
                {
                    // GetContext blocks until a request arrives; an HttpListenerException ends the
                    // serving thread, and IsListening turns false once the listener is closed.
                    HttpListenerContext context = listener.GetContext();
                    string[] path = context.Request.Url.AbsolutePath.Split('/');
                    // Only the last path segment picks the reply, so /casino/api/axhOk.php and
                    // /qrok.php look up axhOk.php and qrok.php.
                    byte[] body = Encoding.UTF8.GetBytes(replies[path[path.Length - 1]]);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (HttpListenerException)
                {
                    return;
                }
            }
        }

        public static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused loopback port, which is read back
            // and then released.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            NetworkConfig.backendIPAddress = previousAddress;
            listener.Close();
        }
    }
}
