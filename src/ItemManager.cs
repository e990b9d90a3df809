/*
 * Pools field items, obstacles, vehicles and active items, and spawns them along the stage from an
 * ordered list. Each frame, Update pops the entries whose Meter lies within m_AddCreatePos ahead
 * of -PositionZ. Enemy drops go through EnemyDieSpawnItem: each drop is either placed with the
 * item's own SetInfo or thrown with a random precomputed force. StartBounsStage replaces the list
 * with a grid of point items, keeps only collectables and resets Position. Update then calls
 * NextStage once the bonus stage has no active items left.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class ItemManager : PoolManager<ItemManager>
{
    List<StageItemSpawnInfo> m_ItemSpawnList;
    bool m_isBounsEvent;

    string m_strAddString;
    public bool IsBounsEvent
    {
        get
        {
            return m_isBounsEvent;
        }
    }

    List<Vector3> m_vecForceList;

    public float addForce = 40.0f;

    const float MinRange = 1.0f;
    const float MaxRange = 3.0f;
    float m_AddCreatePos = 80.0f;
    protected override void Awake()
    {
        base.Awake();

        CreatePoolItems(ResourcesPath.FieldItemPath, 3);
        CreatePoolItems(ResourcesPath.ObstaclePath, 3);

        // The first letter of the selected character's name is the prefix that SpawnDropItem falls
        // back to.
        m_strAddString = PlayerInfoManager.Instance.selectedChar.ToString()[0].ToString();

        CreatePoolItems(ResourcesPath.OptionalFieldGetItemPath, 10, transform, m_strAddString);

        CreatePoolItem(ResourcesPath.FieldItemPath + "/item_point", 150);
        CreatePoolItems(ResourcesPath.VehiclePath, 5);
        CreateBomb();

        m_vecForceList = new List<Vector3>();

        // Twenty throw forces are precomputed. x and z lie in (-3, 3), pushed to a magnitude of at
        // least 1, and y lies in 5..10.
        for (int i = 0; i < 20; ++i)
        {
            Vector3 force = new Vector3(UnityEngine.Random.Range(-MaxRange, MaxRange), UnityEngine.Random.Range(5.0f, 10.0f), UnityEngine.Random.Range(-MaxRange, MaxRange));
            
            force.x = MinValueCheck(force.x);
            force.z = MinValueCheck(force.z);

            m_vecForceList.Add(force);
        }

        // During the tutorial, m_ItemSpawnList stays null, so SpawnCheck never spawns.
        if (!PlayerInfoManager.Instance.isTutorialComplete)
            return ;

        m_ItemSpawnList = new List<StageItemSpawnInfo>(Singleton<DataManager>.Instance.GetStageItemSpawnInfo((SingletonObject<InGameManager>.Instance.Stage - 1) % StaticData.MaxStage + 1));
    }

    /// <summary>
    /// Values within MinRange are replaced by MinRange with the opposite sign. For example, 0.4
    /// becomes -1, -0.4 becomes 1, 0 becomes 1, and 2.5 is unchanged.
    /// </summary>
    float MinValueCheck(float value)
    {
        return Mathf.Abs(value) > MinRange ? value : value > 0 ? -MinRange : MinRange;
    }

    public void CreateBomb()
    {
        CreatePoolItems(ResourcesPath.ActiveItemPath, 2);
    }

    /// <summary>
    /// Whether or not the item has an ActiveItemBase, the player still plays its fire action.
    /// </summary>
    public void ActiveItemByBomb(string name)
    {
        GameObject item = PopObject(name);

        if (item == null)
            return;

        ActiveItemBase aim = item.GetComponent<ActiveItemBase>();
        if (aim)
        {
            aim.Launch();
        }

        SingletonObject<InGameManager>.Instance.Player.StateCommand(CharacterAction.FireAction);
    }

    void SpawnItem(StageItemSpawnInfo info)
    {
        GameObject item = PopObject(info.ItemName);

        if (item == null)
            return;

        item.SendMessage("SetInfo", info, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Items without FieldItemBase are just moved to pos. Field items take pos through SetInfo and
    /// are re-enabled.
    /// </summary>
    public GameObject SpawnItem(string name, Vector3 pos)
    {
        GameObject item = SpawnDropItem(name);

        if (item == null)
            return null;

        FieldItemBase fi = item.GetComponent<FieldItemBase>();

        if (fi == null)
        {
            item.transform.position = pos;

            return item;
        }
        
        fi.SetInfo(pos);
        fi.enabled = true;

        return item;
    }

    /// <summary>
    /// A y below 1 is raised by one, and anything else is set to 1: y 0.3 becomes 1.3, and y 4
    /// becomes 1. The default path throws each item with gravity, using a random stored force times
    /// addForce.
    /// </summary>
    public void EnemyDieSpawnItem(string name, Vector3 pos, int count = 1, bool isNotTween = true)
    {
        if (name == null || count == 0)
            return;

        bool isDown = pos.y < 1;
        if (isDown)
            pos += Vector3.up;
        else
            pos.y = 1;

        for (int i = 0; i < count; ++i)
        {
            if (!isNotTween)
            {
                SpawnItem(name, pos);
            }
            else
            {
                GameObject item = SpawnDropItem(name);

                if (item == null)
                    continue;

                item.transform.position = pos;
                item.SendMessage("ActiveTween", false, SendMessageOptions.DontRequireReceiver);

                var rigid = item.GetComponent<Rigidbody>();
                rigid.isKinematic = false;
                rigid.useGravity = true;

                rigid.AddForce(m_vecForceList[UnityEngine.Random.Range(0, m_vecForceList.Count)] * addForce);
            }
        }
    }
  

    /// <summary>
    /// Tries the plain name first, then the character-prefixed "&lt;letter&gt;_&lt;name&gt;"
    /// variant.
    /// </summary>
    GameObject SpawnDropItem(string name)
    {
        GameObject item = PopObject(name);

        if (item == null)
        {
            return PopObject(string.Format("{0}_{1}", m_strAddString, name));
        }

        return item;
    }

    /// <summary>
    /// The index advances only for kept point, lupy and hp items. This relies on Push taking the
    /// pushed item off m_AcctiveObjects.
    /// </summary>
    public void StartBounsStage()
    {
        m_isBounsEvent = true;

        m_ItemSpawnList.Clear();

        for (int i = 0 ; i < m_AcctiveObjects.Count; )
        {
            if (m_AcctiveObjects[i].name.Contains("point") || m_AcctiveObjects[i].name.Contains("lupy") ||
                m_AcctiveObjects[i].name.Contains("hp"))
            {
                ++i;
                continue;
            }

            Push(m_AcctiveObjects[i], true);
        }

        CameraShake.Instance.StopShake();

        // Builds the grid: z runs from 70 to 70 + MapMoveSpeed*10 in random steps of 1-6, and x
        // runs from -5 to 5 in random steps of 1-4, since integer Range excludes its upper bound.
        for (int endZ = (int)StaticData.MapMoveSpeed * 10, z = 0; z < endZ; z += UnityEngine.Random.Range(1, 7))
        {
            Vector3 zVec = Vector3.forward * (z + 70f);
            for (int x = -5; x <= 5; x += UnityEngine.Random.Range(1, 5))
            {
                StageItemSpawnInfo info = new StageItemSpawnInfo();
                info.SetPos(Vector3.right * x + zVec);
                info.SetName("item_point");
                m_ItemSpawnList.Add(info);
            }
        }

        // The old PositionZ is saved before Position is zeroed. Each kept item is then told to
        // tween forward by that amount.
        float dis = this.PositionZ;
        this.Position = Vector3.zero;
        for (int i = 0; i < m_AcctiveObjects.Count; ++i)
        {
            m_AcctiveObjects[i].SendMessage("SetTweenPos", m_AcctiveObjects[i].transform.position + Vector3.forward * dis, SendMessageOptions.DontRequireReceiver);
        }
        SpawnCheck();
    }
    void SpawnCheck()
    {
        if (m_ItemSpawnList == null || m_ItemSpawnList.Count == 0)
            return;

        if (m_ItemSpawnList[0].Meter < -PositionZ + m_AddCreatePos)
        {
            SpawnItem(m_ItemSpawnList[0]);
            m_ItemSpawnList.RemoveAt(0);

            SpawnCheck();
        }
    }
    void Update()
    {
        SpawnCheck();

        // && binds tighter than ||, so this is (bonus with no active items) or the X key released.
        if (m_isBounsEvent && m_AcctiveObjects.Count == 0 || Input.GetKeyUp(KeyCode.X))
        {
            SingletonObject<InGameManager>.Instance.NextStage();
        }
    }

    public void AllItemEvent(Action<GameObject> action)
    {
        // Walks a copy, because a box that the action breaks leaves the active list.
        foreach (GameObject go in ActiveObjects.ToArray())
            action(go);
    }
}
