// Stand-in for the Unity engine's application, screen, input, resources, log and JSON services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { English, Korean }

    public enum KeyCode { None, Escape }

    public static class Application {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void OpenURL(string url) {
            // Prints the URL instead of opening it in a browser or app as Unity does.
            Console.WriteLine("[open url] " + url);
        }

        public static void Quit() {
            Console.WriteLine("[quit]");
            Host._quit = true;
        }
    }

    public static class Screen {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420f;
    }

    public static class Input {
        internal static KeyCode _key;
        internal static bool _mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && _key == key;
        public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;

        internal static void Clear() {
            _key = KeyCode.None;
            _mouseDown = false;
        }
    }

    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    // files under the program's Resources/ folder
    public static class Resources {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T[] LoadAll<T>(string path) where T : TextAsset {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir)) {
                foreach (string file in Directory.GetFiles(dir)) list.Add((T)Read(file));
            }
            return list.ToArray();
        }

        static TextAsset Read(string file) => new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class JsonUtility {
        /// <summary>
        /// Unlike Unity's JsonUtility, System.Text.Json here also writes public properties and
        /// skips private [SerializeField] fields.
        /// </summary>
        static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), _options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, _options);
    }
}
