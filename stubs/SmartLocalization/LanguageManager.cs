// Stand-in for the SmartLocalization asset: LanguageManager reads the project's language file
// (resources Localization/Language.<code>, one "key=value" a line; "\n" in a value is a line break)
// and returns the text for a key, or the key itself where the file lacks it.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
    }

    public class LanguageManager : MonoBehaviour
    {
        public const string DefaultLanguage = "en";
        private static LanguageManager instance;
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LanguageManager>();
                    instance.ChangeLanguage(DefaultLanguage);
                }
                return instance;
            }
        }

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public void ChangeLanguage(string languageCode)
        {
            TextAsset file = Resources.Load<TextAsset>("Localization/Language." + languageCode);
            if (file == null) return;
            texts.Clear();
            foreach (string line in file.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
            CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
        }

        public bool HasKey(string key) => texts.ContainsKey(key);
        public string GetTextValue(string key) => texts.TryGetValue(key, out string v) ? v : key;
    }
}
