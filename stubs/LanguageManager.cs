// A small working replacement for Smart Localization's LanguageManager, a Unity asset that no registry
// serves: it reads the key=value language files that ship in src/Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SmartLocalization
{
    public class LanguageManager
    {
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance { get; } = new LanguageManager();

        public void ChangeLanguage(string languageCode)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", languageCode + ".txt");
            texts = File.ReadLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        public string GetTextValue(string key)
        {
            return texts.GetValueOrDefault(key);
        }
    }
}
