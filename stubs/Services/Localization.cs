// Stand-in for I2 Localization's manager: the game's languages, read from its language source
// (Resources/I2Languages.asset beside the build), and the current one; not the real I2.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public class LanguageSource
    {
        public List<string> languages = new List<string>();
    }

    public static class LocalizationManager
    {
        static string currentLanguage;

        public static List<LanguageSource> Sources { get; } = new List<LanguageSource>();

        // Defaults to the source's first language; only a language of the source can be set.
        public static string CurrentLanguage
        {
            get
            {
                List<string> all = GetAllLanguages();
                return currentLanguage ?? (all.Count > 0 ? all[0] : "");
            }
            set
            {
                if (HasLanguage(value))
                {
                    currentLanguage = value;
                }
            }
        }

        public static bool HasLanguage(string language)
        {
            return GetAllLanguages().Contains(language);
        }

        public static List<string> GetAllLanguages()
        {
            if (Sources.Count == 0)
            {
                UpdateSources();
            }
            List<string> all = new List<string>();
            foreach (LanguageSource source in Sources)
            {
                all.AddRange(source.languages);
            }
            return all;
        }

        // Reads the lines `- Name: <language>` of the game's language source.
        public static void UpdateSources()
        {
            Sources.Clear();
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.asset");
            if (!File.Exists(path))
            {
                return;
            }
            LanguageSource source = new LanguageSource();
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                if (text.StartsWith("- Name:"))
                {
                    source.languages.Add(text.Substring("- Name:".Length).Trim());
                }
            }
            Sources.Add(source);
        }

        internal static void Reset()
        {
            Sources.Clear();
            currentLanguage = null;
        }
    }
}
