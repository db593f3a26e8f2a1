/*
 * Behavior tree condition that succeeds while the opponent's CharacterControl is in the chosen
 * status. The opponent is fixed at awake as the first other entry in GameManage.players.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class TargetStatus : Conditional
{
    public CharacterStatus status;
    private CharacterControl targetControl;

    public override void OnAwake()
    {
        foreach (UnityEngine.Transform t in GameManage.players)
        {
            if (t != transform)
            {
                targetControl = t.GetComponent<CharacterControl>();
                break;
            }
        }
    }
        
    public override TaskStatus OnUpdate()
    {
        if (status == targetControl.characterStatus)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }

}
