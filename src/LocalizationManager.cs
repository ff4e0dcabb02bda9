using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    private readonly Dictionary<string, string> localizedStrings = new Dictionary<string, string>();

    private void Awake()
    {
        // Each language's table is the text resource named after it, one KEY=text a line.
        TextAsset table = Resources.Load<TextAsset>(Application.systemLanguage.ToString());
        if (table != null)
        {
            foreach (string line in table.text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    localizedStrings[line.Substring(0, separator)] = line.Substring(separator + 1).Trim();
                }
            }
        }
    }

    public string GetLocalizedString(string key)
    {
        // Mission strings are written in English, so a key the table lacks is shown as it is.
        return localizedStrings.TryGetValue(key, out string text) ? text : key;
    }
}
