/*
 * Watches the networking app for a server version that differs from the client's and shows a
 * warning panel once a mismatch is seen. Engine versions are checked before script versions. Only
 * a script version mismatch wires the panel's update button, which opens a download address built
 * from the server script version.
 */
using KBEngine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class CheckVersionMatch : MonoBehaviour
{
    Transform checkVersion;
    bool checkVersionBool;

    void Start()
    {
        checkVersion = transform.Find("CheckVersionMatch");
    }

    void Update()
    {
        // Set after the first mismatch, so the panel is shown and the listener added only once.
        if (checkVersionBool) return;
        // An empty server version means none has been received yet, so it is not treated as a
        // mismatch.
        if (KBEngineApp.app != null && KBEngineApp.app.serverVersion != string.Empty && KBEngineApp.app.serverVersion != KBEngineApp.app.clientVersion)
        {
            checkVersion.gameObject.SetActive(true);
            checkVersionBool = true;
        }
        else if (KBEngineApp.app != null && KBEngineApp.app.serverScriptVersion != string.Empty && KBEngineApp.app.serverScriptVersion != KBEngineApp.app.clientScriptVersion)
        {
            checkVersion.gameObject.SetActive(true);
            checkVersionBool = true;
            checkVersion.Find("UpdateVersion").GetComponent<Button>().onClick.AddListener(UpdateVersion);
        }
    }

    void UpdateVersion()
    {
        Application.OpenURL("http://downloads.example/gongdao/%E6%94%BB%E9%81%93_" + KBEngineApp.app.serverScriptVersion + ".apk");
    }

    IEnumerator DownFile(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            print(www.bytesDownloaded);
            print("下载完成");
            CreatFile(www.bytes);
        }
    }

    void CreatFile(byte[] bytes)
    {        
        Stream sw;
        FileInfo t = new FileInfo(Application.dataPath + "/" + "攻道.apk");
        //创建文件写入流
        sw = t.Create();
        //写入内容
        sw.Write(bytes, 0, bytes.Length);
        sw.Close();
        sw.Dispose();

    }
}
