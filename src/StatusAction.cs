/*
 * Behavior tree action that asks this object's CharacterControl for the configured status on every
 * tick and always succeeds. The request has no effect while a dodge is running.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class StatusAction : Action
{
    private CharacterControl characterControl;
    public CharacterStatus status;

    public override void OnAwake()
    {
        characterControl = this.GetComponent<CharacterControl>();
    }
        
    public override TaskStatus OnUpdate()
    {
        characterControl.ChangeStatus(status);
        return TaskStatus.Success;
    }
}
