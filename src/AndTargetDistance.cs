/*
 * Behavior tree condition that succeeds while the opponent is closer than the shared distance.
 * OnAwake picks the target once: the first entry of GameManage.players that is not this task's own
 * transform.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class AndTargetDistance : Conditional
{
    public SharedFloat distance;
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
        // Strictly less than: a distance of exactly distance.Value fails.
        if (UnityEngine.Vector3.Distance(transform.position, targetTransform.position) < distance.Value)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
