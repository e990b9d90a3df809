/*
 * Drives a vehicle boss in from depth 200 at map speed with damage off; at depth 35 it stops the
 * map, allows damage, fires every m_fDelay seconds and sweeps side to side. A TweenRotation added
 * in Init turns it toward each new facing, so SettingMotion needs Init to have run first.
 */
using UnityEngine;

/// <summary>
/// 교량, 수송선 전용 보스 패턴
/// </summary>
public class EnemyPattern_Vehicle_Boss : EnemyBasePattern
{
	private const float FixPosZ = 35f;
	
	private float m_fAddTIme;
	
	private TweenRotation rot;
	private bool isVike = true;
	
	public override void Init(EnemyBaseBehaviour _parent)
	{	
		base.Init(_parent);
		
		// stage 수 반영
		isVike = SingletonObject<InGameManager>.Instance.Stage % 3 == 1;
		
		rot = gameObject.AddComponent<TweenRotation>();
		rot.duration = 0.3f;
		// Both ends start at the current angles, so the first tween begins from the present pose.
		rot.from = rot.to = EulerAngles;
		
		rot.enabled = false;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		
		PositionZ = 200f;
		SetIsDamaged(false);
		
		m_ActionList.Add(Appear);
		m_ActionList.Add(OutToIn);
		// Starting at m_fDelay makes the first shot fire on the first CheckFireEvent step with a
		// positive dt.
		m_fAddTIme = m_fDelay;		
	}
	
	private void Appear()
	{				
		F(StaticData.MapMoveSpeed);
		
		// 일정 깊이 이상 다가오면 공격 시작 + 이동 멈춤				
		if(Mathf.Abs(PositionZ) <= FixPosZ)		
		{			
			m_iStack = 1;
			eventFunc = CheckFireEvent;
			SetIsDamaged(true);
			SettingMotion();

			SingletonObject<InGameManager>.Instance.MapStop();			
			SingletonObject<InGameManager>.Instance.Player.Action(CharacterAction.AttackAction, true);
			
			m_Parent.SendMessage("StartSummon", SendMessageOptions.DontRequireReceiver);
		}			
	}
	
	private void OutToIn()
	{
		In();
		
		// 일정 범위 이상이면 회전
		if(Mathf.Abs(PositionX) >= MAXPOSX)
		{
			m_isRight = !m_isRight;
			SettingMotion();
		}
				
        PositionZ = FixPosZ;				
	}  
 
	private void CheckFireEvent(float dt)
	{
		m_fAddTIme += dt;
		
		
		if (m_fAddTIme > m_fDelay)
		{
			StartFire();
			// Subtracting keeps the overflow: with delay 2 and a total of 2.1, 0.1 carries toward
			// the next shot.
			m_fAddTIme -= m_fDelay;
		}
	}
	
	protected override void SettingMotion()
	{		
		// Each turn starts from the previous target; yaw is plus or minus 5 degrees, and the
		// tilted case also sets X to 270.
		rot.from = rot.to;
		if(isVike)
		{
			rot.to = 
				Vector3.up * 5f * (m_isRight == true ? 1f : -1f) + 
				Vector3.right * (360f - 90f);		
		}
		else
		{
			rot.to = 
				Vector3.up * 5f * (m_isRight == true ? 1f : -1f);		
		}		
		
		rot.ResetToBeginning();
		rot.PlayForward();
	}	
}
