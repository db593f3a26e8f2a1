/*
 * Behavior tree condition that succeeds when the opponent is in front of this character. The
 * opponent is fixed at awake as the first other entry in GameManage.players.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class WhetherLookTarget : Conditional
{
    private UnityEngine.Transform targetTransform;

    public override void OnAwake()
    {
        foreach (UnityEngine.Transform t in GameManage.players)
        {
            if (t != transform)
            {
                targetTransform = t;
                break;
            }
        }
    }

    public override TaskStatus OnUpdate()
    {
        // A positive dot product means the target is less than 90 degrees from forward. A target
        // straight behind gives a negative value and fails.
        if (UnityEngine.Vector3.Dot(transform.forward, targetTransform.position - transform.position) > 0)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
