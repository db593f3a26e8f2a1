/*
 * Client account entity that announces a successful login on initialization and asks the server
 * for its avatar.
 */
using UnityEngine; 

public class Account : KBEngine.Entity
{
    public Account()
    {
    }

    public override void __init__()
    {
        KBEngine.Event.fireOut("onLoginSuccessfully", 
            new object[]{KBEngine.KBEngineApp.app.entity_uuid, id, this});
    }

    public void reqAvatar()
    {
        baseCall("reqAvatar");
    }
}
