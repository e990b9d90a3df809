/*
 * Uses the explo animation and only clears the parent's IsAttack on entry; no end check is started
 * here.
 */
using System;

public class CharacterExplosionState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.explo;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		m_Parent.IsAttack = false;
	}
}
