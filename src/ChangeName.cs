/*
 * Checks a new nickname typed in the input field, sends it through the reqChangeName inbound
 * event, and handles the status the server returns. A local rejection puts a message in the
 * placeholder and clears the text. A name that is sent stays in the field, so OnChangeName can
 * copy it into AvatarInfo when the change succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeName : MonoBehaviour
{
    InputField inputField;
    Button defineBtn;
    Button closeBtn;

    void Start()
    {
        KBEngine.Event.registerOut("onChangeName", this, "OnChangeName");

        inputField = transform.Find("InputField").GetComponent<InputField>();
        defineBtn = transform.Find("DefineBtn").GetComponent<Button>();

        defineBtn.onClick.AddListener(DefineChangeName);
    }

    void DefineChangeName()
    {
        if (inputField.text == string.Empty)
        {
            inputField.placeholder.GetComponent<Text>().text = "名称不可为空";
        }
        else if (inputField.text.StartsWith("游客"))
        {
            inputField.placeholder.GetComponent<Text>().text = "名称不可以'游客'开头";
        }
        else if (inputField.text.Length > 15)
        {
            inputField.placeholder.GetComponent<Text>().text = "名称过长";
        }
        else if (inputField.text == AvatarInfo.name)
        {
            inputField.placeholder.GetComponent<Text>().text = "与当前名称相同";
        }
        else
        {
            KBEngine.Event.fireIn("reqChangeName", inputField.text);
            // Returns before the clear below so the pending name is still in the field when the
            // reply arrives.
            return;
        }
        inputField.text = string.Empty;
    }

    public void OnChangeName(uint status)
    {
        // Status 0 is success. Status 1 reports a duplicate name and 2 an unknown error; any other
        // value changes nothing.
        if (status == 0)
        {
            AvatarInfo.name = inputField.text;
            MainPage.instance.InitialValue();
            inputField.text = string.Empty;
        }
        else if (status == 1)
        {
            inputField.placeholder.GetComponent<Text>().text = "名称重复";
        }
        else if (status == 2)
        {
            inputField.placeholder.GetComponent<Text>().text = "未知异常";
        }
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
