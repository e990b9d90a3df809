/*
 * Uses the R_move animation and sets IsAttack on entry, leaving IsMove as the previous state set
 * it.
 */
using System;

public class CharacterRightMoveAttackState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.R_move;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		m_Parent.IsAttack = true;
	}
}
