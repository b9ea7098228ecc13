// Stand-in for the SmartLocalization plug-in, which no registry serves: a small replacement written
// from the calls in this repository. It reads the language files that the game ships, copied beside
// the program as SmartLocalizationLanguage/Language.<culture>.txt, one "key=text" a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>English is loaded at first use.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        /// <summary>A culture with no file leaves the language as it was.</summary>
        public void ChangeLanguage(string culture)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "SmartLocalizationLanguage", "Language." + culture + ".txt");
            if (!File.Exists(file))
            {
                UnityEngine.Debug.Log("LanguageManager: no language file for " + culture + "; the language stays as it was");
                return;
            }
            texts = File.ReadLines(file).Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        public string GetTextValue(string key) => texts.TryGetValue(key, out string text) ? text : null;
    }
}
