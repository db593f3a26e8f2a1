/*
 * AvatarInfo keeps the player's and the opponent's details in static fields that any script can
 * read. AIControl turns a difficulty level into Behavior Designer settings: levels 1 to 10 load
 * "AITree1" with idle and attack limits and start it, while levels 11 and up only swap in
 * "AITree2" or "AITree3".
 */
using UnityEngine;

public class AvatarInfo
{
	public static string name;
	public static int level;

	/// <summary>
	/// Read with the keys "name" and "level"; the "level" value is cast to int, so it must be
	/// stored as a boxed int.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string ,object> enemyInfo;
}

public class AIControl : MonoBehaviour {
    /// <summary>
    /// 发呆最大值
    /// </summary>
    float idleMaxValue;           
    /// <summary>
    /// 攻击最大值
    /// </summary>
    float attackMaxValue;    

	/// <summary>
	///敌人难度强度
	/// </summary>
	/// <param name="level">Level.</param>
	public void DifficultyLevel(int level)
    {
		//初始化为0
        idleMaxValue = 0;
		// Levels 5 to 10 set only the attack limit, so their idle limit stays at the 0 set above;
		// any level outside 1 to 10 keeps the earlier attackMaxValue.
		if (level == 1)
        {
			attackMaxValue = 3;
			idleMaxValue = 1.5f;
        }
		else if (level == 2)
        {
			attackMaxValue = 2;
			idleMaxValue = 1;
        }
		else if (level == 3)
        {
			attackMaxValue = 1;
			idleMaxValue = 0.5f;
        }
		else if (level == 4)
		{
			attackMaxValue = 0.8f;
			idleMaxValue = 0.3f;
		}
		else if (level == 5)
		{
			attackMaxValue = 0.7f;
		}
		else if (level == 6)
		{
			attackMaxValue = 0.5f;
		}
		else if (level == 7)
		{
			attackMaxValue = 0.3f;
		}
		else if (level == 8)
		{
			attackMaxValue = 0.2f;
		}
		else if (level == 9)
		{
			attackMaxValue = 0.18f;
		}
		else if (level == 10)
		{
			attackMaxValue = 0.15f;
		}
		BehaviorDesigner.Runtime.BehaviorTree bt=GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();
		if (level>=1	&& level<=10)
		{
			bt.ExternalBehavior = Resources.Load<BehaviorDesigner.Runtime.ExternalBehavior>("AITree1");
			// Start-on-enable is turned off so that both limits are written before EnableBehavior
			// starts the tree.
			bt.StartWhenEnabled=false;
			bt.SetVariableValue("IdleMaxValue",idleMaxValue);
			bt.SetVariableValue("AttackMaxValue",attackMaxValue);
			bt.EnableBehavior ();
		}
		else if (level>=11	&& level<=12)
		{
			// No variables are set and EnableBehavior is not called in this branch or the next.
			bt.ExternalBehavior = Resources.Load<BehaviorDesigner.Runtime.ExternalBehavior>("AITree2");
		}
		else if (level>=13)
		{
			bt.ExternalBehavior = Resources.Load<BehaviorDesigner.Runtime.ExternalBehavior>("AITree3");
		}
    }
}
