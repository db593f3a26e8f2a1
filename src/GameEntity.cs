/*
 * Gives server-driven code one place to move a scene object; each property only forwards to
 * transform in world space.
 */
using UnityEngine;

/// <summary>
/// 服务器实体在场景中的表现，position和eulerAngles直接放置自身的transform
/// </summary>
public class GameEntity : MonoBehaviour
{
    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Vector3 eulerAngles
    {
        get { return transform.eulerAngles; }
        set { transform.eulerAngles = value; }
    }
}
