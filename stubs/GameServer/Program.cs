// The game's server stand-in: a plain stand-in for the game's backend and table server, so that
// the game's code can run on this machine. No game server is rebuilt here: every answer is a
// reply file, filled from the request.
//
// Run: dotnet run --project stubs/GameServer
// It listens on http://127.0.0.1:$GAME_SERVER_PORT/ (default 8080; 0 picks a free port) until
// stopped, and prints one line per thing it sees or sends:
//   listening on http://127.0.0.1:8080/
//   POST axhLoginEmail.php email=a@b.c userEmailPass=secret platformId=1 key=k sessionId=
//   GET /casino/image/avatar/1001.png
//   socket open <sid>
//   socket in join poker game {"zoneId":"12","gameId":"0","sessionId":"s-1","playerId":"1001"}
//   socket out join poker game success {"playerId":1001,...}
//   socket close <sid>
// Form fields are printed in the order sent, decrypted, without their iv partners; a file field
// prints as name=<N bytes>.
//
// HTTP: a POST whose path ends in an API name (axhInitial.php, qrlogin.php...) is answered with
// replies/<name>.json. In it, {{field}} is replaced by the request's form field of that name
// (escaped for a JSON string; "" when the field was not sent) and {{host}} by the host:port the
// request came to. A field sent beside an iv partner ("iv" + the field name with its first letter
// upper-cased, e.g. memberId and ivMemberId) is decrypted first: AES-128-CBC, PKCS7, key = the
// UTF-8 bytes of the constant in src/SecurityEncryptionUtility.cs, IV = the UTF-8 bytes of the
// iv field. An unknown name answers {"status":0,"message":"unknown api <name>"}. A GET of an
// image path (.png, .jpg, .jpeg, .gif) answers a blank 1x1 PNG.
//
// Variants: replies/<name>.<field>=<value>.json, when it exists for a field the request sent with
// that value, is used instead of replies/<name>.json (e.g. a wrong password answered as the
// server would).
//
// Tests: the environment variable GAME_SERVER_REPLIES names an extra folder laid out like
// replies/. A file there is used before the file of the same name in replies/ (its variants
// first, then its plain file), so a test can change any answer (a newer version, maintenance...)
// without editing the repository. Files are read at each request.
//
// socket.io: Engine.IO 4 over WebSocket at /socket.io/ on the same port: the open packet, a
// ping every 10 s, the connect (40 -> 40{"sid":...}) and events (42[...]).
// The table is scripted by replies/socket/<event>.json, one file per event the client emits:
// a JSON list of turns, each a list of {"event": name, "data": {...}, "delay": seconds}. The n-th
// time the client emits that event on a connection, turn n is sent (the last turn again once
// past the end); the counts start over at each "check online" (the client's answer to a winner).
// {{field}} is filled from the emitted payload, or else from the last payload of the connection
// that had that field (e.g. the seat "position" of "poker seat"); variants
// <event>.<field>=<value>.json (matched on the emitted payload) and GAME_SERVER_REPLIES/socket/
// work as for HTTP. Each delay counts from the event sent before it.
// An event without a file (register, poker exit table...) is only printed.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class Program
{
    // The constant of src/SecurityEncryptionUtility.cs.
    const string AesKey = "PLACEHOLDER_KEY_";

    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    static readonly object logLock = new object();

    public static CancellationToken stopping;

    public static void Main(string[] args)
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        if (string.IsNullOrEmpty(port))
        {
            port = "8080";
        }

        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(args);
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        WebApplication app = builder.Build();
        app.UseWebSockets();
        app.Run(Answer);
        stopping = app.Lifetime.ApplicationStopping;
        app.Start();

        Log("listening on " + app.Urls.First() + "/");
        app.WaitForShutdown();
    }

    public static void Log(string line)
    {
        lock (logLock)
        {
            Console.WriteLine(line.Replace("\r", "\\r").Replace("\n", "\\n"));
        }
    }

    static async Task Answer(HttpContext context)
    {
        HttpRequest request = context.Request;
        string path = request.Path.Value ?? "/";

        if (path.StartsWith("/socket.io") && context.WebSockets.IsWebSocketRequest)
        {
            WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
            await new TableConnection(socket).Run();
            return;
        }

        if (HttpMethods.IsPost(request.Method))
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            List<KeyValuePair<string, string>> fields = await ReadForm(request);
            Log("POST " + name + string.Concat(fields.Select(field => " " + field.Key + "=" + field.Value)));

            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> field in fields)
            {
                values.TryAdd(field.Key, field.Value);
            }
            values["host"] = request.Host.Value;

            string reply = FindReply(name, values);
            reply = reply == null
                ? "{\"status\":0,\"message\":\"unknown api " + JsonText(name) + "\"}"
                : Fill(reply, values);
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.WriteAsync(reply);
            return;
        }

        string extension = Path.GetExtension(path).ToLowerInvariant();
        if (HttpMethods.IsGet(request.Method) && (extension == ".png" || extension == ".jpg" || extension == ".jpeg" || extension == ".gif"))
        {
            Log("GET " + path);
            context.Response.ContentType = "image/png";
            await context.Response.Body.WriteAsync(BlankPng);
            return;
        }

        Log(request.Method + " " + path + " not found");
        context.Response.StatusCode = 404;
    }

    /// <summary>
    /// The form's fields in the order sent, encrypted ones decrypted and their iv partners left out.
    /// </summary>
    static async Task<List<KeyValuePair<string, string>>> ReadForm(HttpRequest request)
    {
        List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        if (!request.HasFormContentType)
        {
            return fields;
        }

        IFormCollection form = await request.ReadFormAsync();
        foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> field in form)
        {
            string ivName = "iv" + char.ToUpperInvariant(field.Key[0]) + field.Key.Substring(1);
            if (field.Key.StartsWith("iv") && field.Key.Length > 2 && form.ContainsKey(char.ToLowerInvariant(field.Key[2]) + field.Key.Substring(3)))
            {
                continue;
            }
            for (int i = 0; i < field.Value.Count; i++)
            {
                string value = field.Value[i];
                if (form.TryGetValue(ivName, out Microsoft.Extensions.Primitives.StringValues ivs) && i < ivs.Count)
                {
                    value = Decrypt(value, ivs[i]);
                }
                fields.Add(new KeyValuePair<string, string>(field.Key, value));
            }
        }
        foreach (IFormFile file in form.Files)
        {
            fields.Add(new KeyValuePair<string, string>(file.Name, "<" + file.Length + " bytes>"));
        }
        return fields;
    }

    static string Decrypt(string cipherText, string iv)
    {
        try
        {
            using Aes aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(AesKey);
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), Encoding.UTF8.GetBytes(iv), PaddingMode.PKCS7));
        }
        catch (Exception exception) when (exception is CryptographicException || exception is FormatException || exception is ArgumentException)
        {
            return cipherText;
        }
    }

    /// <summary>
    /// The text of the reply file for name (e.g. "axhInitial.php" or "socket/poker action"),
    /// GAME_SERVER_REPLIES first, variants before the plain file; null when there is none.
    /// </summary>
    public static string FindReply(string name, Dictionary<string, string> fields)
    {
        List<string> folders = new List<string>();
        string extra = Environment.GetEnvironmentVariable("GAME_SERVER_REPLIES");
        if (!string.IsNullOrEmpty(extra))
        {
            folders.Add(extra);
        }
        folders.Add(Path.Combine(AppContext.BaseDirectory, "replies"));

        foreach (string folder in folders)
        {
            foreach (KeyValuePair<string, string> field in fields)
            {
                if (field.Value.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                {
                    string variant = Path.Combine(folder, name + "." + field.Key + "=" + field.Value + ".json");
                    if (File.Exists(variant))
                    {
                        return File.ReadAllText(variant);
                    }
                }
            }
            string plain = Path.Combine(folder, name + ".json");
            if (File.Exists(plain))
            {
                return File.ReadAllText(plain);
            }
        }
        return null;
    }

    public static string Fill(string template, Dictionary<string, string> fields)
    {
        return Regex.Replace(template, @"\{\{(\w+)\}\}", match => fields.TryGetValue(match.Groups[1].Value, out string value) ? JsonText(value) : "");
    }

    static string JsonText(string value)
    {
        return JsonEncodedText.Encode(value, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString();
    }
}

/// <summary>
/// One socket.io client: Engine.IO 4 framing over its WebSocket, and the scripted table's answers.
/// </summary>
sealed class TableConnection
{
    const int PingInterval = 10000;

    readonly WebSocket socket;
    readonly string sid = Guid.NewGuid().ToString("N").Substring(0, 20);
    readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
    readonly Channel<(double delay, string name, string data)> outbox = Channel.CreateUnbounded<(double, string, string)>();
    readonly Dictionary<string, int> counts = new Dictionary<string, int>();
    readonly Dictionary<string, string> known = new Dictionary<string, string>();
    readonly CancellationTokenSource closed = new CancellationTokenSource();

    public TableConnection(WebSocket socket)
    {
        this.socket = socket;
    }

    public async Task Run()
    {
        Program.Log("socket open " + sid);
        await Send("0{\"sid\":\"" + sid + "\",\"upgrades\":[],\"pingInterval\":" + PingInterval + ",\"pingTimeout\":20000,\"maxPayload\":1000000}");
        Task pinging = Ping();
        Task sending = SendEvents();

        byte[] buffer = new byte[65536];
        MemoryStream message = new MemoryStream();
        try
        {
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, Program.stopping);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    break;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        await Receive(Encoding.UTF8.GetString(message.ToArray()));
                    }
                    message.SetLength(0);
                }
            }
        }
        catch (Exception exception) when (exception is WebSocketException || exception is OperationCanceledException)
        {
        }
        closed.Cancel();
        outbox.Writer.TryComplete();
        Program.Log("socket close " + sid);
        if (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseReceived)
        {
            try
            {
                await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch (WebSocketException)
            {
            }
        }
        await Task.WhenAll(pinging, sending);
    }

    async Task Receive(string packet)
    {
        if (packet.StartsWith("40"))
        {
            Program.Log("socket connect " + sid);
            await Send("40{\"sid\":\"" + sid + "\"}");
        }
        else if (packet.StartsWith("41"))
        {
            Program.Log("socket disconnect " + sid);
        }
        else if (packet.StartsWith("42"))
        {
            JsonArray items = JsonNode.Parse(packet.Substring(packet.IndexOf('['))) as JsonArray;
            string name = items[0].GetValue<string>();
            JsonNode data = items.Count > 1 ? items[1] : new JsonObject();
            Program.Log("socket in " + name + " " + data.ToJsonString());
            Play(name, data as JsonObject);
        }
    }

    /// <summary>
    /// Queues the turn of the event's reply file that this emission is due.
    /// </summary>
    void Play(string name, JsonObject payload)
    {
        if (name == "check online")
        {
            counts.Clear();
        }
        counts[name] = counts.TryGetValue(name, out int count) ? count + 1 : 1;

        Dictionary<string, string> fields = new Dictionary<string, string>();
        if (payload != null)
        {
            foreach (KeyValuePair<string, JsonNode> field in payload)
            {
                fields[field.Key] = field.Value is JsonValue value && value.TryGetValue(out string text) ? text : field.Value?.ToJsonString() ?? "";
                known[field.Key] = fields[field.Key];
            }
        }

        string reply = Program.FindReply(Path.Combine("socket", name), fields);
        if (reply == null)
        {
            return;
        }

        JsonArray turns;
        try
        {
            turns = JsonNode.Parse(Program.Fill(reply, known)) as JsonArray;
        }
        catch (JsonException exception)
        {
            Program.Log("socket error reply of " + name + ": " + exception.Message);
            return;
        }
        if (turns == null || turns.Count == 0)
        {
            return;
        }

        JsonArray turn = turns[Math.Min(counts[name], turns.Count) - 1] as JsonArray;
        foreach (JsonNode item in turn)
        {
            double delay = item["delay"] != null ? item["delay"].GetValue<double>() : 0;
            JsonNode data = item["data"] ?? new JsonObject();
            outbox.Writer.TryWrite((delay, item["event"].GetValue<string>(), data.ToJsonString()));
        }
    }

    async Task SendEvents()
    {
        try
        {
            await foreach ((double delay, string name, string data) in outbox.Reader.ReadAllAsync(closed.Token))
            {
                if (delay > 0)
                {
                    await Task.Delay(TimeSpan.FromSeconds(delay), closed.Token);
                }
                Program.Log("socket out " + name + " " + data);
                await Send("42[" + JsonSerializer.Serialize(name) + "," + data + "]");
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    async Task Ping()
    {
        try
        {
            while (true)
            {
                await Task.Delay(PingInterval, closed.Token);
                await Send("2");
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    async Task Send(string packet)
    {
        await sendLock.WaitAsync();
        try
        {
            if (socket.State == WebSocketState.Open)
            {
                await socket.SendAsync(Encoding.UTF8.GetBytes(packet), WebSocketMessageType.Text, true, CancellationToken.None);
            }
        }
        catch (WebSocketException)
        {
        }
        finally
        {
            sendLock.Release();
        }
    }
}
