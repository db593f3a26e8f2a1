/*
 * Forwards a purchase-completion string to the avatar through an inbound event.
 */
using UnityEngine;
using KBEngine;

public class StoreManage : MonoBehaviour
{
    public void OnPurchaseComplete(string powerStr)
    {
        KBEngine.Event.fireIn("onPurchaseComplete", powerStr);
    }
}
