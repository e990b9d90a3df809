/*
 * Holds the run-wide state that carries across stages: stage number, kill counts, passive bonuses,
 * carried HP and shield, and travelled distance. It also sequences scene setup and teardown.
 * LoadGameObject is the scene-load callback: it advances Stage, creates the pooled managers,
 * starts the game and spawns the player with a weapon. NextStage saves distance and HP, clears
 * everything but this object, and reloads the Game scene with LoadGameObject, so this one instance
 * accumulates across stages. Start builds a disabled camera that renders into m_GameShot, and
 * Saveshot fills it half a second after each GameStart.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class InGameManager : SingletonObject<InGameManager>
{
    #region Data

    public float KillCount { get; set; }
    public float PlayerHP { get; set; }

    public PlayerBehaviour Player;
    public BossBehaviour Boss;
    public System.Action StartAction;
    public System.Action MapEndAction;

    public int Stage;
    public int Coin;
    public int Lupy;
    public float Exp;

    public Dictionary<int, int> KillCountDic;
    public List<int> UseItemCount;

    public PlayerCharacterType m_CharType;

    // Item
    public float m_fAddDistance;
    public float AddCarDamage;
    public float AddAircraftDamage;
    public float AddSuperTIme;
    public float AddBikeTIme;
    public float PlayerShieldHP;

    Camera m_camara;

    public RenderTexture m_GameShot { get; protected set; }

    public Dictionary<CharacterAction, bool> TutorialSuccessAction;

    #endregion

    #region static

    public static void LoadGameObject()
    {
        PlayerInfoManager pim = PlayerInfoManager.Instance;
        InGameManager igm = SingletonObject<InGameManager>.Instance;


        // Stage is still 0 only before the first increment, so passive items are applied at the
        // start of a run.
        if (igm.Stage == 0)
        {
            igm.SetPassIveItem(pim.equipPassiveItemList);
        }

        igm.m_CharType = PlayerInfoManager.Instance.selectedChar;
        // During the tutorial, Stage is never advanced and stays 0.
        if (pim.isTutorialComplete)
            igm.Stage++;
        igm.Init();

        // The managers must exist before the player and weapons are spawned below.
        SingletonObject<EnemyManager>.Instance.Create();
        SingletonObject<StageManager>.Instance.Create();
        SingletonObject<ItemManager>.Instance.Create();
        SingletonObject<ObjectManager>.Instance.Create();
        SingletonObject<EffectManager>.Instance.Create();

        SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_StageStartPanel);

        igm.GameStart();

        GameObject player = Utility.LoadInstantiateObject(string.Format(ResourcesPath.PlayerPath, igm.m_CharType)) as GameObject;
        PlayerBehaviour pb = player.GetComponentInChildren<PlayerBehaviour>();

        if (pb == null)
        {
            Debug.LogError("Player is NULL");
            return;
        }

        CreateWeapon(igm, pb);

        // Sophia gets CreateWeapon called twice, so two weapons are equipped.
        if (igm.m_CharType == PlayerCharacterType.Sophia)
        {
            CreateWeapon(igm, pb);
        }

        // NextStage calls GetNextHP before the reload. A positive PlayerHP makes the new player
        // restore that value through SetNextHP.
        if (igm.PlayerHP > 0.0f)
        {
            pb.GetInfo.SetNextHP();
        }        

        SystemManager.GarbageClear(true);
    }

    /// <summary>
    /// A later item with the same effect type overwrites an earlier one rather than adding to it.
    /// Ids without item info, and effect types not listed here, are ignored. A null list does
    /// nothing.
    /// </summary>
    public void SetPassIveItem(List<int> list)
    {
        if (list == null)
            return;
        DataManager data = Singleton<DataManager>.Instance;
        for (int i = 0; i < list.Count; ++i)
        {
            var itemInfo = data.GetItemInfo(list[i]);

            if (!itemInfo.HasValue)
                continue;

            ItemInfo info = itemInfo.Value;
            switch (info.effectType)
            {
                case ItemEffectType.AddVehicleDamage:
                    AddCarDamage = info.ItemValue;
                    break;
                case ItemEffectType.AddAirplaneDamage:
                    AddAircraftDamage = info.ItemValue;
                    break;
                case ItemEffectType.AddSuperGunTime:
                    AddSuperTIme = info.ItemValue;
                    break;
                case ItemEffectType.AddBikeTime:
                    AddBikeTIme = info.ItemValue;
                    break;
            }
        }
    }

    /// <summary>
    /// The prefab path is built from the character type and the weapon name with hyphens removed,
    /// so a name such as "M-16" becomes "M16".
    /// </summary>
    static void CreateWeapon(InGameManager manager, PlayerBehaviour player)
    {
        PlayerWeaponStats info = Singleton<DataManager>.Instance.GetPlayerWeponInfo(PlayerInfoManager.Instance.selectedWeapon);
        GameObject weapon = Utility.LoadInstantiateObject(string.Format(ResourcesPath.WeaponPath, manager.m_CharType, info.Name.Replace("-", string.Empty))) as GameObject;

        player.EquipWeapon(weapon.transform);
    }

    #endregion
    #region function

    /// <summary>
    /// Adds the negated positions of EnemyManager and ItemManager. ItemManager's Position is reset
    /// to zero when the bonus stage starts, so its part covers only the bonus run. HP and shield
    /// are read here because Clean destroys the player.
    /// </summary>
    public void NextStage()
    {
        m_fAddDistance += -SingletonObject<EnemyManager>.Instance.PositionZ - SingletonObject<ItemManager>.Instance.PositionZ;

        Player.GetInfo.GetNextHP();
        PlayerShieldHP = Player.GetShieldHP;

        Clean(false);

        SingletonObject<SystemManager>.Instance.LoadScene("Game", LoadGameObject);
    }

    /// <summary>
    /// The player is destroyed before the managers are cleared. Passing false keeps this singleton
    /// alive with its run state for the next stage.
    /// </summary>
    public static void Clean(bool isThis = true)
    {
        DestroyImmediate(SingletonObject<InGameManager>.Instance.Player.gameObject);
        SingletonObject<UIManager>.Instance.Clear();
        SingletonObject<EnemyManager>.Instance.Clear();
        SingletonObject<StageManager>.Instance.Clear();
        SingletonObject<ItemManager>.Instance.Clear();
        SingletonObject<EffectManager>.Instance.Clear();
        SingletonObject<ObjectManager>.Instance.Clear();

        if(isThis)
            DestroyImmediate(SingletonObject<InGameManager>.Instance.gameObject);

        SystemManager.GarbageClear(true);
    }

    /// <summary>
    /// The dictionary and the list are created only once, so per-index kill counts and item uses
    /// survive across stages; only KillCount resets. A new List with a given size has exactly that
    /// Capacity, so the loop fills one zero for each equipped active item.
    /// </summary>
    public void Init()
    {
        if (KillCountDic == null)
        {
            KillCountDic = new Dictionary<int, int>();
        }

        if (UseItemCount == null)
        {
            UseItemCount = new List<int>(PlayerInfoManager.Instance.equipActiveItemList.Count);
            for (int i = 0; i < UseItemCount.Capacity; ++i)
            {
                UseItemCount.Add(0);
            }
        }

        KillCount = 0;
    }

    /// <summary>
    /// Copies the main camera's pose and field of view. The camera renders into a screen-sized
    /// texture with a 16-bit depth buffer, and it is left disabled so it draws only when waitShot
    /// calls Render.
    /// </summary>
    void Start()
    {
        m_camara = gameObject.AddComponent<Camera>();
        m_camara.transform.position = Camera.main.transform.position;
        m_camara.transform.rotation = Camera.main.transform.rotation;
        m_camara.fieldOfView = Camera.main.fieldOfView;
        m_camara.clearFlags = CameraClearFlags.Color;
        m_camara.backgroundColor = new Color(0.435f, 0.72f, 0.859f);

        m_GameShot = new RenderTexture(Screen.width, Screen.height, 16);
        m_camara.targetTexture = m_GameShot;
        m_camara.enabled = false;
    }

    public void GameStart()
    {
        if (StartAction != null)
            StartAction();

        SingletonObject<InGameManager>.Instance.Saveshot();
    }

    /// <summary>
    /// Clearing Boss means Resurrection will call GameStart during the bonus stage.
    /// </summary>
    public void StartBouns()
    {
        Boss = null;
        GameStart();

        Time.timeScale = StaticData.BounsScale;

        Player.StateCommand(CharacterAction.EquipAction);
        Player.SetMoveSpeed(StaticData.EventMoveSpeed);

        SingletonObject<EffectManager>.Instance.ShowEffect("FX_speed", Vector3.up * 9, false, false);

        SingletonObject<SoundManager>.Instance.PlayBGM("bgm_bonus");

        SingletonObject<StageManager>.Instance.DisapppearBoss();
        SingletonObject<ItemManager>.Instance.StartBounsStage();
    }

    public void MapStop()
    {
        if (MapEndAction != null)
            MapEndAction();
    }

    /// <summary>
    /// Without a boss, the game is restarted. Every active enemy is then killed, except those named
    /// with "first" or "last", and enemy bullets are returned to ObjectManager's pool.
    /// </summary>
    public void Resurrection()
    {
        if (Boss == null)
        {
            GameStart();
        }

        Player.Resurrection();

        SingletonObject<EnemyManager>.Instance.AllEnemyEvent(EnemyDamageByResurrection);
        ObjectManager om = SingletonObject<ObjectManager>.Instance;
        List<GameObject> list = om.ActiveObjects;
        for (int i = 0; i < list.Count; ++i)
        {
            var go = list[i];
            if (go.layer == LayerNumber.EBulletLayer)
            {
                om.Push(go, true);
            }
        }
    }

    /// <summary>
    /// The name check is case-insensitive and matches anywhere in the name.
    /// </summary>
    void EnemyDamageByResurrection(GameObject go, float damage)
    {
        if (go.name.ToLower().Contains("last") || go.name.ToLower().Contains("first"))
            return;

        EnemyBaseBehaviour eb = go.GetComponentInChildren<EnemyBaseBehaviour>();
        if (eb)
        {
            eb.Damage(eb.GetInfo.MaxHP);
        }
    }

    /// <summary>
    /// waitShot is invoked by name after 0.5 seconds.
    /// </summary>
    public void Saveshot()
    {
        Invoke("waitShot", 0.5f);
    }

    void waitShot()
    {
        m_camara.enabled = true;
        m_camara.Render();
        m_camara.enabled = false;
    }

    public void AddKillCount(int idx)
    {
        KillCount++;

        Singleton<StringCommandManager>.Instance.Execute(GamePanel.KillEventCommand);

        if (!KillCountDic.ContainsKey(idx))
        {
            KillCountDic.Add(idx, 0);
        }

        // The counter for an index starts at 0 on first sight, so the first kill of an index
        // stores 1.
        KillCountDic[idx]++;
    }

    /// <summary>
    /// Each required action counts once, and repeats or unknown actions are ignored. The success
    /// command fires when the last one is removed.
    /// </summary>
    public void SuccessAction(CharacterAction action)
    {
        if (TutorialSuccessAction == null || !TutorialSuccessAction.ContainsKey(action))
            return;
        TutorialSuccessAction.Remove(action);

        if (TutorialSuccessAction.Count == 0)
            Singleton<StringCommandManager>.Instance.Execute(TutorialPanel.TutorialSuccessCommand);
    }
    #endregion
}
