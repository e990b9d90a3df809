/*
 * Controls the player: small state classes add player behaviour to the generic character states,
 * and PlayerBehaviour loads stats in Awake, registers states and transitions in InitFSM, then
 * starts firing and moving in Start. Left and right presses and releases become FSM actions
 * through StateCommand. Move, roll and side-run states write TransferCoefficient, which Update
 * turns into sideways movement clamped to ±MaxPosX. While m_RideInfo is set, move states and
 * Update act on the Motorcycles object, and damage is scaled by its DamageReduction. Event weapons
 * and invincibility swap the bullet name and weapon data, then restore them from
 * m_strBaseFireBulletName and SetBaseWeaponInfo.
 */
using UnityEngine;
using System.Collections;

public class PlayerWaitState : CharacterIdleState<PlayerBehaviour, PlayerStatsInfo>
{}

public class PlayerAttackState : CharacterIdleAttackState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        // While riding, the motorcycle's ForwardMove runs in place of the base OnEnter, which is
        // then not called at all.
        if (m_Parent.isRide)
            m_Parent.GetRideInfo.ForwardMove();
        else
            base.OnEnter(action);
    }
}

public class PlayerForwardMoveAttackState : CharacterForwardMoveAttackState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        if (m_Parent.isRide)
            m_Parent.GetRideInfo.ForwardMove();
        else
            base.OnEnter(action);
    }
}
public class PlayerLeftMoveAttackState : CharacterLeftMoveAttackState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        if (m_Parent.isRide)
            m_Parent.GetRideInfo.LeftMove();
        else
            base.OnEnter(action);

        // The coefficient is set whether or not the player rides; Update multiplies it by move
        // speed and deltaTime, so -1 moves left at full speed.
        m_Parent.TransferCoefficient = -1f;
    }
}

public class PlayerRightAttackMoveState : CharacterRightMoveAttackState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        if (m_Parent.isRide)
            m_Parent.GetRideInfo.RightMove();
        else
            base.OnEnter(action);

        m_Parent.TransferCoefficient = 1f;
    }
}

public class PlayerLeftRollState : CharacterLeftRollState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        base.OnEnter(action);
        // A roll moves left at StaticData.DashTransferCoefficient times the normal speed, and the
        // trails stay visible until OnExit hides them.
        m_Parent.TransferCoefficient = -StaticData.DashTransferCoefficient;
        m_Parent.ActiveTrail(true);
    }

    public override void OnExit(System.Action action)
    {
        base.OnExit(action);
        m_Parent.ActiveTrail(false);
    }
}
public class PlayerRightRollState : CharacterRightRollState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        base.OnEnter(action);
        m_Parent.TransferCoefficient = StaticData.DashTransferCoefficient;
        m_Parent.ActiveTrail(true);
    }

    public override void OnExit(System.Action action)
    {
        base.OnExit(action);
        m_Parent.ActiveTrail(false);
    }
}

public class PlayerFireInTheHole : CharacterFireInTheHole<PlayerBehaviour, PlayerStatsInfo>
{}

public class PlayerDamageState : CharacterDamageState<PlayerBehaviour, PlayerStatsInfo>
{
    protected override void End()
    {
        base.End();
        // DamageState maps ReleaseAction to ReleaseState, which picks the next action from the
        // buttons still held.
        m_Parent.StateCommand(CharacterAction.ReleaseAction);
    }
}

public class PlayerDieState : CharacterDieState<PlayerBehaviour, PlayerStatsInfo>
{
    public override CharacterAction Command(CharacterAction command)
    {
        return base.Command(command);
    }

    protected override void End() 
    {
        base.End();
        // The continue panel opens only after the base die sequence finishes.
        SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_ContinuePanel, null);
    }
}

public class PlayerReleaseButtonState : CharacterBaseState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        // Issuing ReleaseAction on entry passes control to Command, which decides the follow-up
        // action.
        m_Parent.StateCommand(CharacterAction.ReleaseAction);
    }

    public override CharacterAction Command(CharacterAction command)
    {
        // When both sides are held, the left side wins because isLeftPress is tested first.
        if (m_Parent.isLeftPress || m_Parent.isRightPress)
        {
            m_Parent.TransferCoefficient = m_Parent.isLeftPress ? -1f : 1f;

            // Example: left held with m_isUnEquipRun false gives coefficient -1 and
            // LeftMoveAttackAction; with m_isUnEquipRun true it gives LeftRunAction.
            return m_Parent.m_isUnEquipRun 
                ? m_Parent.isLeftPress ? CharacterAction.LeftRunAction : CharacterAction.RightRunAction
                : m_Parent.isLeftPress ? CharacterAction.LeftMoveAttackAction : CharacterAction.RightMoveAttackAction;
        }
        else
        {
            // With no side held, sideways movement stops; the result is RunAction in run mode,
            // otherwise ForwardMoveAttackAction if IsMove is true, else AttackAction.
            m_Parent.TransferCoefficient = 0f;
            return m_Parent.m_isUnEquipRun ? CharacterAction.RunAction : m_Parent.IsMove ? CharacterAction.ForwardMoveAttackAction : CharacterAction.AttackAction;
        }
    }
}

public class PlayerEquipState : CharacterEquipState<PlayerBehaviour, PlayerStatsInfo>
{
    protected override void End()
    {
        base.End();

        // EquipState maps RunAction to RunState, so finishing the equip animation enters run mode.
        m_Parent.StateCommand(CharacterAction.RunAction);
    }
}

public class PlayerRunState : CharacterRunState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        base.OnEnter(action);

        // Setting this flag switches DirectionMove and PlayerReleaseButtonState to the run actions
        // instead of move-attack and roll.
        m_Parent.m_isUnEquipRun = true;
    }
}

/// <summary>
/// Derives from CharacterRunState rather than PlayerRunState, so it sets only the direction and
/// leaves m_isUnEquipRun as it is.
/// </summary>
public class PlayerLeftRunState : CharacterRunState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        base.OnEnter(action);

        m_Parent.TransferCoefficient = -1f;
    }
}
public class PlayerRightRunState : CharacterRunState<PlayerBehaviour, PlayerStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        base.OnEnter(action);

        m_Parent.TransferCoefficient = 1f;
    }
}

public class PlayerBehaviour : CharacterBehaviour<PlayerStatsInfo> 
{
    /// <summary>
    /// Bound for the clamp in Update, applied to the player or, while riding, to the motorcycle.
    /// </summary>
    private readonly float MaxPosX = StaticData.MAXPosX;
    /// <summary>
    /// Two direction presses no more than 0.2 seconds apart turn the second one into a roll.
    /// </summary>
    private const float RollTIme = 0.2f;

    private bool m_isLeft;
    private bool m_isRight;
    /// <summary>
    /// Signed horizontal speed factor: 0 stops, ±1 is normal movement, ±DashTransferCoefficient is
    /// a roll; it can only be written from outside.
    /// </summary>
    private float m_fTransferCoefficient;
    [HideInInspector]
    public bool m_isUnEquipRun;

    /// <summary>
    /// Time.time of the last non-run direction press, compared in DirectionMove to detect a double
    /// press.
    /// </summary>
    private float m_fBeforeRollTime;
    /// <summary>
    /// 우발 무기
    /// </summary>
    private Transform m_EventWeaponTran;
    /// <summary>
    /// Copy of the event weapon placed on the sub arm; it stays null if fetching it failed.
    /// </summary>
    private Transform m_EventSubWeaponTran;
    /// <summary>
    /// 발사체 이름
    /// </summary>
    private string m_strBaseFireBulletName;

    public GameObject[] m_Trails;

    /// <summary>
    /// Non-null means riding; isRide and SetEventWeapon check it.
    /// </summary>
    private Motorcycles m_RideInfo;

    /// <summary>
    /// Taken from the player stats in Awake and ReleaseRide, and from the motorcycle stats in
    /// SetRide.
    /// </summary>
    private float m_fMoveSpeed;

    #region Item
    /// <summary>
    /// Number of hits the shield still absorbs; each blocked hit removes one, whatever its damage.
    /// </summary>
    private float m_fShieldCount = 0;
    /// <summary>
    /// 보호막
    /// </summary>
    public float GetShieldHP { get { return m_fShieldCount; } }
    private GameObject m_ShieldEffect;
    /// <summary>
    /// 무적
    /// </summary>
    private bool m_isInvincibility = false;
    /// <summary>
    /// Effect object shown while invincible; EndInvincibility returns it to EffectManager.
    /// </summary>
    private GameObject m_InvincibilityEffect;
    #endregion

    #region Movement Method
    public float TransferCoefficient
    {
        set
        {
            m_fTransferCoefficient = value;
        }
    }

    /// <summary>
    /// Both flags are read by PlayerReleaseButtonState to resume movement after a release.
    /// </summary>
    public bool isLeftPress { get { return m_isLeft; } }
    public bool isRightPress { get { return m_isRight; } }

    public bool isRide { get { return (m_RideInfo != null); } }
    public Motorcycles GetRideInfo { get { return m_RideInfo; } }

    /// <summary>
    /// Awake fills the stats and weapon data before anything else, because Start builds the bullet
    /// pool from the bullet name set here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        #region Data
        DataManager dM = Singleton<DataManager>.Instance;
        PlayerInfoManager info = PlayerInfoManager.Instance;

        PlayerCharacterType charType = info.selectedChar;
        CharData charInfo = PlayerInfoManager.Instance.GetCharData(charType);
        WeaponData equipWeapon = info.GetWeaponData(info.selectedWeapon);
        PlayerWeaponStats PWSinfo = dM.GetPlayerWeponInfo(info.selectedWeapon);

        GetInfo.SetData(dM.GetPlayerCharacterStats(charType), charInfo);
        GetInfo.SetWeponData(PWSinfo, equipWeapon);

        // Both names start the same; m_strBaseFireBulletName stays fixed so the active name can be
        // restored later. Example: a character type named Knight, weapon "M-16" and Pow 10 give
        // "PlayerBullet_KM16_3", since 10 / 5 + 1 = 3.
        m_strBaseFireBulletName =
        m_strFireBulletName = string.Format("PlayerBullet_{0}{1}_{2}", charType.ToString().Substring(0, 1), PWSinfo.Name.Replace("-", string.Empty), (equipWeapon.Pow / 5) + 1);
        #endregion

        // Aims straight ahead at weapon range; BaseFire later overwrites only the x component.
        m_vecTargetPos = Vector3.forward * GetInfo.Range;
        SingletonObject<InGameManager>.Instance.Player = this;
        SetMoveSpeed(GetInfo.MoveSpeed);

        m_RideInfo = null;

        m_fShieldCount = 0f;
        m_isInvincibility = false;
    }

    /// <summary>
    /// With no main weapon transform no firing loop starts; EquipWeapon has to run before this to
    /// fill it.
    /// </summary>
    public override void StartFire()
    {
        if (m_WeponObject)
            StartCoroutine(Fire(m_WeponObject));
    }

    /// <summary>
    /// The first call fills the main weapon slot, the second fills the sub slot, and later calls
    /// change neither slot but still reset the muzzle effect name.
    /// </summary>
    public void EquipWeapon(Transform weapon)
    {
        if (m_WeponObject == null)
            m_WeponObject = weapon;
        else if (m_SubWepon == null)
            m_SubWepon = weapon;
        m_strFireFXName = "gun_Fx_Front";
    }
    #endregion

    #region FSM
    protected override void InitFSM()
    {
        base.InitFSM();

        // Each state is added as a component on the same GameObject, so they share this object's
        // m_Parent.
        m_StateFSM.AddState(CharacterState.WaitState, gameObject.AddComponent<PlayerWaitState>());
        m_StateFSM.AddState(CharacterState.AttackState, gameObject.AddComponent<PlayerAttackState>());
        m_StateFSM.AddState(CharacterState.ForwardMoveAttackState, gameObject.AddComponent<PlayerForwardMoveAttackState>());
        m_StateFSM.AddState(CharacterState.LeftMoveAttackState, gameObject.AddComponent<PlayerLeftMoveAttackState>());
        m_StateFSM.AddState(CharacterState.RightMoveAttackState, gameObject.AddComponent<PlayerRightAttackMoveState>());
        m_StateFSM.AddState(CharacterState.LeftRollState, gameObject.AddComponent<PlayerLeftRollState>());
        m_StateFSM.AddState(CharacterState.RightRollState, gameObject.AddComponent<PlayerRightRollState>());
        m_StateFSM.AddState(CharacterState.FireState, gameObject.AddComponent<PlayerFireInTheHole>());
        m_StateFSM.AddState(CharacterState.DamageState, gameObject.AddComponent<PlayerDamageState>());
        m_StateFSM.AddState(CharacterState.DieState, gameObject.AddComponent<PlayerDieState>());
        m_StateFSM.AddState(CharacterState.ReleaseState, gameObject.AddComponent<PlayerReleaseButtonState>());
        m_StateFSM.AddState(CharacterState.EquipState, gameObject.AddComponent<PlayerEquipState>());
        m_StateFSM.AddState(CharacterState.RunState, gameObject.AddComponent<PlayerRunState>());
        m_StateFSM.AddState(CharacterState.LeftRunState, gameObject.AddComponent<PlayerLeftRunState>());
        m_StateFSM.AddState(CharacterState.RightRunState, gameObject.AddComponent<PlayerRightRunState>());


        // These five states accept every general action, so from any of them the player can start
        // moving, rolling, attacking, equipping or taking damage.
        CharacterState[] fromStates = new CharacterState[] 
        {
            CharacterState.WaitState, CharacterState.AttackState, CharacterState.ForwardMoveAttackState, CharacterState.DamageState, CharacterState.ReleaseState
        };

        for (int i = 0; i < fromStates.Length; i++)
        {
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.LeftMoveAttackAction, CharacterState.LeftMoveAttackState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.RightMoveAttackAction, CharacterState.RightMoveAttackState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.LeftRollAction, CharacterState.LeftRollState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.RightRollAction, CharacterState.RightRollState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.ForwardMoveAttackAction, CharacterState.ForwardMoveAttackState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.DamageAction, CharacterState.DamageState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.DieAction, CharacterState.DieState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.WaitAction, CharacterState.WaitState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.AttackAction, CharacterState.AttackState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.FireAction, CharacterState.FireState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.EquipAction, CharacterState.EquipState);
        }

        // These two transitions complete the chains damage → release and release → run.
        m_StateFSM.RegistEvent(CharacterState.DamageState, CharacterAction.ReleaseAction, CharacterState.ReleaseState);
        m_StateFSM.RegistEvent(CharacterState.ReleaseState, CharacterAction.RunAction, CharacterState.RunState);

        // From a left move the player can roll left or switch to a right move, but a right roll
        // has no transition here, so it needs a right move first.
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.LeftRollAction, CharacterState.LeftRollState);
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.RightMoveAttackAction, CharacterState.RightMoveAttackState);
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.ReleaseAction, CharacterState.ReleaseState);
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.DamageAction, CharacterState.DamageState);
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.DieAction, CharacterState.DieState);
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.WaitAction, CharacterState.WaitState);
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.AttackAction, CharacterState.AttackState);
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.FireAction, CharacterState.FireState);
        m_StateFSM.RegistEvent(CharacterState.LeftMoveAttackState, CharacterAction.EquipAction, CharacterState.EquipState);

        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.LeftMoveAttackAction, CharacterState.LeftMoveAttackState);
        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.RightRollAction, CharacterState.RightRollState);
        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.ReleaseAction, CharacterState.ReleaseState);
        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.DamageAction, CharacterState.DamageState);
        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.WaitAction, CharacterState.WaitState);
        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.AttackAction, CharacterState.AttackState);
        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.DieAction, CharacterState.DieState);
        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.FireAction, CharacterState.FireState);
        m_StateFSM.RegistEvent(CharacterState.RightMoveAttackState, CharacterAction.EquipAction, CharacterState.EquipState);

        // During a roll only continuing the move in the same direction or releasing is registered.
        m_StateFSM.RegistEvent(CharacterState.LeftRollState, CharacterAction.LeftMoveAttackAction, CharacterState.LeftMoveAttackState);
        m_StateFSM.RegistEvent(CharacterState.LeftRollState, CharacterAction.ReleaseAction, CharacterState.ReleaseState);

        m_StateFSM.RegistEvent(CharacterState.RightRollState, CharacterAction.RightMoveAttackAction, CharacterState.RightMoveAttackState);
        m_StateFSM.RegistEvent(CharacterState.RightRollState, CharacterAction.ReleaseAction, CharacterState.ReleaseState);

        m_StateFSM.RegistEvent(CharacterState.FireState, CharacterAction.ReleaseAction, CharacterState.ReleaseState);

        // Only the actions Resurrection and ReleaseRide issue lead out of the die state.
        m_StateFSM.RegistEvent(CharacterState.DieState, CharacterAction.AttackAction, CharacterState.AttackState);
        m_StateFSM.RegistEvent(CharacterState.DieState, CharacterAction.ForwardMoveAttackAction, CharacterState.ForwardMoveAttackState);

        m_StateFSM.RegistEvent(CharacterState.EquipState, CharacterAction.RunAction, CharacterState.RunState);

        // Run states and the release state share these transitions, so in run mode presses and
        // releases cycle among them.
        fromStates = new CharacterState[] { CharacterState.RunState, CharacterState.LeftRunState, CharacterState.RightRunState, CharacterState.ReleaseState };

        for (int i = 0; i < fromStates.Length; i++)
        {
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.LeftRunAction, CharacterState.LeftRunState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.RightRunAction, CharacterState.RightRunState);
            m_StateFSM.RegistEvent(fromStates[i], CharacterAction.ReleaseAction, CharacterState.ReleaseState);
        }
    }
    #endregion

    #region Action

    protected override void Start()
    {
        base.Start();

        // The pool of 40 bullets uses the name built in Awake, so Awake must run first.
        SingletonObject<ObjectManager>.Instance.CreateBulletPool(m_strFireBulletName, 40);

        
        StateCommand(CharacterAction.WaitAction);

        InGameManager inGameManager = SingletonObject<InGameManager>.Instance;
        // GameStart is called through this event until removeAction unsubscribes it.
        inGameManager.StartAction += GameStart;

        StartFire();

        // Action, unlike StateCommand, goes straight to the given action and also reports it to
        // InGameManager.
        Action(CharacterAction.ForwardMoveAttackAction);

        ActiveTrail(false);

        // A shield value kept by InGameManager is applied again, with the shield effect created
        // because the count is still 0.
        if (inGameManager.PlayerShieldHP > 0f)
            SetShield(inGameManager.PlayerShieldHP);
    }

    #region EventWeapon
    /// <summary>
    /// Returns null while riding, so the caller gets no release callback; if an event weapon is
    /// already held it returns ReleaseWeapon and changes nothing.
    /// </summary>
    public System.Action SetEventWeapon(WeaponItem weapon)
    {
        if (m_RideInfo)
            return null;

        if (m_EventWeaponTran != null)
            return ReleaseWeapon;

        // The part after the first '_' names the weapon: "item_laser" gives "laser" and bullet
        // name "laser_" plus this object's name; with no '_', IndexOf returns -1 and the full name
        // is kept.
        string weaponName = weapon.name.Substring(weapon.name.IndexOf('_') + 1);
        m_strFireBulletName = string.Format("{0}_{1}", weaponName, name);

        GetInfo.SetWeponData(Singleton<DataManager>.Instance.GetPlayerWeponInfo("Common", weaponName),null);
        // The normal weapon is hidden, and LateUpdate aligns the event weapon with the arm.
        m_WeponObject.gameObject.SetActive(false);
        m_EventWeaponTran = weapon.transform;

        if (m_SubWepon != null)
        {
            // A failed sub-weapon lookup is only logged, leaving the event weapon on the main arm
            // alone and the sub weapon in hand.
            try
            {
                // A second copy of the item is popped for the sub arm and sent DisableItem, with
                // no receiver required.
                GameObject subWeaponItem = SingletonObject<ItemManager>.Instance.PopObject(weapon.name);
                subWeaponItem.SendMessage("DisableItem", SendMessageOptions.DontRequireReceiver);
                m_EventSubWeaponTran = subWeaponItem.transform;
                m_SubWepon.gameObject.SetActive(false);
            }
            catch
            {
                Debug.Log(weapon.name);
            }
        }

        return ReleaseWeapon;
    }

    /// <summary>
    /// Undoes SetEventWeapon: bullet name and weapon data go back to the base, the event objects
    /// return to ItemManager, and the normal weapons are shown again.
    /// </summary>
    private void ReleaseWeapon()
    {
        m_strFireBulletName = m_strBaseFireBulletName;
        GetInfo.SetBaseWeaponInfo();

        PushEventWeapon(m_EventWeaponTran);
        m_EventWeaponTran = null;
        m_WeponObject.gameObject.SetActive(true);

        if (m_SubWepon != null)
        {
            PushEventWeapon(m_EventSubWeaponTran);
            m_EventSubWeaponTran = null;
            m_SubWepon.gameObject.SetActive(true);
        }
    }

    private void PushEventWeapon(Transform eventWeapon)
    {
        // A sub-weapon copy that could not be fetched leaves nothing to push.
        if (eventWeapon)
            SingletonObject<ItemManager>.Instance.Push(eventWeapon.gameObject);
    }
    #endregion

    /// <summary>
    /// Must be called before the player is discarded, or InGameManager keeps calling GameStart on
    /// it.
    /// </summary>
    public void removeAction()
    {
        SingletonObject<InGameManager>.Instance.StartAction -= GameStart;
    }

    /// <summary>
    /// Every entry of m_Trails must be assigned; Start and the roll states call this.
    /// </summary>
    public void ActiveTrail(bool active)
    {
        for (int i = 0; i < m_Trails.Length; i++)
            m_Trails[i].SetActive(active);
    }

    /// <summary>
    /// Runs when InGameManager raises StartAction: moving forward while attacking, then Saveshot.
    /// </summary>
    private void GameStart()
    {
        StateCommand(CharacterAction.ForwardMoveAttackAction);
		SingletonObject<InGameManager>.Instance.Saveshot();
    }

    /// <summary>
    /// After one frame the loop repeats BaseFire until the coroutine is stopped, so each shot waits
    /// for the previous one.
    /// </summary>
    protected override IEnumerator Fire(Transform fireTran)
    {
        if (fireTran == null)
            yield break;

        yield return null;

        while (true)
        {
            yield return StartCoroutine(BaseFire(fireTran));
        }
    }

    private IEnumerator BaseFire(Transform fireTran, Vector3? addPos = null)
    {
        // Adding the difference sets the target x to the player's X and keeps y and z: X 2 and
        // target x 7 give target x 2.
        m_vecTargetPos += Vector3.right * (PositionX - m_vecTargetPos.x);
        if (addPos.HasValue)
        {
            // The offset stays in the field; with an offset of 5 the target x becomes 7, and the
            // next BaseFire resets x again.
            m_vecTargetPos += addPos.Value;
        }

        yield return StartCoroutine(base.Fire(fireTran));
    }

    /// <summary>
    /// Each call shifts the aim by StaticData.addUpperPos, so repeated calls add up.
    /// </summary>
    public void TargetUpAndDown(bool isUP)
    {
        m_vecTargetPos += isUP ? StaticData.addUpperPos : -StaticData.addUpperPos;
    }

    public override bool Damage(Bullet b)
    {
        // The hit position is read before base.Damage runs, and the effect shows only when damage
        // succeeded.
        Vector3 pos = b.Position;
        if (base.Damage(b))
        {
            SingletonObject<EffectManager>.Instance.ShowEffect("FX_react_PC", pos, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the hit is absorbed or applied and false when it is not. Invincibility
    /// absorbs everything, and the shield path returns before health is touched.
    /// </summary>
    public override bool Damage(float damage) 
    {
        if (m_isInvincibility)
            return true;

        // Example: DamageReduction 0.5 turns a hit of 10 into 5.
        if (isRide)
            damage *= GetRideInfo.GetInfo.DamageReduction;

        if (m_fShieldCount > 0f)
        {
            // With a shield up, hits below 1 or those DamageCheck rejects return false without
            // using the shield.
            if (damage < 1f || DamageCheck())
                return false;

            // Example: shield 2 and a hit of 10 leave shield 1 and return true; the next hit drops
            // it to 0 and removes the shield effect.
            --m_fShieldCount;
            if (m_fShieldCount > 0f) return true;

            // Sets the count to exactly 0 because the loop can leave it below 0 when it starts
            // between 0 and 1.
            m_fShieldCount = 0f;

            EffectManager EM = SingletonObject<EffectManager>.Instance;
            EM.Push(m_ShieldEffect);
            EM.ShowEffect("FX_shield_out", Position, false);
            m_ShieldEffect = null;
            return true;
        }

        if (base.Damage(damage))
        {
            Singleton<StringCommandManager>.Instance.Execute(GamePanel.UpdatePlayerHPCommand);
            SingletonObject<SystemManager>.Instance.Vibration();
            // Dying while riding runs the command that releases the sub event.
            if (isRide && !isAlive())
            {
                Singleton<StringCommandManager>.Instance.Execute(GamePanel.ReleaseSubEventCommand);
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// The map stops moving as soon as the player dies.
    /// </summary>
    protected override void DIe()
    {
        base.DIe();
        SingletonObject<InGameManager>.Instance.MapStop();
    }

    public void Recovery(float hp)
    {
        GetInfo.Recovery(hp);
        SingletonObject<EffectManager>.Instance.ShowEffect("FX_use_heal", Position, true);
        Singleton<StringCommandManager>.Instance.Execute(GamePanel.UpdatePlayerHPCommand);
        // Both held flags are cleared, so PlayerReleaseButtonState treats neither side as pressed
        // until the next press.
        m_isLeft = m_isRight = false;
    }

    #region Item
    /// <summary>
    /// Returns true when nothing was applied: a shield is already up and isUse is true, or the
    /// player is dead. With isUse false an existing shield's count is replaced without creating a
    /// new effect.
    /// </summary>
    public bool SetShield(float fShieldHP, bool isUse = true)
    {
        if ((m_fShieldCount > 0 && isUse) || !isAlive())
            return true;

        EffectManager effectManager = SingletonObject<EffectManager>.Instance;
        if (m_fShieldCount <= 0f)
        {
            effectManager.ShowEffect("FX_get_shield", Position, false);
            m_ShieldEffect = effectManager.ShowEffect("FX_shield", Position, false, true);
        }
        // While invincible the shield effect stays hidden; EndInvincibility shows it again.
        m_ShieldEffect.SetActive(!m_isInvincibility);
        m_fShieldCount = fShieldHP;

        return false;
    }


    /// <summary>
    /// Returns true when nothing was applied, as SetShield does. If invincibility is already
    /// running and isUse is false, only the panel timer is restarted; the weapon swap and fire
    /// coroutines start only when the player was not already invincible.
    /// </summary>
    public bool SetInvincibility(float fTIme, bool isUse = true)
    {
        if ((m_isInvincibility && isUse) || !isAlive())
            return true;

        // The HP panel counts the duration and calls EndInvincibility when it ends; without the
        // panel nothing shown here ends invincibility.
        GamePanel panel = SingletonObject<UIManager>.Instance.GetPanel(UIKey.InGameUIKey_InGamePanel) as GamePanel;
        if (panel)
            panel.SubHPAppear("s_power", fTIme, EndInvincibility, SubBarEventType.Invincibility);
            

        if (!m_isInvincibility)
        {
            if (m_ShieldEffect)
                m_ShieldEffect.SetActive(false);

            m_isInvincibility = true;
            m_InvincibilityEffect = SingletonObject<EffectManager>.Instance.ShowEffect("FX_spower", Position, false, true);
            // The power gun data and super_gun bullet name replace the current ones;
            // EndInvincibility restores the base ones.
            GetInfo.SetWeponData(Singleton<DataManager>.Instance.GetPlayerWeponInfo("Common", "power_gun"), null);
            m_strFireBulletName = string.Format("super_gun_{0}", name);
            // Two extra loops fire with the target shifted 5 units right and 5 units left,
            // alongside the normal Fire loop.
            StartCoroutine(InvincibilityFire(Vector3.right * 5f));
            StartCoroutine(InvincibilityFire(Vector3.left * 5f));
        }
        return false;
    }

    /// <summary>
    /// Each loop ends after its current shot once m_isInvincibility becomes false.
    /// </summary>
    private IEnumerator InvincibilityFire(Vector3 addPos)
    {
        while (m_isInvincibility)
        {
            yield return StartCoroutine(BaseFire(m_WeponObject, addPos));
        }
    }

    private void EndInvincibility()
    {
        EffectManager effectManager = SingletonObject<EffectManager>.Instance;
        effectManager.Push(m_InvincibilityEffect);
        m_InvincibilityEffect = null;

        effectManager.ShowEffect("FX_spower_out", Position, false, true);

        // Clearing the flag lets both InvincibilityFire loops finish and lets Damage apply hits
        // again.
        m_isInvincibility = false;

        if (m_ShieldEffect)
        {
            m_ShieldEffect.SetActive(true);

            // The shield effect is told to follow the player transform again after being shown.
            EffectEndCheck check = m_ShieldEffect.GetComponentInChildren<EffectEndCheck>();
            if (check)
            {
                check.SetFolloew(SingletonObject<InGameManager>.Instance.Player.transform);
            }
        }

        m_strFireBulletName = m_strBaseFireBulletName;
        GetInfo.SetBaseWeaponInfo();
    }
    #endregion

    #endregion

    #region StateMachine Method
    /// <summary>
    /// Every command and direct action is reported to InGameManager.SuccessAction before the FSM
    /// sees it.
    /// </summary>
    public override void StateCommand(CharacterAction action)
    {
        SingletonObject<InGameManager>.Instance.SuccessAction(action);
        base.StateCommand(action);
    }
    public override void Action(CharacterAction action, bool isForce = false)
    {
        SingletonObject<InGameManager>.Instance.SuccessAction(action);
        base.Action(action, isForce);
    }
    #endregion

    protected override void Update()
    {
        base.Update();

        // A dead player stays where it is.
        if (!isAlive()) return;

        // Example: coefficient -1, speed 5 and deltaTime 0.02 move the player by -0.1.
        float fPos = m_fTransferCoefficient * Time.deltaTime * m_fMoveSpeed;

        


        // While riding only the motorcycle moves; the player's own X stays unchanged.
        if (isRide)
        {
            m_RideInfo.PositionX += fPos;

            // Any overshoot is clamped to the bound with the sign kept: with MaxPosX 4, X 4.05
            // becomes 4.
            if (Mathf.Abs(m_RideInfo.PositionX) > MaxPosX)
                m_RideInfo.PositionX = m_RideInfo.PositionX > 0 ? MaxPosX : -MaxPosX;
        }
        else
        {
            PositionX += fPos;

            if (Mathf.Abs(PositionX) > MaxPosX)
                PositionX = PositionX > 0 ? MaxPosX : -MaxPosX;
        }
    }

    #region Mothod
    /// <summary>
    /// Restores the base stats, resumes attacking, and ignores damage for
    /// StaticData.InvincibilityTime seconds.
    /// </summary>
    public void Resurrection()
    {
        GetInfo.BaseInfoSetting();
        Action(IsMove ? CharacterAction.ForwardMoveAttackAction : CharacterAction.AttackAction);
        Singleton<StringCommandManager>.Instance.Execute(GamePanel.UpdatePlayerHPCommand);
        IsNotDamage = true;
        // Invoke calls StartDamage by its name string, so renaming that method stops the immunity
        // from ever ending.
        Invoke("StartDamage", StaticData.InvincibilityTime);
    }

    private void StartDamage()
    {
        IsNotDamage = false;
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        // Keeps the event weapon copies on the main arm and sub arm every frame, after the
        // animation has moved them.
        SetEqualizeTrans(m_ArmObject, m_EventWeaponTran);
        SetEqualizeTrans(m_SubArm, m_EventSubWeaponTran);
    }
    #endregion

    #region Input Method
    public void SetMoveSpeed(float speed)
    {
        m_fMoveSpeed = speed;
    }

    public void LeftMove()
    {
        m_isLeft = true;
        DirectionMove(false);
    }

    public void RightMove()
    {
        m_isRight = true;
        DirectionMove(true);
    }

    /// <summary>
    /// In run mode a press only changes run direction and does not record the press time. Otherwise
    /// a press within RollTIme of the last one rolls, unless riding: presses at 10.00 and 10.15
    /// give a roll.
    /// </summary>
    private void DirectionMove(bool isRight)
    {
        if (m_isUnEquipRun)
        {
            StateCommand(isRight ? CharacterAction.RightRunAction : CharacterAction.LeftRunAction);
            return;
        }
        if (!m_RideInfo && (Time.time - m_fBeforeRollTime <= RollTIme))
            StateCommand(isRight ? CharacterAction.RightRollAction : CharacterAction.LeftRollAction);
        else
            StateCommand(isRight ? CharacterAction.RightMoveAttackAction : CharacterAction.LeftMoveAttackAction);


        // The time is also recorded on a roll press, so a third quick press rolls again.
        m_fBeforeRollTime = Time.time;
    }

    /// <summary>
    /// The flag is cleared first so PlayerReleaseButtonState sees only the side still held:
    /// releasing left while holding right switches to a right move.
    /// </summary>
    public void LeftRelease()
    {
        m_isLeft = false;
        Release();
    }

    public void RightRelease()
    {
        m_isRight = false;
        Release();
    }

    private void Release()
    {
        StateCommand(CharacterAction.ReleaseAction);
    }
    #endregion

    #region Ride Method
    /// <summary>
    /// Attacking stops, the motorcycle gets the muzzle effect name, movement speed comes from the
    /// motorcycle stats, and the "board" animation plays.
    /// </summary>
    public void SetRide(Motorcycles info)
    {
        IsAttack = false;
        m_RideInfo = info;
        m_RideInfo.m_strFireFXName = m_strFireFXName;
        SetMoveSpeed(m_RideInfo.GetInfo.MoveSpeed);

        animator.Play("board");
    }

    public void ReleaseRide()
    {
        SetMoveSpeed(GetInfo.MoveSpeed);
        m_RideInfo = null;

        // isForce is true. Example: alive with no boss gives ForwardMoveAttackAction, alive during
        // a boss gives AttackAction, and dead gives DieAction.
        Action(isAlive() ? SingletonObject<InGameManager>.Instance.Boss == null ? CharacterAction.ForwardMoveAttackAction : CharacterAction.AttackAction : CharacterAction.DieAction, true);
		// Release then applies whichever side is still held.
		Release ();

        // Rotation and position are reset, keeping only the current X.
        rotation = Quaternion.identity;
		Position = Vector3.right * PositionX;
    }
    #endregion
}
