/*
 * Receives the network layer's "set_position" and "set_direction" events and copies them onto the
 * GameEntity of each entity's render object. Events for entities with no render object are
 * ignored. Registrations are removed when this object is destroyed.
 */
using UnityEngine;
using KBEngine;

public class World : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Event.registerOut("set_position", this, "Set_Position");
        Event.registerOut("set_direction", this, "Set_Direction");
    }

    public void Set_Position(Entity entity)
    {
        if (entity.renderObj == null)
            return;

        GameEntity ge = ((GameObject)entity.renderObj).GetComponent<GameEntity>();
        ge.position = entity.position;
    }

    public void Set_Direction(Entity entity)
    {

        if (entity.renderObj == null)
            return;

        GameEntity ge = ((GameObject)entity.renderObj).GetComponent<GameEntity>();
        // The components are remapped: direction.y goes to x, direction.z to y and direction.x to
        // z.
        ge.eulerAngles = new Vector3(entity.direction.y, entity.direction.z, entity.direction.x);
    }

    void OnDestroy()
    {
        Event.deregisterOut(this);
    }
}
