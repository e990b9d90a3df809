/*
 * Spawns and drives the enemies of one stage from pooled objects. Start fills the pools, loads the
 * stage's ordered spawn list and stage length, and starts a timed coroutine of paired air drops.
 * Each frame, Update pops the list entries whose meter lies within m_AddCreatePos ahead of the
 * travelled distance. Once the remaining distance falls to WaringDistance, it sets isStopRequest
 * and hands over to the boss sequence. BossAppear, StartBossSound and SummonAirUnits are chained
 * through panel and sound callbacks. m_isBossAppear gates both PoolStart and the repeating
 * air-unit summons, and BossDie clears it and damages every active enemy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : PoolManager<EnemyManager>
{
    List<StageEnemySpawnInfo> m_SpawnList;

    bool isStopRequest;
    bool m_isMapStop;

    bool m_isBossAppear;

    public float m_AddCreatePos = 100.0f;
    float m_fStageEnd;
    const float WaringDistance = 30.0f;

    protected override void Start()
    {
        base.Start();

        // Wraps the run's stage number into 1..MaxStage. For instance, if MaxStage were 5, Stage 7
        // gives (6 % 5) + 1 = 2.
        var stage = (SingletonObject<InGameManager>.Instance.Stage - 1) % StaticData.MaxStage + 1;

        CreatePoolItems(ResourcesPath.EnemySubordinatePath, 10);
        CreatePoolItem(string.Format("{0}/{1}", ResourcesPath.EnemySubordinatePath, "enemy_A"), 10);
        CreatePoolItems(ResourcesPath.EnemyVehiclePath, 6);
        CreatePoolItems(string.Format(ResourcesPath.EnemyBossPath, stage), 1);

        // Without a finished tutorial, no spawn list is loaded and the air-drop coroutine never
        // starts. m_fStageEnd also stays 0, so the stopped branch of Update fires as soon as
        // -PositionZ is at least 0.
        if (!PlayerInfoManager.Instance.isTutorialComplete)
        {
            isStopRequest = true;
            return;
        }

        DataManager data = Singleton<DataManager>.Instance;
        // Past MaxStage, spawn data cycles through sets 4, 5 and 6 by wrapped stage: wrapped stage
        // 1 gives 4, 3 gives 6, and 4 gives 4 again.
        int spawnStage = SingletonObject<InGameManager>.Instance.Stage > StaticData.MaxStage ? 4 + (stage - 1) % 3 : stage;
        m_SpawnList = new List<StageEnemySpawnInfo>(data.GetStageEnemySpawnInfo(spawnStage));

        // StageLength is indexed from zero, so this relies on the wrapped stage staying in
        // 1..MaxStage.
        m_fStageEnd = Singleton<DataManager>.Instance.StageLength[stage - 1];

        StartCoroutine(ParachuteEnemySummon());
    }

    /// <summary>
    /// While a boss is on screen, the base PoolStart is skipped entirely.
    /// </summary>
    protected override void PoolStart()
    {
        if(!m_isBossAppear)
            base.PoolStart();
    }

    void SpawnEnemy(StageEnemySpawnInfo info)
    {
        SpawnEnemy(info.CharacterName, info.Meter, info.Pattern, info.isRight, info.SpawnPosX);
    }

    /// <summary>
    /// Places the enemy by local offset, with meter becoming a local z of -meter, rather than by
    /// world position.
    /// </summary>
    public void SpawnEnemy(string enemyName, float meter, EnemyPatternType type, bool isRight, float posX)
    {
        GameObject enemy = PopObject(enemyName);

        if (enemy == null)
            return;

        EnemyBaseBehaviour eb = enemy.GetComponentInChildren<EnemyBaseBehaviour>();
        if (eb)
        {
            eb.transform.localPosition = Vector3.back * meter;
            eb.AppearSetting(type, isRight, posX);
        }
    }

    /// <summary>
    /// World-position overload. It returns the popped object so callers can watch it, or null when
    /// the pool yields nothing. pos.x doubles as the posX passed to AppearSetting.
    /// </summary>
    public GameObject SpawnEnemy(string enemyName, Vector3 pos, EnemyPatternType type, bool isRight = true)
    {
        GameObject enemy = PopObject(enemyName);

        if (enemy == null)
            return null;

        EnemyBaseBehaviour eb = enemy.GetComponentInChildren<EnemyBaseBehaviour>();
        if (eb)
        {
            eb.transform.position = pos;
            eb.AppearSetting(type, isRight, pos.x);
        }

        return enemy;
    }

    /// <summary>
    /// Only the head entry is checked, so the list must be sorted by ascending Meter. The recursion
    /// spawns every due entry in the same frame. For example, at Position.z = -50 with
    /// m_AddCreatePos 100, each entry with Meter below 150 spawns now. Nothing spawns while
    /// m_ParentSpeed is 0.
    /// </summary>
    void SpawnCheck()
    {
        if (m_SpawnList == null || m_SpawnList.Count == 0 || m_ParentSpeed == 0.0f)
        {
            return;
        }

        if (m_SpawnList[0].Meter < -Position.z + m_AddCreatePos)
        {
            SpawnEnemy(m_SpawnList[0]);
            m_SpawnList.RemoveAt(0);

            SpawnCheck();
        }
    }

    /// <summary>
    /// Dropping the spawn list makes SpawnCheck return early from then on.
    /// </summary>
    public override void Clear()
    {
        if (m_SpawnList != null)
        {
            m_SpawnList.Clear();
            m_SpawnList = null;
        }

        base.Clear();
    }

    /// <summary>
    /// Before the stop, this spawns entries and calls MapEndArrivals once the remaining distance is
    /// at most WaringDistance. For example, a stage length of 1000 triggers it at 970 travelled.
    /// Because MapEndArrivals sets isStopRequest, it runs only once. After the stop, the player's
    /// action is removed once the full length is reached, and m_isMapStop keeps that to a single
    /// call.
    /// </summary>
    void Update()
    {
        if (!isStopRequest)
        {
            SpawnCheck();

            if (-PositionZ + WaringDistance >= m_fStageEnd)
                MapEndArrivals();

            return;
        }

        if (!m_isMapStop && -PositionZ >= m_fStageEnd)
        {
            m_isMapStop = true;
            SingletonObject<InGameManager>.Instance.Player.removeAction();
        }
    }

    #region credit
    /// <summary>
    /// Each round spawns 0 to 3 mirrored pairs, since the integer Random.Range excludes 4. With
    /// MAXPosX 6 and a count of 3, the spacing is 2, giving x values -6, -4, -2 on the left and 6,
    /// 4, 2 on the right. Enemy names come from the letters of the first boss's SummonChar.
    /// isStopRequest is checked only before each wait, so one round can still spawn after the stop.
    /// </summary>
    IEnumerator ParachuteEnemySummon()
    {
        int stage = SingletonObject<InGameManager>.Instance.Stage - 1;
        // The interval shortens by SubSummonAirUnitTIme for each stage past the first.
        float fSummonTime = StaticData.SummonAirUnitTIme - (StaticData.SubSummonAirUnitTIme * stage);

        BossCharacterStats stat = Singleton<DataManager>.Instance.GetBossCharacterStats(stage % StaticData.MaxStage + 1, BossType.First);

        if (stat == null)
            yield break;

        char[] enemyName = stat.SummonChar.ToCharArray();
        EnemyPatternType[] types = new EnemyPatternType[] { EnemyPatternType.D_F, EnemyPatternType.DR_F };
        Vector3[] createPos = new Vector3[] { Vector3.forward * 35f, Vector3.forward * m_AddCreatePos };
        while (!isStopRequest)
        {
            yield return new WaitForSeconds(fSummonTime);

            int createCount = UnityEngine.Random.Range(0, 4);

            if (createCount == 0)
                continue;

            float intervalX = StaticData.MAXPosX / createCount;

            var posIdx = UnityEngine.Random.Range(0, createPos.Length);

            for (int i = 0; i < createCount; i++)
            {
                SpawnEnemy(string.Format("enemy_{0}", enemyName[UnityEngine.Random.Range(0, enemyName.Length)]), createPos[posIdx] + (Vector3.right * (-StaticData.MAXPosX + intervalX * i)),
                    types[UnityEngine.Random.Range(0, types.Length)], false);

                SpawnEnemy(string.Format("enemy_{0}", enemyName[UnityEngine.Random.Range(0, enemyName.Length)]), createPos[posIdx] + (Vector3.right * (StaticData.MAXPosX - intervalX * i)),
                    types[UnityEngine.Random.Range(0, types.Length)], true);
            }
        }
    }

    /// <summary>
    /// The warning panel calls BossAppear when it finishes, while StageManager is told to show the
    /// boss right away.
    /// </summary>
    void MapEndArrivals()
    {
        isStopRequest = true;

        SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_WarningPanel, BossAppear);
        SingletonObject<StageManager>.Instance.AppearBoss();
    }

    /// <summary>
    /// The sound chain continues with StartBossSound once the mission-start effect ends. That
    /// callback starts the boss music and the air-unit summons.
    /// </summary>
    void BossAppear()
    {
        m_isBossAppear = true;

        SingletonObject<InGameManager>.Instance.Player.Action(CharacterAction.ForwardMoveAttackAction, false);
        SingletonObject<InGameManager>.Instance.GameStart();

        GameObject boss = PopObject("First");
        BossVehiclesBehaviour bv = boss.GetComponentInChildren<BossVehiclesBehaviour>();

        if (bv)
        {
            bv.BossAppear();
        }

        SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_BossNotiPanel);

        SingletonObject<SoundManager>.Instance.StopBGM();
        SingletonObject<SoundManager>.Instance.PlayFX("snd_mission_start", StartBossSound);
    }

    void StartBossSound()
    {
        SingletonObject<SoundManager>.Instance.PlayBGM("bgm_boss");
        SummonAirUnits();
    }

    /// <summary>
    /// Stages from SummonAirUnitsStartStage upward always summon; earlier stages summon only when
    /// isLast is true.
    /// </summary>
    public void SummonAirUnits(bool isLast = false)
    {
        if (SingletonObject<InGameManager>.Instance.Stage >= StaticData.SummonAirUnitsStartStage || (SingletonObject<InGameManager>.Instance.Stage < StaticData.SummonAirUnitsStartStage && isLast))
            StartCoroutine(SummonAirUnitsIEnumerator());
    }

    /// <summary>
    /// Helicopter is used when (Stage - 1) % 6 is 0 to 2, which is Stage 1-3 and 7-9; Apache is
    /// used otherwise. After one unit spawns, the loop polls each frame until that unit is
    /// inactive, waits the interval again, and respawns only while the boss is still up.
    /// </summary>
    IEnumerator SummonAirUnitsIEnumerator()
    {
        int stage = SingletonObject<InGameManager>.Instance.Stage - 1;
        float fSummonTime = StaticData.SummonAirUnitTIme - (StaticData.SubSummonAirUnitTIme * stage);

        yield return new WaitForSeconds(fSummonTime);

        bool isHelicopter = stage % 6 < 3;

        string summonAirUnitName = isHelicopter ? "Helicopter" : "Apache";

        if (!m_isBossAppear)
            yield break ;

        GameObject unit = SpawnEnemy(summonAirUnitName, Vector3.forward * WaringDistance, EnemyPatternType.Vehicle_D_LR);

        while (true)
        {
            yield return null;

            if (unit.activeInHierarchy)
                continue;

            yield return new WaitForSeconds(fSummonTime);

            if (!m_isBossAppear)
                break  ;

            unit = SpawnEnemy(summonAirUnitName, Vector3.forward * WaringDistance, EnemyPatternType.Vehicle_D_LR);
        }
    }

    /// <summary>
    /// Clearing m_isBossAppear ends the summon loops and lets PoolStart run again. The default
    /// damage of -1 kills each active enemy at its MaxHP.
    /// </summary>
    public void BossDie()
    {
        m_isBossAppear = false;

        var player = SingletonObject<InGameManager>.Instance.Player;

        Singleton<StringCommandManager>.Instance.Execute(GamePanel.ReleaseSubEventCommand);

        player.Action(CharacterAction.WaitAction, true);

        SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_BonusPanel);

        AllEnemyDamageEvent();
    }

    public void AllEnemyDamageEvent(float damage = -1)
    {
        AllEnemyEvent(AllPush, damage);
    }

    /// <summary>
    /// The loop tolerates the action removing the current object. If the count changes, i stays
    /// put, because the next object has shifted into slot i. For example, with 3 active objects,
    /// removing the one at i=0 leaves a count of 2 and i still 0.
    /// </summary>
    public void AllEnemyEvent(Action<GameObject, float> action, float damage = -1)
    {
        int cnt = ActiveObjects.Count;
        int i = 0;
        while (i < ActiveObjects.Count)
        {
            action(ActiveObjects[i], damage);
            i = cnt != ActiveObjects.Count ? i : i + 1;
            cnt = ActiveObjects.Count;
        }
    }

    /// <summary>
    /// A damage of -1 is a sentinel that means the enemy's full MaxHP.
    /// </summary>
    void AllPush(GameObject go, float damage)
    {
        EnemyBaseBehaviour eb = go.GetComponentInChildren<EnemyBaseBehaviour>();
        if (eb)
        {
            eb.Damage(damage == -1 ? eb.GetInfo.MaxHP : damage);
        }
    }
    #endregion
}
