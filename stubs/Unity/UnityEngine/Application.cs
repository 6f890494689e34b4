// Stand-in for the Unity engine's static services (Application, Time, Input, Debug, Screen,
// SystemInfo, Handheld, Social, Ping, the Android bridge) on a Linux player that draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public enum UserAuthorization
    {
        WebCam = 1
    }

    public class AsyncOperation
    {
        public bool isDone
        {
            get { return true; }
        }
    }

    public sealed class Application
    {
        static string dataPath;

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool runInBackground { get; set; }

        /// <summary>The frame loop's rate: 30 until a script sets it.</summary>
        public static int targetFrameRate { get; set; } = 30;

        public static int loadedLevel
        {
            get { return EngineLoop.SceneIndex(EngineLoop.loadedScene); }
        }

        public static string loadedLevelName
        {
            get { return EngineLoop.loadedScene; }
        }

        /// <summary>The folder named by GAME_DATA (default ./data), created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string folder = Environment.GetEnvironmentVariable("GAME_DATA");
                    dataPath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "data" : folder);
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.RequestScene(name);
        }

        public static void LoadLevel(int index)
        {
            EngineLoop.RequestScene(index);
        }

        /// <summary>
        /// Only prints the address. Unity opens it in the browser or the app that handles it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            EngineLoop.quitRequested = true;
        }

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            return new AsyncOperation();
        }
    }

    public sealed class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>True during the one frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception.ToString());
        }
    }

    public sealed class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static int sleepTimeout { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // The machine's name, which is not sure to be unique. Unity gives an identifier made
            // for the device.
            get { return Environment.MachineName; }
        }
    }

    public sealed class Handheld
    {
        /// <summary>
        /// Does nothing, unlike Unity, which vibrates the handheld device.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    public sealed class GUIContent
    {
    }

    public static class Social
    {
        static readonly SocialPlatforms.ILocalUser user = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return user; }
        }

        // On Android the social platform is Google Play Games: the sign-in is the Google Play stand-in's.
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                GooglePlayManager.Instance.SignIn();
                callback?.Invoke(true);
            }
        }
    }

    /// <summary>Pings an address through the system's ping; time is -1 until a reply came.</summary>
    public sealed class Ping
    {
        volatile bool done;
        volatile int roundTrip = -1;

        public Ping(string address)
        {
            Task.Run(() =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply reply = ping.Send(address, 5000);
                        if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        {
                            roundTrip = (int)reply.RoundtripTime;
                            done = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        public bool isDone
        {
            get { return done; }
        }

        public int time
        {
            get { return roundTrip; }
        }

        /// <summary>Unity releases the native ping here; the stand-in's own ping ends by itself.</summary>
        public void DestroyPing()
        {
        }
    }

    /// <summary>The Android bridge: there is no Java side on this player, calls do nothing.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}
