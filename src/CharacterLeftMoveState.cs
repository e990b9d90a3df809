/*
 * Uses the L_move animation and clears IsAttack on entry, leaving IsMove as the previous state set
 * it.
 */
using System;

public class CharacterLeftMoveState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.L_move;
	}

	public override void OnEnter(Action action)
	{
		base.OnEnter(action);
		m_Parent.IsAttack = false;
	}
}
