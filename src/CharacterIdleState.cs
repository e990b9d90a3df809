/*
 * Uses the idle animation and clears both IsAttack and IsMove on entry; OnExit adds nothing beyond
 * the base behaviour.
 */
using System;

public class CharacterIdleState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.idle;
	}

	public override void OnEnter(Action action)
	{
		base.OnEnter(action);
		m_Parent.IsAttack = false;
		m_Parent.IsMove = false;
	}

	public override void OnExit(Action action)
	{
		base.OnExit(action);
	}
}
