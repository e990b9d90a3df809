/*
 * Vehicle enemy. On top of the base behaviour it adds an explosion state, shows fire effects as HP
 * falls, and explodes on death: a ground vehicle damages nearby items and enemies, while an air
 * vehicle falls before it is pooled. It has no look-at turning or direction changes, and it can
 * spawn foot enemies when a pattern asks for them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyVehiclesBehaviour : EnemyBaseBehaviour
{
    public string m_strSpawnEnemyName;
    int m_iFireStack;
    public float m_ShakeTime = 0.2f;

    Transform m_FireTran;

    public List<int> m_iIndexArray;

    protected override void Awake()
    {
        base.Awake();
        m_strReactName = "FX_react_vehicle";
        // Expects a child named "eff_Fire" under the first child; AppearSetting and ActiveFire use
        // its children.
        m_FireTran = transform.GetChild(0).FindChild("eff_Fire");
    }

    /// <summary>
    /// Left empty, so m_TargetViewtrans stays null unless assigned, and LateUpdate never turns the
    /// vehicle toward the player.
    /// </summary>
    protected override void SetViewTran()
    {
    }

    protected override void RegistEvent()
    {
        // Added before the base call, so ExplosionState and ExplosionAction both sit at index 0
        // and stay paired.
        m_StateFSM.AddState(CharacterState.ExplosionState, gameObject.AddComponent<EnemyExplosionState>());
        m_StateList.Add(CharacterState.ExplosionState);
        m_ActionList.Add(CharacterAction.ExplosionAction);

        base.RegistEvent();
    }

    public override void SetDataLevel()
    {
        base.SetDataLevel();

        // Looks up stats by this object's name, at level Stage - 1.
        GetInfo.SetData<EnemyCharacterStats>(Singleton<DataManager>.Instance.GetEnemyCharacterStats(name), SingletonObject<InGameManager>.Instance.Stage - 1);
    }

    public override void AppearSetting(bool isOnAttack = true)
    {
        base.AppearSetting(isOnAttack);

        if (m_iIndexArray == null)
            m_iIndexArray = new List<int>();

        m_iFireStack = 0;
        m_iIndexArray.Clear();

        // Fire slots 0 to 2 can each light once per life, so m_FireTran needs at least three
        // children.
        m_iIndexArray.AddRange(new int[] { 0, 1, 2 });

        for (int i = 0; i < m_FireTran.childCount; i++)
        {
            m_FireTran.GetChild(i).gameObject.SetActive(false);
        }
    }

    public override bool Damage(float damage)
    {
        // Below Y 1 the car multiplier is used, otherwise the aircraft one; a rate of 0 leaves the
        // damage unscaled.
        float rate = (PositionY < 1) ? SingletonObject<InGameManager>.Instance.AddCarDamage : SingletonObject<InGameManager>.Instance.AddAircraftDamage;
        
        if(rate != 0)
            damage *= rate;

        bool damageRet = base.Damage(damage);
        // Each lit fire raises the bar. For example, with interval 20 and threshold 70, the first
        // fire lights below 70 percent HP and the next below 50. At most one fire lights per hit.
        if (StaticData.VehiclesFireInterval * m_iFireStack  + GetInfo.GetHPPercent < StaticData.VehiclesStartFireEvent)
        {
            ActiveFire();
            m_iFireStack++;
        }

        return damageRet;
    }

    void ActiveFire()
    {
        if (m_iIndexArray.Count == 0)
            return;

        int rand = Random.Range(0, m_iIndexArray.Count);
        int index = m_iIndexArray[rand];
        // Slots whose name lacks "point" are redrawn while two or more remain, so such a slot
        // lights only when it is the last one left.
        if (m_FireTran.GetChild(index).name.Contains("point") == false && m_iIndexArray.Count >= 2)
        {
            ActiveFire();
            return;
        }

        m_iIndexArray.RemoveAt(rand);
        m_FireTran.GetChild(index).gameObject.SetActive(true);
    }

    protected override void DIe()
    {
        StateCommand(CharacterAction.ExplosionAction);

        //폭발 이펙트
        SingletonObject<EffectManager>.Instance.ShowEffect("ExplosiveGroundBig", Position);

        // Ground or air is decided by height, with the same Y 1 cut used for damage scaling.
        bool isGround = PositionY < 1f;

        if (isGround)
        {
            rigidbody.AddForceAtPosition(Vector3.up * 500 + Vector3.forward, Position + Vector3.back);

            SingletonObject<ItemManager>.Instance.AllItemEvent(ExplosionDamageByItem);
            SingletonObject<EnemyManager>.Instance.AllEnemyEvent(ExplosionDamageByEnemy, StaticData.VehicleExplosionDamage);
        }
        else
        {
            rigidbody.useGravity = true;
            // Pushes an airborne vehicle toward X 0 as it falls.
            rigidbody.AddForce((PositionX > 0 ? Vector3.left : Vector3.right) * 200);
        }
        
        ShowDropItem();
        StartCoroutine(HideCheck( !isGround ));
    }

    void ExplosionDamageByEnemy(GameObject go, float damage)
    {
        EnemyBaseBehaviour compo = go.GetComponentInChildren<EnemyBaseBehaviour>();
        if (compo)
        {
            if (Vector3.Distance(compo.Position, Position) < StaticData.VehicleExplosionRange)
            {
                compo.Damage(damage);
            }
        }
    }

    void ExplosionDamageByItem(GameObject go)
    {
        BaseObject compo = go.GetComponentInChildren<BaseObject>();
        if (compo)
        {
            if (Vector3.Distance(compo.Position, Position) < StaticData.VehicleExplosionRange)
            {
                compo.Damage(StaticData.VehicleExplosionDamage);
            }
        }
    }

    IEnumerator HideCheck(bool isAddExplosion)
    {
        yield return null;
        // Waits a frame, then keeps waiting while the vehicle still rises faster than 0.1 or is
        // above Y 5.
        while(rigidbody.velocity.y > 0.1f || PositionY > 5)
        {
            yield return null;
        }
        
        // Air vehicles show a second explosion when they come down.
        if (isAddExplosion)
        {
            SingletonObject<EffectManager>.Instance.ShowEffect("ExplosiveGroundBig", Position);
        }
        SingletonObject<EnemyManager>.Instance.Push(transform.parent.gameObject);
    }

    void ReceiveSpawnObject(string createName)
    {
        // Reached through EnemyBasePattern.SendSpawnObject; the spawned enemy starts at this
        // position with pattern F.
        SingletonObject<EnemyManager>.Instance.SpawnEnemy(createName, Position, EnemyPatternType.F, true);
    }

    /// <summary>
    /// Left empty, so the vehicle's rotation is never changed here.
    /// </summary>
    protected override void SetDirection(EnemyBasePattern.DirectionType type)
    {
    }
}
