// Stand-in for Unity's saved data and platform queries: PlayerPrefs (in memory), Resources (files beside
// the build output), Application, Screen and Handheld; not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the process's lifetime, whereas Unity's
        /// PlayerPrefs are written to disk and survive a restart.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // Stub-only: every saved key and value, sorted by key.
        public static IEnumerable<KeyValuePair<string, object>> All
        {
            get { return values.OrderBy(p => p.Key, StringComparer.Ordinal).ToList(); }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        internal static void Reset()
        {
            values.Clear();
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        // A Sprite for an image file path.*; a ScriptableObject from path.asset, whose `name: value`
        // lines set its public fields. Null when the file is missing.
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).FullName + ":" + path;
            if (cache.TryGetValue(key, out Object cached))
            {
                return (T)cached;
            }
            string file = Path.Combine(Root, path);
            string name = Path.GetFileName(path);
            Object loaded = null;
            if (typeof(T) == typeof(Sprite))
            {
                string dir = Path.GetDirectoryName(file);
                if (Directory.Exists(dir) && Directory.GetFiles(dir, name + ".*").Any(f => !f.EndsWith(".meta")))
                {
                    // Only the name is set from the file; Unity's Sprite would also carry the
                    // image's texture and size.
                    loaded = new Sprite { name = name };
                }
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && File.Exists(file + ".asset"))
            {
                loaded = (Object)Activator.CreateInstance(typeof(T), true);
                loaded.name = name;
                foreach (string line in File.ReadAllLines(file + ".asset"))
                {
                    int colon = line.IndexOf(':');
                    FieldInfo field = colon < 0 ? null : typeof(T).GetField(line.Substring(0, colon).Trim());
                    if (field != null && !field.IsStatic)
                    {
                        field.SetValue(loaded, Parse(field.FieldType, line.Substring(colon + 1).Trim()));
                    }
                }
            }
            if (loaded != null)
            {
                cache[key] = loaded;
            }
            return (T)loaded;
        }

        private static object Parse(Type type, string text)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(bool))
            {
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (type == typeof(int))
            {
                return int.Parse(text, inv);
            }
            if (type == typeof(float))
            {
                return float.Parse(text, inv);
            }
            // Only bool, int, float and string are read; any other field gets null, or its zero
            // value for a value type, while Unity deserializes such fields from the asset.
            return type == typeof(string) ? text : null;
        }

        internal static void Reset()
        {
            cache.Clear();
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown,
    }

    public static class Application
    {
        // The game's build version: the informational version of the "Game" assembly.
        public static string version
        {
            get
            {
                try
                {
                    // Game.csproj keeps the source revision out of it, as Unity's version has none.
                    return Assembly.Load("Game").GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "";
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }

        // From the machine's UI culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string[] parts = culture.Name.Split('-');
                if (parts[0] == "zh")
                {
                    if (parts.Contains("Hans") || parts.Contains("CN") || parts.Contains("SG"))
                    {
                        return SystemLanguage.ChineseSimplified;
                    }
                    if (parts.Contains("Hant") || parts.Contains("TW") || parts.Contains("HK") || parts.Contains("MO"))
                    {
                        return SystemLanguage.ChineseTraditional;
                    }
                    return SystemLanguage.Chinese;
                }
                CultureInfo neutral = culture.IsNeutralCulture ? culture : culture.Parent;
                foreach (SystemLanguage language in Enum.GetValues<SystemLanguage>())
                {
                    if (language.ToString() == neutral.EnglishName)
                    {
                        return language;
                    }
                }
                return SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            // Only records the link in Engine.reports; Unity opens it in the browser.
            Engine.Report("open url: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable and fixed at 1080 by 1920 until changed, whereas Unity's Screen.width and
        /// height are read-only and come from the display.
        /// </summary>
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Only adds a report line; Unity makes the device vibrate.
            Engine.Report("vibrate");
        }
    }
}
