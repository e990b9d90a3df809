/*
 * Uses the fall animation and clears IsAttack on entry, without touching gravity or starting an
 * end check.
 */
using System;

public class CharacterFallingState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.fall;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		m_Parent.IsAttack = false;
	}
}
