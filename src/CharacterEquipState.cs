/*
 * Works like the die state but with the equip animation: entry clears IsAttack and starts the end
 * check with argument 0.
 */
using System;

public class CharacterEquipState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.equip;
	}

	public override void OnEnter(Action action)
	{ 
		base.OnEnter(action);
		m_Parent.IsAttack = false;
		StartCoroutine(AnimationEndCheck(0));
	}
}
