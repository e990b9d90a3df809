/*
 * A roll makes the parent immune to damage and stops attacking for its duration, then End puts the
 * earlier attack flag back and sends ReleaseAction. The left and right subclasses only choose the
 * animation and override Command.
 */
using System;

public class CharacterRollState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	/// <summary>
	/// IsAttack as it was on entry. It must be read before the next line clears it, or End would
	/// always restore false.
	/// </summary>
	bool m_isBeforeAttackState;

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		StartCoroutine(AnimationEndCheck(0));
		m_Parent.IsNotDamage = true;
		m_isBeforeAttackState = m_Parent.IsAttack;
		m_Parent.IsAttack = false;
	}

	/// <summary>
	/// Unlike the fire state, this calls base.End first and restores the saved flag instead of
	/// forcing IsAttack to true.
	/// </summary>
	protected override void End()
	{
		base.End();
		m_Parent.IsAttack = m_isBeforeAttackState;
		m_Parent.IsNotDamage = false;
		m_Parent.Action(CharacterAction.ReleaseAction, false);
	}
}
public class CharacterLeftRollState<T, F> : CharacterRollState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.L_roll;
	}

	/// <summary>
	/// Every command except DieAction is answered with LeftRollAction, so no other action replaces
	/// the roll through this method.
	/// </summary>
	public override CharacterAction Command(CharacterAction command)
	{
		if(command == CharacterAction.DieAction) return command;
		return CharacterAction.LeftRollAction;
	}
}

public class CharacterRightRollState<T, F> : CharacterRollState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.R_roll;
	}
	/// <summary>
	/// Mirrors the left roll: anything but DieAction comes back as RightRollAction.
	/// </summary>
	public override CharacterAction Command(CharacterAction command)
	{
		if(command == CharacterAction.DieAction) return command;
		return CharacterAction.RightRollAction;
	}
}
