/*
 * Runs the first boss's pattern with the B dash actions; clearing isBossTypeA switches its dash
 * animation, sound, trail and hit-effect count.
 */
using UnityEngine;


// 베이스 보스 1 상속 
public class EnemyPattern_Boss2 : EnemyPattern_Boss1
{
	public override void Init(EnemyBaseBehaviour _parent)
	{
		base.Init(_parent);
		
		// 보스가 아님으로..
		isBossTypeA = false;
	}
    
	/// <summary>
	/// Called from the base Init, so these B actions are set before isBossTypeA is cleared.
	/// </summary>
	protected override void ActionInit()
    {
        readyActon = CharacterAction.Dash_B_ReadyAction;
        attackActon = CharacterAction.Dash_B_AttackAction;
    }
}
