/*
 * Entry scene controller. It logs in with the device identifier and an empty password, answers the
 * login success event with an avatar request, and when the avatar info arrives it stores the name
 * and level in AvatarInfo and loads MainScenes.
 */
using KBEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPage : MonoBehaviour
{
    void Start()
    {
        KBEngine.Event.registerOut("onLoginFailed", this, "OnLoginFailed");
        KBEngine.Event.registerOut("onLoginSuccessfully", this, "OnLoginSuccessfully");
        KBEngine.Event.registerOut("onAvatarInfo", this, "OnAvatarInfo");


        // Hyphens in the device identifier become underscores before it is sent as the login name.
        // The current time, as UTF-8 bytes, is sent as the login data.
        string identifier = SystemInfo.deviceUniqueIdentifier.Replace("-", "_");
        string password = string.Empty;

        KBEngine.Event.fireIn("login", identifier, password, Encoding.UTF8.GetBytes(System.DateTime.Now.ToString()));
    }

    /// <summary>
    /// 登陆失败回调函数。
    /// </summary>
    public void OnLoginFailed(ushort retcode)
    {
        Debug.LogError(KBEngineApp.app.serverErr(retcode));
    }

    /// <summary>
    /// 登陆成功回调函数。
    /// </summary>
    public void OnLoginSuccessfully(ulong uuid, int id, Account account)
    {
        account.reqAvatar();
    }

    public void OnAvatarInfo(object avatarInfo)
    {
        Dictionary<string, object> avatarInfoDic = (Dictionary<string, object>)avatarInfo;
        AvatarInfo.name = avatarInfoDic["name"].ToString();
        AvatarInfo.level = (int)avatarInfoDic["level"];
        SceneManager.LoadScene("MainScenes");
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
