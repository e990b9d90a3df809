/*
 * Awake sets no animation, so on entry SetAnimationEvent gets whatever m_AnimationType already
 * holds, with argument 1.
 */
using System;

public class CharacterDashBaseState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
	}
	
	public override void OnEnter(Action action)
	{
		base.OnEnter(action);
		SetAnimationEvent(m_AnimationType, 1);
	}
}
