// Stand-in for the Unity engine's assets: Resources.Load reads the files of the built Resources
// folder by path without extension (text, images, WAV sounds) and gives the same asset for the same
// path until EngineHost.Reset; engine scene data such as prefabs is handed in by the host with
// EngineHost.AddResource.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public class TextAsset : Object {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }

    public class Font : Object {
    }

    public static class Resources {
        internal static readonly Dictionary<string, Object> hostResources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) {
            Object found;
            if (hostResources.TryGetValue(path, out found) || loaded.TryGetValue(path, out found)) {
                return found;
            }
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) {
                Object asset = FromBytes(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file));
                if (asset != null) {
                    return loaded[path] = asset;
                }
            }
            return null;
        }

        public static Object Load(string path, Type type) {
            Object asset = Load(path);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Makes an asset of a file's contents by its extension.</summary>
        internal static Object FromBytes(string name, string extension, byte[] data) {
            Object asset = null;
            switch (extension.ToLowerInvariant()) {
                case ".xml":
                case ".txt":
                case ".json":
                case ".bytes":
                    asset = new TextAsset { text = System.Text.Encoding.UTF8.GetString(data), bytes = data };
                    break;
                case ".png":
                case ".jpg":
                case ".jpeg":
                    var texture = new Texture2D(2, 2);
                    asset = texture.LoadImage(data) ? texture : null;
                    break;
                case ".wav":
                    asset = AudioClip.FromWav(data);
                    break;
            }
            if (asset != null) {
                asset.name = name;
            }
            return asset;
        }

        public static Object GetBuiltinResource(Type type, string path) {
            // Makes a new empty object of the type on each call, named after the path; Unity
            // returns the engine's own built-in asset, the same one each time.
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = path;
            return asset;
        }

        /// <summary>Every live object of the type (an array of that type).</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) {
            List<Object> live = EngineHost.LiveObjects(type);
            Array result = Array.CreateInstance(type, live.Count);
            for (int i = 0; i < live.Count; i++) {
                result.SetValue(live[i], i);
            }
            return (Object[])result;
        }
    }

    public static class PlayerPrefs {
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        private static Dictionary<string, string> Read() {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath)) {
                foreach (string line in File.ReadAllLines(FilePath)) {
                    int tab = line.IndexOf('\t');
                    values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
            return values;
        }

        public static string GetString(string key, string defaultValue) {
            string value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Every call reads the whole file, and SetString rewrites it at once; Unity keeps prefs in
        /// memory and writes them to disk on Save or on quit.
        /// </summary>
        public static void SetString(string key, string value) {
            Dictionary<string, string> values = Read();
            values[key] = value;
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}
