/*
 * Base for movement patterns. Each is a component on the enemy, bound by Init and idle until
 * OnEnter enables it. Every frame Update sets m_fMove from MoveSpeed and delta time, then calls
 * the entry of m_ActionList at index m_iStack, then eventFunc. Helpers such as F, In and Out turn
 * m_fMove into position changes. LateUpdate keeps the enemy inside the X bounds and returns it to
 * the pool when it passes the player, goes past Z 200 or falls below Y -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyBasePattern : BaseMonoBehaviour
{
    /// <summary>
    /// Sideways moves are three times as fast as forward moves.
    /// </summary>
    const float     LRMultiply = 3f;

    protected EnemyBaseBehaviour    m_Parent;
    Transform       m_ParachuteObejct;

    public bool IsRight { get { return m_isRight; } }

    protected System.Action<float>  eventFunc;

    protected bool                  m_isRight;

    protected int                   m_iStack;
    protected float                 m_fMove;
    protected float m_fDelay;

    protected List<System.Action>   m_ActionList = new List<System.Action>();

    protected readonly float        MAXPOSX = StaticData.MAXPosX;

    bool isDie
    {
        get
        {
            return m_Parent.isAlive() == false;
        }
    }

    /// <summary>
    /// Writes are ignored once the parent is dead, so pattern steps stop moving a dying enemy.
    /// </summary>
    public override Vector3           Position
    {
        get
        {
            return base.Position;
        }
        set
        {
            if ( isDie )
                return;

            base.Position = value;
        }
    }

    public virtual void Init(EnemyBaseBehaviour _parent)
    {
        eventFunc = null;
        m_Parent = _parent;
    }

    protected virtual void SettingMotion()
    {
        // An enemy from the right moves left, and one from the left moves right.
        CharacterActionChange(m_isRight ? CharacterAction.LeftMoveAttackAction : CharacterAction.RightMoveAttackAction);
    }

    public void CharacterActionChange(CharacterAction actionType, bool isForce = false)
    {
        m_Parent.Action(actionType, isForce);
    }

    public void CreateParachute()
    {
        m_ParachuteObejct = Utility.CreateParachute( transform, true );
    }

    /// <summary>
    /// Pairs with CreateParachute, then drops the reference.
    /// </summary>
    public void LandingParachute()
    {
        m_ParachuteObejct.SendMessage( "Landing", null, SendMessageOptions.DontRequireReceiver );
        m_ParachuteObejct = null;
    }

    /// <summary>
    /// Clears the step list, index and event. Steps and events must be set after this call.
    /// </summary>
    public virtual void OnEnter()
    {
        enabled = true;
        m_ActionList.Clear();
        m_iStack = 0;
        eventFunc = null;
        m_isRight = m_Parent.isRight;
    }

    protected void Update()
    {
        if ( isDie )
            return;

        float deltaTime = Time.deltaTime;
        
        m_fMove = m_Parent.GetInfo.MoveSpeed * deltaTime;

        // m_fMove is already updated at this point. With no step left, eventFunc does not run
        // either.
        if (m_iStack >= m_ActionList.Count)
            return;

        m_ActionList[m_iStack]();

        if (eventFunc != null)
            eventFunc(deltaTime);
    }

    protected virtual void LateUpdate()
    {
        if (Mathf.Abs(PositionX) >= MAXPOSX)
        {
            // Clamps to the nearer bound; for example, with MAXPOSX 5 an X of -6.2 becomes -5.
            PositionX = PositionX > 0f ? MAXPOSX : -MAXPOSX;
        }
        if (PositionZ < SingletonObject<InGameManager>.Instance.Player.PositionZ || PositionZ > 200f || PositionY < -1f)
        {
            PushObject();
        }
    }

    protected void PushObject()
    {
        // Pools the parent object, which is the whole enemy and not just this component.
        SingletonObject<EnemyManager>.Instance.Push(transform.parent.gameObject);
    }

    protected void SetDirection(EnemyBasePattern.DirectionType type, bool isVehicle = true)
    {
        EulerAngles = Vector3.up * ((int)type * 90);
        // Vehicles also get -90 degrees around X.
        if(isVehicle)
            EulerAngles += Vector3.left * 90;
    }

    public void SendSpawnObject(string createName)
    {
        // Only receivers that define ReceiveSpawnObject react; DontRequireReceiver lets all others
        // ignore it.
        m_Parent.SendMessage("ReceiveSpawnObject", createName, SendMessageOptions.DontRequireReceiver);
    }

    public void SetIsDamaged(bool isDamaged)
    {
        // Inverts the flag: passing true makes the enemy damageable.
        m_Parent.IsNotDamage = !isDamaged;
    }

    public virtual void SetFireDelay(float _delay)
    {
        m_fDelay = _delay;
    }

    public virtual void SetEventEnd()
    {

    }

    public void StartFire()
    {
        m_Parent.StartFire();
    }

    public float GetHPPercent()
    {
        return m_Parent.GetInfo.GetHPPercent;
    }

    protected void F()
    {
        F(1);
    }

    protected void F(float fmultiply)
    {
        PositionZ -= (m_fMove) * fmultiply;
    }

    protected void In(float fmultiply = 1)
    {
        // Flips the direction when m_isRight and scales by TransferCoefficient. This rewrites
        // m_fMove for the rest of the frame: with m_fMove 1 and coefficient 1, X rises by 3, and a
        // second In call flips it back.
        if (m_isRight)
            m_fMove *= -m_Parent.TransferCoefficient;
        PositionX -= (m_fMove * LRMultiply) * fmultiply;
    }

    protected void Out(float fmultiply = 1)
    {
        if (m_isRight)
            m_fMove *= -m_Parent.TransferCoefficient;
        PositionX += (m_fMove * LRMultiply) * fmultiply;
    }
    
    protected void B()
    {
        PositionZ += (m_fMove);
    }

    protected void Down()
    {
        PositionY -= m_fMove;
    }

    public enum DirectionType
    {
        /// <summary>
        /// Used times 90 as a Y angle.
        /// </summary>
        DirectionType_Forward,      //정면 0
        DirectionType_Right,
        DirectionType_Back,         //후면 2
        DirectionType_Left
    }
}
