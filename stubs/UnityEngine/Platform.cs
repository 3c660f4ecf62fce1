// Stand-in for Unity's platform services: Application, PlayerPrefs (kept in a file under
// persistentDataPath), Debug (to standard output), Input and GUI.Button (fed by the host), Screen,
// SystemInfo, Random and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static string persistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ARCardApp");

        public static RuntimePlatform platform
        {
            // Fixed, whatever the host system, unlike Unity, which reports the platform it runs
            // on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        /// <summary>A test may point this at a fresh folder; PlayerPrefs follow it.</summary>
        public static string persistentDataPath
        {
            get { return persistentPath; }
            set
            {
                persistentPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return Engine.offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static void OpenURL(string url)
        {
            // Opens nothing: the address is only logged and recorded for the host.
            Debug.Log("OpenURL " + url);
            Engine.openedUrls.Add(url);
        }

        public static void Quit()
        {
            Debug.Log("Quit");
            Engine.quitRequested = true;
        }

        /// <summary>The level changes at the end of the frame; what was not kept is destroyed.</summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { level = name };
            Engine.operations.Add(op);
            return op;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        internal static void Reload()
        {
            values = null;
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            // Each Set rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until Save or a normal quit.
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key) && File.Exists(FilePath)) File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Debug
    {
        static void Write(string text)
        {
            Engine.log.Add(text);
            Console.WriteLine(text);
        }

        public static void Log(object message)
        {
            Write(message?.ToString() ?? "Null");
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            Write("Exception: " + e);
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        Space,
        Return
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.mousePosition; }
        }

        public static int touchCount
        {
            get { return Engine.touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return Engine.touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        /// <summary>True in the frame the host pressed the button with this text.</summary>
        public static bool Button(Rect position, string text)
        {
            // The position is ignored and nothing is drawn, so every button with the same text
            // reports pressed in that frame.
            return Engine.pressedButtons.Contains(text);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720, unlike Unity, which gives the size of the actual screen or
            // window.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable for this machine: a hash of its name.</summary>
        public static readonly string deviceUniqueIdentifier =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The upper bound is excluded, as in Unity's integer Range.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself never comes back, unlike Unity's float
            // Range, which includes max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and returns an operation that is already done.
            return new AsyncOperation { progress = 1f, isDone = true };
        }
    }
}
