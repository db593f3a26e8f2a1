/*
 * Singleton that looks up translated strings in the Language resource table, using the language
 * index stored in PlayerPrefs.
 */
using UnityEngine;

public class LanguageManage : MonoBehaviour
{
    public static LanguageManage instance;
    LanguageTable languageTable;

    void Awake()
    {
        instance = this;
        languageTable = Resources.Load<LanguageTable>("Language");
    }

    public void LanguageChange()
    {
        LanguageText[] texts = FindObjectsOfType<LanguageText>();
        int code = PlayerPrefs.GetInt("Language", 0);
        // An index past the end of languageList is reset to 0 and saved, so raising the setting
        // one step at a time cycles back to the first language; with two languages, index 2
        // becomes 0.
        if (code >= languageTable.languageList.Count)
        {
            code = 0;
            PlayerPrefs.SetInt("Language", code);
        }
        for (int i = 0; i < texts.Length; i++)
        {
            if (languageTable.languageDic.ContainsKey(texts[i].Key))
            {
                texts[i].LanguageInitial(languageTable.languageDic[texts[i].Key].languages[code]);
            }
        }
    }

    public string LanguageValue(string key)
    {
        int code = PlayerPrefs.GetInt("Language", 0);
        if (code >= languageTable.languageList.Count)
        {
            code = 0;
            PlayerPrefs.SetInt("Language", 0);
        }
        if (languageTable.languageDic.ContainsKey(key))
        {
            return languageTable.languageDic[key].languages[code];
        }
        else
        {
            // Unknown keys come back unchanged, so untranslated text shows its key.
            return key;
        }
    }
}
