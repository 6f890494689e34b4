// Stand-in for the socket.io asset for Unity (SocketIO.SocketIOComponent, SocketIOEvent) and the
// JSONObject that comes with it: the game's socket.io connection, handed on to the NuGet package
// SocketIOClient. What arrives on the package's threads is queued and reaches the handlers in
// Update, on the frame loop, with `open` when the connection opens and `close` when it ends.
// Events emitted before the connection opens are sent once it is open.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using SocketIOClient.Common;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOEvent
	{
		public string name { get; set; }

		public JSONObject data { get; set; }

		public SocketIOEvent(string name, JSONObject data = null)
		{
			this.name = name;
			this.data = data;
		}
	}

	public class SocketIOComponent : MonoBehaviour
	{
		public string url;

		readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		readonly ConcurrentQueue<SocketIOEvent> received = new ConcurrentQueue<SocketIOEvent>();
		readonly object sendLock = new object();
		readonly List<KeyValuePair<string, JSONObject>> unsent = new List<KeyValuePair<string, JSONObject>>();
		SocketIOClient.SocketIO client;
		bool transportOpen;
		Task sending = Task.CompletedTask;
		bool connected;

		public bool IsConnected
		{
			get { return connected; }
		}

		public void Init(string url)
		{
			this.url = url;
		}

		public void Connect()
		{
			lock (sendLock)
			{
				if (client == null)
				{
					client = Open(url);
				}
			}
		}

		public void Close()
		{
			connected = false;
			lock (sendLock)
			{
				if (client == null)
				{
					return;
				}
				SocketIOClient.SocketIO closing = client;
				client = null;
				transportOpen = false;
				unsent.Clear();
				sending = sending.ContinueWith(previous => closing.DisconnectAsync()).Unwrap()
					.ContinueWith(previous => closing.Dispose());
				received.Enqueue(new SocketIOEvent("close"));
			}
		}

		public void Kill()
		{
			Close();
			handlers.Clear();
			received.Clear();
		}

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			if (!handlers.ContainsKey(ev))
			{
				handlers[ev] = new List<Action<SocketIOEvent>>();
			}
			handlers[ev].Add(callback);
		}

		public void Off(string ev, Action<SocketIOEvent> callback)
		{
			if (handlers.ContainsKey(ev))
			{
				handlers[ev].Remove(callback);
			}
		}

		public void Emit(string ev, JSONObject data)
		{
			lock (sendLock)
			{
				if (transportOpen)
				{
					Send(ev, data);
				}
				else
				{
					unsent.Add(new KeyValuePair<string, JSONObject>(ev, data));
				}
			}
		}

		void Update()
		{
			SocketIOEvent ev;
			while (received.TryDequeue(out ev))
			{
				if (ev.name == "open")
				{
					connected = true;
				}
				else if (ev.name == "close")
				{
					connected = false;
				}
				List<Action<SocketIOEvent>> list;
				if (!handlers.TryGetValue(ev.name, out list))
				{
					continue;
				}
				foreach (Action<SocketIOEvent> handler in list.ToArray())
				{
					try
					{
						handler(ev);
					}
					catch (Exception e)
					{
						Debug.LogError(e);
					}
				}
			}
		}

		void OnDestroy()
		{
			Close();
		}

		// ws://host:port/socket.io/?EIO=4&transport=websocket, the game's one address: the package
		// takes the host, and the path and the transport as options (Engine.IO 4 is its default).
		SocketIOClient.SocketIO Open(string address)
		{
			Uri uri = new Uri(address);
			SocketIOClient.SocketIOOptions options = new SocketIOClient.SocketIOOptions();
			options.Path = uri.AbsolutePath.TrimEnd('/');
			options.Transport = TransportProtocol.WebSocket;
			SocketIOClient.SocketIO opened = new SocketIOClient.SocketIO(new Uri("http://" + uri.Authority), options);

			opened.OnConnected += (sender, args) =>
			{
				lock (sendLock)
				{
					if (opened != client)
					{
						return;
					}
					transportOpen = true;
					foreach (KeyValuePair<string, JSONObject> pending in unsent)
					{
						Send(pending.Key, pending.Value);
					}
					unsent.Clear();
					received.Enqueue(new SocketIOEvent("open"));
				}
			};
			opened.OnDisconnected += (sender, reason) => Lost(opened);
			opened.OnAny((name, context) =>
			{
				lock (sendLock)
				{
					if (opened == client)
					{
						received.Enqueue(new SocketIOEvent(name, JSONObject.FirstValueOf(context.RawText)));
					}
				}
				return Task.CompletedTask;
			});
			opened.ConnectAsync().ContinueWith(task =>
			{
				if (task.IsFaulted && Lost(opened))
				{
					Debug.Log("socket.io: cannot connect to " + address + ": " + task.Exception.GetBaseException().Message);
				}
			});
			return opened;
		}

		// The connection ended from the other side, or never opened: the next Connect opens a new
		// one. False when the game had already closed it.
		bool Lost(SocketIOClient.SocketIO lost)
		{
			lock (sendLock)
			{
				if (lost != client)
				{
					return false;
				}
				client = null;
				transportOpen = false;
				received.Enqueue(new SocketIOEvent("close"));
			}
			Task.Run(lost.Dispose);
			return true;
		}

		// Called under sendLock: emits go out one after another, in the order the game made them.
		void Send(string ev, JSONObject data)
		{
			SocketIOClient.SocketIO target = client;
			object[] payload = new object[] { data.ToElement() };
			sending = sending.ContinueWith(previous => target.EmitAsync(ev, payload)).Unwrap();
		}
	}
}

/// <summary>A JSON value, built from the string pairs the game sends; prints as JSON.</summary>
public class JSONObject
{
	static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	readonly string json;

	public JSONObject(Dictionary<string, string> dic)
	{
		json = JsonSerializer.Serialize(dic, plain);
	}

	JSONObject(string json)
	{
		this.json = json;
	}

	// The first value after the event name in a received socket.io packet ["name", value, ...].
	internal static JSONObject FirstValueOf(string packet)
	{
		using (JsonDocument document = JsonDocument.Parse(packet))
		{
			JsonElement array = document.RootElement;
			return array.GetArrayLength() > 1 ? new JSONObject(array[1].GetRawText()) : null;
		}
	}

	internal JsonElement ToElement()
	{
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			return document.RootElement.Clone();
		}
	}

	public override string ToString()
	{
		return json;
	}
}
