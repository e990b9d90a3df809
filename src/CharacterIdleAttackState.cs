/*
 * Uses the idle_att animation; on entry the parent is marked as attacking and as not moving.
 */
using System;

public class CharacterIdleAttackState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.idle_att;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		m_Parent.IsAttack = true;
		m_Parent.IsMove = false;
	}
}
