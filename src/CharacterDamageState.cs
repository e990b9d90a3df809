/*
 * Plays the beshot animation on entering and starts the base class's animation end check with
 * argument 1.
 */
using System;

public class CharacterDamageState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.beshot;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		StartCoroutine(AnimationEndCheck(1));
	}	
}
