/*
 * Client avatar entity linking UI scripts and the server. On initialization it subscribes its
 * request methods to inbound events, so a UI script fires an event and the matching method
 * forwards it to the server with baseCall. The methods that are not subscribed here, such as
 * onAvatarInfo, onEnterRoom and onRankingInfo, rebroadcast their arguments as outbound events for
 * UI listeners. The subscriptions last until onDestroy removes them.
 */
using UnityEngine; 
using System; 
using System.Collections.Generic;

public class Avatar : KBEngine.Entity
{
    public Avatar()
    {
    }

    public override void __init__()
    {
        // Each event name matches the method it is bound to, so fireIn("reqEnterRoom") from a UI
        // script calls reqEnterRoom here.
        KBEngine.Event.registerIn("reqEnterRoom", this, "reqEnterRoom");
        KBEngine.Event.registerIn("reqLeaveRoom", this, "reqLeaveRoom");

        KBEngine.Event.registerIn("updatePlayer", this, "updatePlayer");
        KBEngine.Event.registerIn("gameOver", this, "gameOver");
        KBEngine.Event.registerIn("reqRankingInfo", this, "reqRankingInfo");
        KBEngine.Event.registerIn("reqChangeName", this, "reqChangeName");
        KBEngine.Event.registerIn("onPurchaseComplete", this, "onPurchaseComplete");
        KBEngine.Event.registerIn("reqSelfRanking", this, "reqSelfRanking");  
    }

    public override void onDestroy()
    {
        // Removes every inbound subscription made in __init__, so later fireIn calls no longer
        // reach a destroyed entity.
        KBEngine.Event.deregisterIn(this);
    }
    
    public void onAvatarInfo(System.Object avatarInfo)
    {
        KBEngine.Event.fireOut("onAvatarInfo", new System.Object[]{ avatarInfo });
    }

    public void reqEnterRoom()
    {
        baseCall("reqEnterRoom");
    }

    public void reqLeaveRoom()
    {
        baseCall("reqLeaveRoom");
    }

    public void onEnterRoom()
    {
        KBEngine.Event.fireOut("onEnterRoom", new object[]{});
    }

    public void enterBattleScene(System.Object enemyInfo)
    { 
        KBEngine.Event.fireOut("enterBattleScene", new object[]{enemyInfo});
    }

    public void updatePlayer(float x, float y, float z, float yaw)
    {
        // Writes straight into the entity's position and direction fields. Only the z component of
        // direction receives the yaw; its x and y stay as they were.
        position.x = x;
        position.y = y;
        position.z = z;
        direction.z = yaw;
    }
    
    public void gameOver(bool vf)
    {
        baseCall("gameOver", vf);
    }

    public void reqRankingInfo()
    {
        baseCall("reqRankingInfo");
    }

    public void onRankingInfo(List<object> infoList)
    {
        KBEngine.Event.fireOut("onRankingInfo", new object[]{infoList});
    }

    public void reqChangeName(string name)
    {
        baseCall("reqChangeName", name);
    }

    public void onChangeName(UInt32 status)
    {
        KBEngine.Event.fireOut("onChangeName", new object[]{status});
    }

    public void billingInformation(int level)
    {
        KBEngine.Event.fireOut("billingInformation", new object[]{level});
    }

    public void onPurchaseComplete(string powerStr)
    {
        baseCall("onPurchaseComplete", powerStr);
    }

    public void reqSelfRanking()
    {
        baseCall("reqSelfRanking");
    }
    
    public void onSelfRanking(int r)
    {
        KBEngine.Event.fireOut("onSelfRanking", new object[]{r});
    }
}
