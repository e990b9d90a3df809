using UnityEngine;
using System;

/// <summary>
/// Dash boss. OnEnter queues OutToIn then goUpDown in m_ActionList, and the attack state machine
/// runs through eventFunc, each step handing the next one to eventFunc.
/// </summary>
public class EnemyPattern_Boss1 : EnemyBasePattern
{
	private const string m_strMark = "Exclamation";
	private GameObject m_mark;
	
	private const float FarFixPosZ = 35f; 
	private const float NearFixPosZ = 20f; 
	
	private float m_fAddTIme;
	private float m_fAnimationChecker;
	private float m_fWaitTIme;
	
	// 기본 돌진 공격에 대한 변수
	private const float fFirstDash = 1f;										// 공격 속도 1차 이후
	private const float fLastDash = 0.5f;										// 공격 속도 마지막
	private float DashTime = 0.2f;												// 등속 운동 하는 시간	
	private const float fRevertTime = 0.5f;										// 돌진 후 복귀 시간
	private const float WaitDashTime = 6f;										// 돌진 시간

	private const float DashDamageRange = 3f;									// 양배 피해 범위
	
	private float m_DashFactor;
	
	private const float fPlayerDistance = 3f;									// 플레이어로부터 떨어진 거리	
	private const string aimPoint = "aim";
	
	/// 마지막 돌진 공격에 대한 변수
	private const float FlyTime = 0.2f;											// 공중에서 고정하는 시간
	private const float LockOnTime = 1f;										// 락온 타이머
	private const float FlyPosY = 15f;											// 체공 높이
	private const float LastToPlayerMoveTime = 1.5f;							// 플레이어에게 이동하는 시간
	private const float LastAttackWaitTime = 2f;								// 떨어지기 전 대기 시간
	private const float DownAttackrange = 3f;									// 내려 찍기 범위
	private const float FollowSpeed = 4f;
	
	
	private const string strAngryEffectName = "FX_Boss_angry";					// 노화 이펙트	
	private const float MaintainDirection = 0.6f;								// 방향 유지 확률
	
	private bool m_isNear;
	private bool m_isEvent;
	private bool m_isDash;
	
	private Vector3 m_vecFirst;
	private Vector3 m_vecEnd;	
	private Vector3 m_vecBasePos;												//기존 베이스 포지션	
	
	private float m_fCorrectionValue;											// 공격 시간 보정
	private bool isDashDamaged;													// 데미지를 받았는가?
	
	protected CharacterAction readyActon;										// 준비 액션
	protected CharacterAction attackActon;										// 돌진 액션
	
	protected float m_fDashAttackTIme;											// 도착 이후의 공격 시간
	
	private SpriteRenderer m_aimPoint;											// 위치 조준점.

	private int effectCount;
	private int executeCount;
	
	private Transform m_AngryEffectTran;										// 노화 이펙트 트랜스폼	
	
	// 보스는 다른 패턴으로 움직이기 때문에 별도 재정의
	// 일반 보스는 trueBoss는 false
	protected bool isBossTypeA = true;
	
	readonly private Vector3 vecEffectPos = Vector3.up * 2f;
	
	public EnemyPattern_Boss1()
	{	
	}
	
	public override void Init(EnemyBaseBehaviour _parent)
	{			
		base.Init(_parent);
		
		// 마크 미리 생성
		SingletonObject<ObjectManager>.Instance.CreateOther(m_strMark, 1);
		// Aim 생성
		SingletonObject<ObjectManager>.Instance.CreateOther(aimPoint, 1);
		
		ActionInit();
		
		m_fDashAttackTIme = 0.6f;
		
		SingletonObject<EffectManager>.Instance.CreateOptionalEffect(strAngryEffectName, 1);		
	}
	
	protected virtual void ActionInit()
	{
		readyActon = CharacterAction.Dash_A_ReadyAction;
		attackActon = CharacterAction.Dash_A_AttackAction;		                           
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		base.SettingMotion();
		
		eventFunc = CheckFireEvent;
		
		// OutToIn and goUpDown are queued in this order, and OutToIn leaves PositionZ pinned to
		// the fixed lane.
		m_ActionList.Add(OutToIn);
		m_ActionList.Add(goUpDown);
		
		m_fAnimationChecker = m_fAddTIme = 0f;
		
		m_isNear = false;		
		
		m_Parent.SendMessage("StartSummon", SendMessageOptions.DontRequireReceiver);
	}

	private void OutToIn()
	{
		if( m_isEvent )
			return;

		// 밖에서 중앙으로 천천히 진입
		In();

		/// 일정 범위 이상이면 총공격을 제해한 양배를 낸다.		
		// 좌
		if(m_isRight == false && PositionX <= -MAXPOSX)
		{
			// Reaching the side limit sets m_iStack to 1 and plays the side dash, and goUpDown
			// sets it back to 0 when the lane flips. While it is 1, CheckFireEvent does not fire.
			m_iStack = 1;	
			CharacterActionChange(m_isRight ? CharacterAction.DashBasic_A_RightAction : CharacterAction.DashBasic_A_LeftAction, false);
			return;
		}
		else if(m_isRight == true && PositionX >= MAXPOSX)
		{
			m_iStack = 1;
			CharacterActionChange(m_isRight ? CharacterAction.DashBasic_A_RightAction : CharacterAction.DashBasic_A_LeftAction, false);			
			return;
		}
		
		// 보정 좌표 대입
		PositionZ = m_isNear ? NearFixPosZ : FarFixPosZ;
		
		if (m_Parent.GetIsEvent || m_Parent.CurrentCharacterState == CharacterState.RightRollState || m_Parent.CurrentCharacterState == CharacterState.LeftRollState)
			return;
	
			
		// 확률적으로 `노화 1타x2`
        if(UnityEngine.Random.value < 0.05f)       
			CharacterActionChange(m_isRight ? CharacterAction.DashBasic_B_RightAction : CharacterAction.DashBasic_B_LeftAction, false);
		
		// 이벤트
		if(m_AngryEffectTran == null && GetHPPercent() <= 0.5f)
		{
			GameObject angryEffect = SingletonObject<EffectManager>.Instance.ShowEffect(strAngryEffectName, vecEffectPos);
			
			if(angryEffect) m_AngryEffectTran = angryEffect.transform;
			
			// The boss is invulnerable while the angry animation plays, and EndAngryByHP lifts
			// that.
			m_Parent.IsNotDamage = m_isEvent = true;
			
			eventFunc = EndAngryByHP;
			CharacterActionChange(CharacterAction.Dash_AngryAction, false);
		}
	}
	
	// 보스 몸부림	
	private void EndAngryByHP(float dt)
	{
		if(AnimationCheck("angry", dt) == false)
			return;
		
		m_Parent.IsNotDamage = m_isEvent = false;	
		
		SettingMotion();
		eventFunc = CheckFireEvent;
	}
	
	// 보스 천천히 진입
	private void goUpDown()
	{
		if(m_isEvent)	return;
		
		bool isChange = false;
		
		float stepZ;

		if( m_isNear == false )
		{
			stepZ = -m_fMove;
			if( NearFixPosZ >= PositionZ )
			{
				isChange = true;
			}
		}
		else
		{
			stepZ = m_fMove;
			if( FarFixPosZ <= PositionZ )
			{
				isChange = true;
			}
		}
		
		// The step scales by MapMoveSpeed, so the lane switch speeds up with map speed.
		PositionZ += stepZ * StaticData.MapMoveSpeed;
		
		if(isChange)
		{
			// Reaching the lane also flips direction and clears m_iStack, so firing can resume.
			m_isNear = !m_isNear;
			m_isRight = ! m_isRight;
			base.SettingMotion();

			m_iStack = 0;
		}		
	}
	
	public override void SetEventEnd()
	{
		float HPPercent = GetHPPercent();
		
		// GetHPPercent is never above 1, so once any event ends, every later attack is a dash.
		if(HPPercent <= 1f)
			m_isDash = true;
		
		eventFunc = CheckFireEvent;
		m_isEvent = false;
		SettingMotion();
	}
	
	private void CheckFireEvent(float dt)
	{
		m_fAddTIme += dt;
		
		if (m_iStack == 1)
			return;
		
		// Normal fire waits for m_fDelay, and a dash waits for WaitDashTime, which is 6 seconds.
		if ( (m_isDash == false && m_fAddTIme > m_fDelay) || 
			 (m_isDash == true && (m_fAddTIme > WaitDashTime)) )
		{
			m_isEvent = true;

			m_Parent.SendMessage("EventStart", SendMessageOptions.DontRequireReceiver);

			m_fAddTIme = 0f;
			
			if (m_isDash == false)
			{
				CharacterActionChange(CharacterAction.AttackAction, false);
				StartFire();
				// eventFunc stays null until SetEventEnd brings back CheckFireEvent.
				eventFunc = null;
			}
			else
			{
				// m_vecBasePos keeps where the dash started, and the dive attack returns there.
				m_vecBasePos = m_vecFirst = Position;
				
				m_DashFactor = 0;
				
				m_Parent.IsNotDamage = m_isDash = true;			
				
				isDashDamaged = false;					
				
				// 느낌표 생성
				m_mark = SingletonObject<ObjectManager>.Instance.PopObject(m_strMark);
				// The mark hovers 3.5 units above the boss until HideMark pushes it back.
				m_mark.transform.position = Position + UnityEngine.Vector3.up * 3.5f;
				
				// The target view is cleared during the dash, and DashMoveToBase sets it back.
				m_Parent.m_TargetViewtrans = null;
				
				// 분노.
				CharacterActionChange(CharacterAction.Dash_AngryAction, false);
				eventFunc = EndAngry;
			}
		}
	}
	
	private void EndAngry(float dt)
	{
		if(AnimationCheck("angry", dt) == false)
			return;
		
		// Above half HP the boss does the ground dash; at half or below it does the leap and slam.
		if(GetHPPercent() > 0.5f)
		{
			// 공격 1에 대한 조정치
			m_fCorrectionValue = 1f / DashTime;

			eventFunc = FirstDash;
		}
		else
		{
			// 공격 3에 대한 조정치 - 시간으로 연산하지 않기 때문에 2초 걸린다는 감각으로 조정
			m_fCorrectionValue = 5f;
			
			eventFunc = LastDash;
		}
	}
	
	#region Dash_A 패턴 2제
	
	/// <summary>
	/// Dash -> 앞으로 등속 운동 일정시간 -> Damaged every attackTIme -> 괴 이전 좌표를 구하고 이동 -> 이동 완료시 Dash가 아닌 일반 운동으로
	/// stop은 오로지 2타 이전에만 발생 가능
	/// </summary>
	
	private void FirstDash(float dt)
	{
		// 돌진 액션 대기
		CharacterActionChange(readyActon, false);
		
		eventFunc = FirstDashReadyEndCheck;
	}
	
	void FirstDashReadyEndCheck(float dt)
	{
		if(AnimationCheck(isBossTypeA ? "dash_A_ready" : "dash_B_ready", dt) == false)
			return;
		
		HideMark();
		
		// 돌진 액션 모션, 시점 확인
		CharacterActionChange(attackActon, false);
		
		SingletonObject<SoundManager>.Instance.PlayFX(isBossTypeA ? "boss_dash_A" : "boss_dash_B");
		
		// 이동 종료 좌표
		m_vecEnd = SingletonObject<InGameManager>.Instance.Player.Position; 

		m_Parent.SendMessage("SetTrailEvent", isBossTypeA ? 0 : 1, SendMessageOptions.DontRequireReceiver);
		
		// 이동 시간에 대한 계산식
		eventFunc = FirstDashMoveToPlayer;
	}
	
	private void FirstDashMoveToPlayer(float dt)
	{		
		// m_fWaitTIme is not reset before this point, so it carries over whatever the last step
		// left in it.
		m_fWaitTIme += dt;
		
		if(movePosition(dt) || m_fWaitTIme >= m_fDashAttackTIme)
			eventFunc = FirstDashAttack;				
	}
	
	private void FirstDashAttack(float dt)
	{
		// This is called every frame of the hit window, and isDashDamaged makes sure only one hit
		// lands.
		SendDamageToPlayer(Position, 3f);
		
		m_fWaitTIme += dt;
		
		if(m_fWaitTIme < m_fDashAttackTIme) 
			return;

		m_fWaitTIme = 0f;

		CharacterActionChange(CharacterAction.DashBackAction, false);

		// 시작 좌표와 종료 좌표를 교환
		Vector3 temp = m_vecFirst;
		m_vecFirst = m_vecEnd;
		m_vecEnd = temp;
		
		// The return trip keeps the current X and goes back only in Z and Y.
		m_vecEnd.x = PositionX;
		
		// 공격 2에 대한 조정치
		m_fCorrectionValue = 2f;		
		
		eventFunc = DashMoveToBase;		
		
	}
	#endregion
	
	#region Dash_C 패턴 4제	
	/// <summary>
	/// Dash 하기 이전 동작 - 
	/// 날아 오르는 로직에도 time 사용.
	/// 공중 체류 - 내려찍기에 Delay  time 사용
	/// 플레이어 일정 거리까지 이동
	/// 내려 찍기 - 목표 지점까지 이동하면 피해 입힘
	/// 목표 지점 이동 이후 기존 자리로 이동 이너 돌진 끝
	/// </summary>
	
	private void LastDash(float dt)
	{
		// 돌진 액션 대기.
		CharacterActionChange(CharacterAction.Dash_C_ReadyAction, false);
		
		eventFunc = LastDashReadyEndCheck;		
	}
	
	void LastDashReadyEndCheck(float dt)
	{
		if(AnimationCheck("dash_C_ready", dt) == false)
			return;
		
		// 마크 회수.
		HideMark();
		
		m_vecFirst = Position;
		m_vecEnd = Position + UnityEngine.Vector3.up * FlyPosY;					// 체공 목표 지점 생성.

		eventFunc = LastDashFly;

		CharacterActionChange(CharacterAction.Dash_C_MoveAction, false);
		
		SingletonObject<EffectManager>.Instance.ShowEffect("ExplosiveGroundNormal",m_vecFirst);
		SingletonObject<SoundManager>.Instance.PlayFX("eff_ex_bomb");

		m_Parent.SendMessage("SetTrailEvent", 2, SendMessageOptions.DontRequireReceiver);
	
	}
	
	private void LastDashFly(float dt)
	{		
		AnimatorStateInfo aniStaeInfo;
		
		if(!animationNameCheck("dash_C_move", out aniStaeInfo))				
			return;
		
		if(movePosition(dt) == false)
			return;
		
		// A factor of 0.6667 means the trip above the player takes 1.5 seconds, matching
		// LastToPlayerMoveTime.
		m_fCorrectionValue = 0.6666667f;
		
		eventFunc = ZigZagMove;
		m_vecFirst = m_vecEnd;
	}
	
	private void ZigZagMove(float dt)
	{		
		// The target follows the player each frame, but the lerp start stays fixed at the top of
		// the climb.
		m_vecEnd = SingletonObject<InGameManager>.Instance.Player.Position + UnityEngine.Vector3.up * FlyPosY;
		
		if(movePosition(dt) == false)
			return;

		// The boss follows the player for a random 1 to 3 seconds before locking on.
		m_fWaitTIme = 1f + UnityEngine.Random.value * 2f;
		m_DashFactor = 0f;

		eventFunc = FollowPlayer;		
	}
	
	void FollowPlayer(float dt)
	{
		FollowPlayerMoveTran(dt);
		
		m_DashFactor += dt;

		if(m_fWaitTIme  > m_DashFactor)
			return;
		// 기존의 마크가 아닌 타겟 마크 생성.
		m_aimPoint = SingletonObject<ObjectManager>.Instance.PopObject(aimPoint).GetComponent<SpriteRenderer>();
		m_aimPoint.transform.position = Position - Vector3.up * PositionY;
		m_aimPoint.transform.localScale = Vector3.one * 4f;
		// The marker starts fully transparent, and Lock_on fades it in.
		m_aimPoint.color = Color.clear;
			
		m_DashFactor = m_fWaitTIme = 0;	
		m_fCorrectionValue = 1f;
		eventFunc = Lock_on;					
	}
	
	private void FollowPlayerMoveTran(float dt, bool FixY = true)
	{
		Vector3 velocity = SingletonObject<InGameManager>.Instance.Player.Position;			
		velocity -= Position;			
		float gapX = Mathf.Abs(velocity.x);
		velocity.Normalize();
		// This raises the X part to unit size, so sideways following runs at FollowSpeed or
		// faster. Within one step of the player on X the plain direction is kept, since the raised
		// one would carry the boss past the player, far off at a near-zero X.
		if(Mathf.Abs(velocity.x) < 1f && gapX > FollowSpeed * dt)
			velocity /= Mathf.Abs(velocity.x);
		
		Position += velocity * FollowSpeed * dt; 
		if(FixY) PositionY = FlyPosY;
		// Z is held at 1 or more.
		PositionZ = PositionZ < 1f ? 1f : PositionZ;
	}
	
	void Lock_on(float dt)
	{
		// 칼들고 대기			
		m_fWaitTIme += dt * m_fCorrectionValue;
		
		if(m_fWaitTIme >= LockOnTime)
		{
			m_fWaitTIme = 0f;
			m_vecFirst = m_vecEnd = Position;
			m_vecEnd.y = 0f;
			
			CharacterActionChange(CharacterAction.Dash_C_AttackAction, false);
			SingletonObject<SoundManager>.Instance.PlayFX("boss_dash_C");

			eventFunc = LastDashDown;
		}
		else
		{
			FollowPlayerMoveTran(dt);
			m_aimPoint.transform.position = Position + Vector3.down * PositionY;
			PositionY = FlyPosY;						
			// Alpha rises from 0 to 1 over the one-second lock-on, since the factor is 1.
			m_aimPoint.color = Color.clear * (1 - m_fWaitTIme) + Color.white * m_fWaitTIme;			
		}
	}
	
	private void LastDashDown(float dt)
	{
		// Y is not pinned here, so the boss drops. The drop only ends once Y reaches 0.3 or lower.
		FollowPlayerMoveTran(dt, false);				
		m_aimPoint.transform.position = Position + Vector3.down * PositionY;
		
		if(PositionY <= .3f)
		{
			// Damage centres on the point under the boss where the lock-on ended, not on where the
			// boss stands now.
			SendDamageToPlayer(m_vecEnd, DownAttackrange );

			SingletonObject<EffectManager>.Instance.ShowEffect("ExplosiveGroundBig", m_vecEnd);
			SingletonObject<SoundManager>.Instance.PlayFX("eff_ex_missile");

			CharacterActionChange(CharacterAction.DashBackAction, false);
			
			m_vecFirst = m_vecEnd;
			m_vecEnd = m_vecBasePos;
			m_vecEnd.x = PositionX;
		
			// 공격 2에 대한 조정치
			m_fCorrectionValue = 2f;		
			
			SingletonObject<ObjectManager>.Instance.Push(m_aimPoint.gameObject);
			m_aimPoint = null;
			eventFunc = DashMoveToBase;			
		}
		
	}
	#endregion	
	
	
	/// <summary>
	/// 데미지를 가했는지 체크 - 
	/// </summary>
	/// <param name="damagePos">Damage position.</param>
	/// <param name="range">Range.</param>
	private void SendDamageToPlayer(Vector3 damagePos, float range)
	{
		PlayerBehaviour player = SingletonObject<InGameManager>.Instance.Player;				
		
		// isDashDamaged limits each dash to one hit.
		if(Vector3.Distance(damagePos, player.Position) > range || isDashDamaged ) 		// 사정거리 낮은 경우.
			return;
			
		// HP above half uses EventAttack[0], otherwise EventAttack[1].
		if(player.Damage(m_Parent.GetInfo.EventAttack[m_Parent.GetInfo.GetHPPercent > 0.5f ? 0 : 1]) == false)	// 속행 (날이콤보라서)
			return;
		
		executeCount = 0;
		
		// x가 3이고(끝 공격만 해당) && Boss 패턴이 a 형일때. 
		effectCount = (range == DashDamageRange && isBossTypeA) ? 3 : 1;
		InvokeRepeating("DamageEffect", 0f, FlyTime);
		
		// 이펙트 실행.
		isDashDamaged = true;		
					
	}
	
	private void DamageEffect()
	{
		executeCount++;
		
		SingletonObject<EffectManager>.Instance.ShowEffect("FX_boss_Att", SingletonObject<InGameManager>.Instance.Player.Position + Vector3.up + (Vector3)UnityEngine.Random.insideUnitCircle * 0.5f);
		
		if(executeCount >= effectCount)
			CancelInvoke("DamageEffect");
	}
	
	private void DashMoveToBase(float dt)
	{
		AnimatorStateInfo aniStaeInfo;
		
		if(!animationNameCheck("dash_back", out aniStaeInfo))				
			return;
		
		// The return uses the reverse Z check, so it stops once Z has gone past the base Z.
		if(movePosition(dt, false) == false) 
			return;
		
		// 트랜스폼 무브 용 세팅 필요
		m_Parent.SendMessage("ReleaseTrailEvent", SendMessageOptions.DontRequireReceiver);
		PositionY = 0f;
		
        CharacterActionChange(CharacterAction.ForwardMoveAttackAction, false);
		
		eventFunc = CheckFireEvent;					
		// This ends the event: damage turns back on, and the normal cycle starts again through
		// CheckFireEvent.
		m_Parent.IsNotDamage = m_isEvent = m_isDash = false;
		
		m_Parent.SendMessage("EventEnd", SendMessageOptions.DontRequireReceiver);
		SettingMotion();
		
		m_Parent.m_TargetViewtrans = transform;
	}
	
	/// Return :: true = 도착 / False = 도착 안함
	private bool movePosition(float dt, bool isForward = true, bool NotZChecked = false)
	{
		// This lerps from m_vecFirst to m_vecEnd. m_DashFactor grows by dt times
		// m_fCorrectionValue, and the move ends when the target is within 3 units, or when Z
		// passes the target.
		m_DashFactor += dt * m_fCorrectionValue;
		if(Vector3.Distance(m_vecEnd, Position) < fPlayerDistance || ((!NotZChecked && PositionZ < m_vecEnd.z && isForward)) || (!isForward && PositionZ > m_vecEnd.z))
		{
			m_DashFactor = 0;
			return true;			
		}
		
		if(!NotZChecked)
			transform.LookAt((isForward) ? m_vecEnd : m_vecFirst);
		
		// The factor is not clamped, so a large dt can push past m_vecEnd for one frame.
		Position = m_vecFirst * (1f - m_DashFactor) + m_vecEnd * m_DashFactor;
		
		return false;
	}
			
	private bool AnimationCheck(string aniName, float dt)
	{
		AnimatorStateInfo aniStaeInfo;
		
		if(!animationNameCheck(aniName, out aniStaeInfo))
		{
			return false;		
		}
		
		// This counts time only while the named state is playing, and reports done once the time
		// exceeds the clip length. Every caller shares the one counter.
		m_fAnimationChecker += dt;
		
		if(aniStaeInfo.length > m_fAnimationChecker)		
			return false;
		
		m_fAnimationChecker = 0f;
		return true;
	}
	
	private bool animationNameCheck(string aniName, out AnimatorStateInfo info)
	{
		info = animator.GetCurrentAnimatorStateInfo(0);
		
		if(!info.IsName(aniName))
		{
			// If the state is not playing yet, this starts it on layers 0 and 1 and reports false
			// for this frame.
			animator.Play(aniName);
			animator.Play(aniName, 1);
			
			return false;
		}
		
		return true;
	}
	
	private void HideMark()
	{
		SingletonObject<ObjectManager>.Instance.Push(m_mark);
		m_mark = null;
	}
	
	protected override void LateUpdate()
	{
		// The base LateUpdate is skipped while dashing, so it cannot override the scripted
		// position.
		if( m_isDash == false )
			base.LateUpdate();
		
		if(m_AngryEffectTran)
			m_AngryEffectTran.position = Position + vecEffectPos;
	}

	private void HideEffect()
	{
		if(m_AngryEffectTran)
			SingletonObject<EffectManager>.Instance.Push(m_AngryEffectTran.gameObject);
	}

    protected override void SettingMotion()
    {
		// The boss keeps its direction with a 60% chance and flips otherwise.
		m_isRight = (UnityEngine.Random.value < MaintainDirection) ? m_isRight : !m_isRight;
        base.SettingMotion();
    }
}
