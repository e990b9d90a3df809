/*
 * Plays the dead animation. On entry it clears the parent's IsAttack flag, then starts the base
 * animation end check with argument 0.
 */
using System;

public class CharacterDieState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.dead;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		m_Parent.IsAttack = false;
		StartCoroutine(AnimationEndCheck(0));
	}
}
