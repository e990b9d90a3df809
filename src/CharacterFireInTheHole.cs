/*
 * Plays the fire animation with IsAttack off and IsNotDamage on, and starts the end check with
 * argument 1.
 */
using System;

public class CharacterFireInTheHole<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.fire;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		m_Parent.IsAttack = false;
		m_Parent.IsNotDamage = true;
		StartCoroutine(AnimationEndCheck(1));
	}

	/// <summary>
	/// Overrides End without calling base: it turns attacking back on, ends the damage immunity and
	/// sends ReleaseAction to the parent.
	/// </summary>
	protected override void End()
	{
		m_Parent.IsAttack = true;
		m_Parent.IsNotDamage = false;
		m_Parent.Action(CharacterAction.ReleaseAction, false);
	}
}
