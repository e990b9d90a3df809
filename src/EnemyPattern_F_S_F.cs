/*
 * Walks forward until Z falls below 20, stops to attack for three seconds, then walks forward
 * again. Forward sets m_iStack to 1 at the stop, and ReStart, run by Invoke, clears m_isStop so
 * ReForward can move.
 */
using UnityEngine;

/// <summary>
/// 10. F + 멈춤 + F
/// 전진 멈추고 다람 F
/// </summary>
public class EnemyPattern_F_S_F : EnemyBasePattern
{	
	private const float StopPosZ = 20f;
	private const float StopTIme = 3f;
	
	private bool m_isStop;
	
	private bool isBoss;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		m_isStop = false;
		isBoss = SingletonObject<InGameManager>.Instance.Boss != null;
		m_ActionList.Add(Forward);		
		m_ActionList.Add(ReForward);
	}

	private void Forward()
	{
		F( isBoss ? StaticData.MapMoveSpeed : 1f);			
					
		if(PositionZ < StopPosZ)
		{
			m_isStop = true;
			m_iStack = 1;
			CharacterActionChange(CharacterAction.AttackAction, false);
			// Invoke looks up ReStart by name, so renaming that method breaks the restart.
			Invoke("ReStart", StopTIme);
		}
	}
	
	private void ReStart()
	{
		m_isStop = false;
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction, false);
	}
	
	private void ReForward()
	{
		if(m_isStop == true)
			return;
		
		F(isBoss ? StaticData.MapMoveSpeed : 1f);
	}	
}
