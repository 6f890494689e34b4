using System;
using System.Collections.Generic;

using CasinoMiniJSON;
using SocketIO;

/// <summary>
/// The game's access to the socket.io connection. It keeps the handlers it is given, so they stay
/// attached when GlobalSystem hands it a new SocketIOComponent (ChangePort).
/// </summary>
public class SocketManager
{
    public static SocketManager instance;

    private SocketIOComponent socket;
    private Dictionary<string, List<Action<SocketIOEvent>>> events = new Dictionary<string, List<Action<SocketIOEvent>>>();

    public SocketManager()
    {
        instance = this;
    }

    public bool IsConnected
    {
        get { return socket != null && socket.IsConnected; }
    }

    public void Init(SocketIOComponent socket)
    {
        this.socket = socket;

        foreach (KeyValuePair<string, List<Action<SocketIOEvent>>> item in events)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                socket.On(item.Key, item.Value[i]);
            }
        }
    }

    public void Connect()
    {
        socket.Connect();
    }

    public void Close()
    {
        socket.Close();
    }

    public void RegisterEvent(string eventName, Action<SocketIOEvent> callback)
    {
        if (!events.ContainsKey(eventName))
        {
            events[eventName] = new List<Action<SocketIOEvent>>();
        }
        events[eventName].Add(callback);
        socket.On(eventName, callback);
    }

    public void UnregisterEvent(string eventName, Action<SocketIOEvent> callback)
    {
        if (events.ContainsKey(eventName))
        {
            events[eventName].Remove(callback);
        }
        socket.Off(eventName, callback);
    }

    public void EmitEvent(string eventName, JSONObject data)
    {
        socket.Emit(eventName, data);
    }

    /// <summary>
    /// Tells the socket server which session and player this connection belongs to.
    /// </summary>
    public void RegisterSession()
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData["sessionId"] = StaticData.apiSession;
        postData["playerId"] = StaticData.playerId.ToString();

        EmitEvent("register", new JSONObject(postData));
    }

    /// <summary>
    /// The server banned this account: the socket closes, the session is dropped and the player
    /// is sent to Login with the ban notice. An empty time means a permanent ban.
    /// </summary>
    public void BanSuccess(SocketIOEvent e)
    {
        Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        string time = APIUtility.GetString(data, "time");

        Close();

        DataUtility.RemoveSessionID();
        DataUtility.RemoveStaticUserData();
        GlobalUtility.SaveData();

        SceneUtility.ChangeScene("Login");
        GlobalSystem.instance.StopAnnounce();

        if (string.IsNullOrEmpty(time))
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "global_ban_account_permanent", "btn_ok");
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "global_ban_account", string.Empty, null, time);
        }
    }
}
