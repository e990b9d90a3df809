/*
 * Uses the move animation and sets both IsMove and IsAttack on entry, as the attacking counterpart
 * of forward move.
 */
using System;

public class CharacterForwardMoveAttackState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{

	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.move;
	}

	public override void OnEnter(Action action)
	{
		base.OnEnter(action);
		m_Parent.IsMove = true;
		m_Parent.IsAttack = true;
	}
}
