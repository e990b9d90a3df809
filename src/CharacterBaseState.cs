/*
 * Base for character state components. On entry it plays the animator state named after
 * m_AnimationType and marks itself active, and on exit it marks itself inactive. AnimationEndCheck
 * lets subclasses wait until that animation has started and played through its length, and it
 * calls End only if the state is still active.
 */
using System;
using System.Collections;
using UnityEngine;

public class CharacterBaseState<T, F> : BaseState<CharacterAction> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	public enum CharacterAnimationName
	{
		idle,
		idle_att,
		move,
		L_move,
		R_move,
		fire,
		L_roll,
		R_roll,
		board,
		board_beshot,
		beshot,
		dead,
		explo,
		fall,
		angry,
		dash_A_ready,
		dash_A_move,
		dash_A_att,
		dash_B_ready,
		dash_B_move,
		dash_B_att,
		dash_C_ready,
		dash_C_move,
		dash_C_att,
		dash_back,
		equip,
		idle_move
	}

	/// <summary>
	/// Its enum name is used as the animator state string, so the names must match the animator
	/// states exactly.
	/// </summary>
	public CharacterAnimationName m_AnimationType;

	protected T m_Parent;

	protected bool m_isOn;

	protected override void Awake()
	{
		base.Awake();
		this.m_Parent = base.GetComponent<T>();
	}

	public override void OnEnter(Action action)
	{
		base.OnEnter(action);
		this.SetAnimationEvent(this.m_AnimationType, null);
		this.m_isOn = true;
	}

	/// <summary>
	/// A null layer plays on the default layer; animator exceptions are logged instead of thrown.
	/// </summary>
	protected void SetAnimationEvent(CharacterAnimationName animationName, int? layer = null)
	{
		try
		{
			if (layer == null)
			{
				this.m_Parent.animator.Play(animationName.ToString());
			}
			else
			{
				this.m_Parent.animator.Play(animationName.ToString(), layer.Value);
			}
		}
		catch (Exception ex)
		{
			Debug.Log(string.Format("\"{0}\" is Play Error : {1}", animationName, ex));
		}
	}

	protected IEnumerator AnimationEndCheck(int layer = 0)
	{
		// Waits until the animator reports this state before timing it.
		while (!this.m_Parent.animator.GetCurrentAnimatorStateInfo(layer).IsName(this.m_AnimationType.ToString()))
		{
			yield return null;
		}
		// The end time comes from the state's length and is measured in scaled game time.
		float endTime = Time.time + this.m_Parent.animator.GetCurrentAnimatorStateInfo(layer).length;
		while (endTime > Time.time)
		{
			yield return null;
		}
		// End is skipped if the state was exited during the wait.
		if (this.m_isOn)
		{
			this.End();
		}
		yield break;
	}

	public override void OnExit(Action action)
	{
		base.OnExit(action);
		this.m_isOn = false;
	}

	protected virtual void End()
	{
	}
}
