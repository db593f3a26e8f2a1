/*
 * Reacts to a network disconnection by showing a reconnect prompt on the Canvas. A relogin result
 * either removes the prompt or returns to the start scene. The prompt's button gives up the
 * session by destroying this object and loading StartScenes.
 */
using KBEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ConnectedStatus : MonoBehaviour
{
    public GameObject connectedPrefab;
    Transform onConnected;
    bool startRelogin;

    void Start()
    {
        KBEngine.Event.registerOut("onDisconnected", this, "OnDisconnected");
        KBEngine.Event.registerOut("onReloginBaseappSuccessfully", this, "onReloginBaseappSuccessfully");
        KBEngine.Event.registerOut("onReloginBaseappFailed", this, "onReloginBaseappFailed");
    }

    public void OnDisconnected()
    {
        // Only one prompt exists at a time. Repeated disconnect events, and the calls Update makes
        // each frame while startRelogin is set, return here once the prompt is built.
        if(onConnected != null)
        {
            return;
        }
        startRelogin = true;
        onConnected = Instantiate(connectedPrefab, GameObject.Find("Canvas").transform).transform;
        onConnected.gameObject.SetActive(true);
        onConnected.GetComponentInChildren<Button>().onClick.AddListener(Reconnected);
    }

    public void Reconnected()
    {
        startRelogin = false;
        Destroy(gameObject);
        SceneManager.LoadScene("StartScenes");
    }

    public void onReloginBaseappSuccessfully()
    {
        print("重连成功");
        startRelogin = false;
        // Once the prompt is destroyed, Unity's overloaded null check makes onConnected compare
        // equal to null, so a later disconnect builds a new prompt.
        Destroy(onConnected.gameObject);
    }

    public void onReloginBaseappFailed(ushort failedcode)
    {
        startRelogin = false;
        Debug.LogError("relogin is failed(重连网关失败), err=" + KBEngineApp.app.serverErr(failedcode));
        Destroy(gameObject);
        SceneManager.LoadScene("StartScenes");
    }

    void Update()
    {
        if (startRelogin)
        {
            OnDisconnected();
        }
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
