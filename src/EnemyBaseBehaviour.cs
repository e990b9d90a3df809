/*
 * Drives one enemy from spawn to death. Awake makes one disabled pattern component per
 * EnemyPatternType, sets the bullet and hit-effect names, and keeps the spawn rotation. InitFSM
 * adds the enemy state components, and RegistEvent links each action to its matching state.
 * AppearSetting resets the enemy for reuse and either starts firing or hands movement to the
 * chosen pattern, which it then enables. Fire loops bursts at the player until the enemy passes Z
 * 20. On death the enemy awards distance-based exp and the kill, and drops items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBaseBehaviour : CharacterBehaviour<EnemyStatsInfo>
{
    public EnemyPatternType       Pattern;

    public float TransferCoefficient { get; set; }

    public bool                   isRight { get; set; }

    /// <summary>
    /// Holds one pattern component per type; each stays disabled until AppearSetting calls its
    /// OnEnter.
    /// </summary>
    protected Dictionary<EnemyPatternType, EnemyBasePattern>
                                  m_EnemyPattern;

    /// <summary>
    /// Paired by index with m_ActionList: the action at index j leads to the state at index j, so
    /// both lists must keep the same order and length.
    /// </summary>
    protected List<CharacterState>
                                  m_StateList;

    protected List<CharacterAction>
                                  m_ActionList;

    public string                 m_strChangeBulletName;

    protected JAlignToCurve       m_curve;

    public virtual bool GetIsEvent
    {
        get
        {
            return false;
        }
    }

    private Quaternion             m_BaseQuaternion;

    public Transform              m_TargetViewtrans;

    protected string              m_strReactName;

    protected override void Awake()
    {
        base.Awake();
        // A factor of 1 leaves sideways pattern moves unscaled; the roll states raise it while
        // they run.
        TransferCoefficient = 1f;

        m_EnemyPattern = new Dictionary<EnemyPatternType, EnemyBasePattern>();
        InitPattern();

        m_strFireBulletName = "EnemyBulltet";
        m_strReactName = "FX_react_enemy";
        // AppearSetting restores this rotation on every reuse, so a rotation from a past life does
        // not carry over.
        m_BaseQuaternion = rotation;

        // Together these checks ignore names shorter than two characters; for example "B" keeps
        // the default bullet.
        if (!string.IsNullOrEmpty(m_strChangeBulletName) &&
            m_strChangeBulletName.Length > 1)
        {
            m_strFireBulletName = m_strChangeBulletName;
        }

        m_curve = gameObject.GetComponentInChildren<JAlignToCurve>();

        // A target set in the inspector is kept; otherwise the enemy aims its own transform, and
        // subclasses can leave it null.
        if (m_TargetViewtrans == null)
        {
            SetViewTran();
        }
    }

    public override void StartFire()
    {
        // Until the tutorial is complete, enemies never begin firing.
        if (PlayerInfoManager.Instance.isTutorialComplete)
        {
            base.StartFire();
        }
    }

    protected virtual void SetViewTran()
    {
        m_TargetViewtrans = transform;
    }
    
    /// <summary>
    /// FSM 생성.
    /// </summary>
    protected override void InitFSM()
    {
        base.InitFSM();

        m_StateFSM.AddState(CharacterState.WaitState,                  gameObject.AddComponent<EnemyIdleState>());
        m_StateFSM.AddState(CharacterState.AttackState,                gameObject.AddComponent<EnemyIdleAttackState>());
        m_StateFSM.AddState(CharacterState.ForwardMoveState,           gameObject.AddComponent<EnemyForwardMoveState>());
        m_StateFSM.AddState(CharacterState.ForwardMoveAttackState,     gameObject.AddComponent<EnemyForwardMoveAttackState>());
        m_StateFSM.AddState(CharacterState.LeftMoveAttackState,        gameObject.AddComponent<EnemyLeftMoveAttackState>());
        m_StateFSM.AddState(CharacterState.RightMoveAttackState,       gameObject.AddComponent<EnemyRightMoveAttackState>());
        m_StateFSM.AddState(CharacterState.LeftRollState,              gameObject.AddComponent<EnemyLeftRollState>());
        m_StateFSM.AddState(CharacterState.RightRollState,             gameObject.AddComponent<EnemyRightRollState>());
        m_StateFSM.AddState(CharacterState.DamageState,                gameObject.AddComponent<EnemyDamageState>());
        m_StateFSM.AddState(CharacterState.DieState,                   gameObject.AddComponent<EnemyDieState>());

        m_StateFSM.AddState(CharacterState.FallState,                  gameObject.AddComponent<EnemyFallingState>());
        m_StateFSM.AddState(CharacterState.FallAttackState,            gameObject.AddComponent<EnemyFallingAttackState>());

        m_StateList = new List<CharacterState>();
        m_ActionList = new List<CharacterAction>();

        // Runs after both lists exist; subclasses may add entries before calling the base version.
        RegistEvent();
    }

    protected virtual void RegistEvent()
    {
        m_StateList.Add( CharacterState.WaitState         );
        m_StateList.Add( CharacterState.AttackState       );
        m_StateList.Add( CharacterState.ForwardMoveState  );
        m_StateList.Add( CharacterState.ForwardMoveAttackState   );
        m_StateList.Add( CharacterState.LeftMoveAttackState );
        m_StateList.Add( CharacterState.RightMoveAttackState );
        m_StateList.Add( CharacterState.LeftRollState     );
        m_StateList.Add( CharacterState.RightRollState    );
        m_StateList.Add( CharacterState.DamageState       );
        m_StateList.Add( CharacterState.DieState          );

        m_StateList.Add( CharacterState.FallState         );
        m_StateList.Add( CharacterState.FallAttackState   );

        m_ActionList.Add( CharacterAction.WaitAction );
        m_ActionList.Add( CharacterAction.AttackAction );
        m_ActionList.Add( CharacterAction.ForwardMoveAction );
        m_ActionList.Add( CharacterAction.ForwardMoveAttackAction    );
        m_ActionList.Add( CharacterAction.LeftMoveAttackAction       );
        m_ActionList.Add( CharacterAction.RightMoveAttackAction      );
        m_ActionList.Add( CharacterAction.LeftRollAction             );
        m_ActionList.Add( CharacterAction.RightRollAction            );
        m_ActionList.Add( CharacterAction.DamageAction               );

        m_ActionList.Add( CharacterAction.DieAction                  );
        m_ActionList.Add( CharacterAction.FallAction    );
        m_ActionList.Add( CharacterAction.FallAttackAction );

        int maxCount = m_StateList.Count;
        for (int i = 0; i < maxCount; i++)
        {
            // States from Dash_A_ReadyState on are skipped as sources, except DashBackState.
            if 
            (
                ((int)m_StateList[i] >= (int)CharacterState.Dash_A_ReadyState) &&
                (m_StateList[i] != CharacterState.DashBackState)
            )
            {
                continue;
            }

            // Loops over the action count and indexes the state list, so there must be at least as
            // many states as actions. For example, from WaitState, DamageAction (index 8) leads to
            // DamageState (index 8).
            for (int j = 0; j < m_ActionList.Count; j++)
            {
                m_StateFSM.RegistEvent(m_StateList[i], m_ActionList[j], m_StateList[j]);
            }
        }
    }

    protected virtual void InitPattern()
    {
        AddPattern<EnemyPattern_F>(EnemyPatternType.F);
        AddPattern<EnemyPattern_LR>(EnemyPatternType.LR);
        AddPattern<EnemyPattern_R_FLR_L>(EnemyPatternType.R_FLR_L);
        AddPattern<EnemyPattern_LR2>(EnemyPatternType.LR2);
        AddPattern<EnemyPattern_LF>(EnemyPatternType.LF);
        AddPattern<EnemyPattern_LLF>(EnemyPatternType.LLF);
        AddPattern<EnemyPattern_D_F>(EnemyPatternType.D_F);
        AddPattern<EnemyPattern_DR_F>(EnemyPatternType.DR_F);

        AddPattern<EnemyPattern_Vehicle_LR>(EnemyPatternType.Vehicle_LR);
        AddPattern<EnemyPattern_Vehicle_D_LR>(EnemyPatternType.Vehicle_D_LR);
        AddPattern<EnemyPattern_Vehicle_F_LR_B>(EnemyPatternType.Vehicle_F_LR_B);
        AddPattern<EnemyPattern_Vehicle_D_LR2>(EnemyPatternType.Vehicle_D_LR2);

        AddPattern<EnemyPattern_R_F>(EnemyPatternType.R_F);
        AddPattern<EnemyPattern_F_S_F>(EnemyPatternType.F_S_F);
    }

    /// <summary>
    /// Adds the pattern as a disabled component bound to this enemy. A duplicate type makes
    /// Dictionary.Add throw; the catch swallows it, so the first pattern stays mapped.
    /// </summary>
    protected void AddPattern<T>(EnemyPatternType type) where T : EnemyBasePattern
    {
        try 
        {
            EnemyBasePattern pattern = gameObject.AddComponent<T>();
            pattern.Init(this);
            pattern.enabled = false;
            m_EnemyPattern.Add(type, pattern);
        }
        catch 
        {

        }
    }

    public virtual void AppearSetting(bool isOnAttack = true)
    {
        // Resets the pooled enemy's stats, physics, coroutines and tint so nothing carries over
        // from its last life.
        GetInfo.BaseInfoSetting();

        IsAttack = isOnAttack;
        IsMove = false;
        IsNotDamage = false;

        rigidbody.useGravity = true;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        rotation = m_BaseQuaternion;

        // Stops any fire loop that is still running, so StartFire below does not stack a second
        // loop.
        StopAllCoroutines();
        
        SetColor(m_IdleColor);
        SetColorPower(m_IdleColorPower);

        // Depends on enum order: every type declared before Vehicle_LR starts firing here, while
        // vehicle types leave firing to their pattern.
        if ((int)Pattern < (int)EnemyPatternType.Vehicle_LR)
        {
            StartFire();
        }
    }

    public virtual void AppearSetting(EnemyPatternType type, bool _isRight, float spawnPosX)
    {
        // Disables the old pattern first, so on this path only the new pattern runs.
        if (m_EnemyPattern.ContainsKey(Pattern))
            m_EnemyPattern[Pattern].enabled = false;

        // Pattern is set before AppearSetting runs, so its vehicle check uses the new type.
        Pattern = type;
        // Passes false so it holds fire on spawn; the pattern's attack states turn IsAttack on.
        AppearSetting(false);
        // Must be set before OnEnter, which copies isRight into the pattern.
        isRight = _isRight;
        PositionX = spawnPosX;

        // An unregistered type enables no pattern, and the enemy does not move on its own.
        if (m_EnemyPattern.ContainsKey(type))
            m_EnemyPattern[type].OnEnter();
    }

    public override bool Damage(Bullet b)
    {
        // Read before base.Damage. The reaction effect shows only when the base accepts the hit.
        Vector3 bulletPos = b.Position;
        if (base.Damage(b))
        {
            SingletonObject<EffectManager>.Instance.ShowEffect(m_strReactName, bulletPos);
            return true;
        }
        return false;
    }


    protected override void DIe()
    {
        base.DIe();
        ShowDropItem();
    }

    protected void ShowDropItem()
    {
        // The near band is checked first. For example, with GetExp 10 a kill inside the near
        // distance gives 20 exp and a hard-kill message, a kill inside the far distance gives 10,
        // and a kill beyond both gives none.
        if (StaticData.AddBounsExpDistanceNear >= PositionZ)
        {
            SingletonObject<InGameManager>.Instance.Exp += (GetInfo.GetExp * 2);
            Singleton<StringCommandManager>.Instance.Execute(GamePanel.HardKillCommand);
        }
        else if (StaticData.AddBounsExpDistanceFar >= PositionZ)
        {
            SingletonObject<InGameManager>.Instance.Exp += GetInfo.GetExp;
            Singleton<StringCommandManager>.Instance.Execute(GamePanel.GoodKillCommand);
        }

        // The kill count and drops below happen at any distance.
        SingletonObject<InGameManager>.Instance.AddKillCount( GetInfo.idx );

        ItemManager iManager = SingletonObject<ItemManager>.Instance;

        iManager.EnemyDieSpawnItem("item_point", Position, GetInfo.CoinCount);
        iManager.EnemyDieSpawnItem("item_lupy", Position, GetInfo.LupyCount);
        // One extra drop, picked by the data manager from this enemy's drop table index.
        iManager.EnemyDieSpawnItem(Singleton<DataManager>.Instance.GetDropItem(GetInfo.RandIdx), Position, 1, false);
    }

    protected override IEnumerator Fire(Transform fireTran)
    {
        // One second passes before the first burst after spawn.
        yield return new WaitForSeconds(1f);
        
        while (true)
        {
            // Once the enemy is closer than Z 20 the loop ends for good. Firing resumes only when
            // StartFire is called again.
            if (PositionZ < 20f)
                break;
            
            yield return StartCoroutine( BaseFire(fireTran) );
            yield return new WaitForSeconds(GetInfo.FireDelay);
        }
    }

    protected IEnumerator BaseFire(Transform fireTran, System.Action endAction = null)
    {
        // Fires FireCount single shots, each finished before the next; a count of 0 fires nothing.
        for (int i = 0; i < GetInfo.FireCount; i++)
        {
            // Aims each shot at the player's position at that moment, so shots in a burst follow a
            // moving player.
            m_vecTargetPos = SingletonObject<InGameManager>.Instance.Player.Position;

            if (m_curve)
                m_vecAddFirePos = Position - m_curve.Position;

            yield return StartCoroutine(base.Fire(fireTran));
        }
    }
    
    protected virtual void OnTriggerEnter(Collider other)
    {
        // Only contact with the player layer while alive hurts the player, by the enemy's Attack
        // stat.
        if ( ( other.gameObject.layer != LayerNumber.PlayerLayer ) || !isAlive() )
        {
            return;
        }
        SingletonObject<InGameManager>.Instance.Player.Damage(GetInfo.Attack);
    }
    
    protected override void LateUpdate()
    {
        base.LateUpdate();

        // Turns to face the player while alive and past MinViewPosZ; otherwise it faces forward.
        if (m_TargetViewtrans != null && GetInfo.isAlive() && PositionZ > StaticData.MinViewPosZ)
        {
            m_TargetViewtrans.LookAt(SingletonObject<InGameManager>.Instance.Player.transform);
        }
        else
        {
            SetDirection(EnemyBasePattern.DirectionType.DirectionType_Forward);
        }
    }
    
    protected virtual void SetDirection(EnemyBasePattern.DirectionType type)
    {
        // Each step is 90 degrees around Y: Forward 0, Right 90, Back 180, Left 270.
        EulerAngles = Vector3.up * ((int)type * 90);
    }
}
