/*
 * Sets a UI Text's content and font size for the current language. In Excel mode the text's
 * original content is the lookup key and LanguageManage supplies the value. In Local mode the
 * component picks the entry from its own languageString array whose values contain the stored
 * language index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageText : MonoBehaviour
{
    private string key; // 每个物体在工具表中对应的值
    private int fontSize; // Key对应的字体大小

    public bool fontSizeBool = true; // 是否采用自己本身的字体
    public LoadType loadType = LoadType.Excel;
    [ConditionalHide("loadType", false, LoadType.Local)]
    public LanguageString[] languageString;

    public string Key
    {
        get
        {
            // Captured on first access, before any translation overwrites the Text, so the
            // original content stays the key and the original size stays the fallback size.
            if (key == null || key == string.Empty)
            {
                Text text = GetComponent<Text>();
                key = text.text;
                fontSize = text.fontSize;
            }
            return key;
        }
    }

    public string Text
    {
        get
        {
            return GetComponent<Text>().text;
        }
        set
        {
            string str = LanguageManage.instance.LanguageValue(value);
            LanguageInitial(str);
        }
    }

    public void LanguageInitial(string str)
    {
        Text text = GetComponent<Text>();
        // A value may end in an underscore and a size: "Start_30" sets the text to Start and, with
        // fontSizeBool, the size to 30. A value with more than one underscore changes nothing.
        string[] values = str.Split('_');
        if (values.Length == 1)
        {
            text.text = str;
            text.fontSize = fontSize;
        }
        else if (values.Length == 2)
        {
            text.text = values[0];
            text.fontSize = fontSizeBool ? int.Parse(values[1]) : fontSize;
        }
    }

    void OnEnable()
    {
        if (loadType == LoadType.Excel)
            Text = Key;
        else
        {
            int code = PlayerPrefs.GetInt("Language", 0);
            for (int i = 0; i < languageString.Length; i++)
            {
                foreach (int item in languageString[i].values)
                {
                    if (code == item)
                        GetComponent<Text>().text = languageString[i].key;
                }
            }
        }
    }
}
