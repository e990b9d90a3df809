/*
 * Uses the fall animation like the plain falling state, but entry sets IsAttack and turns on
 * gravity for the rigidbody.
 */
using System;

public class CharacterFaillingAttackState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.fall;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		m_Parent.IsAttack = true;
		rigidbody.useGravity = true;
	}
}
