/*
 * Fills the pools shared across the game at startup: parachutes, shadows, enemy bullets, and the
 * player bullets for the selected character and its common weapons. Other code can add bullet or
 * miscellaneous pools later through CreateBulletPool and CreateOther.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class ObjectManager : PoolManager<ObjectManager>
{
    protected override void Awake()
    {
        base.Awake();

        CreateOther("Parachute_enemy", 10);
        CreateOther("Parachute_pc", 5);
        CreateOther("Shadow", 160);

        CreatePoolItems(ResourcesPath.EnemyBulletPath, 10);
        CreatePoolItem(ResourcesPath.EnemyBulletPath + "EnemyBulltet", 50);

        var playerChar = PlayerInfoManager.Instance.selectedChar;

        // Characters other than Sophia also get a pool for Sophia's super gun bullets.
        if (playerChar != PlayerCharacterType.Sophia)
            CreatePoolItem(string.Format(ResourcesPath.PlayerBulletPath, "super_gun_Sophia"), 50);

        Dictionary<int, PlayerWeaponStats> dic = Singleton<DataManager>.Instance.PlayerWeaponDictionary;

        // Only weapons whose equipCharacter contains "Common" get a bullet pool, named
        // "<Name>_<character>".
        foreach (var stat in dic.Values)
        {
            if (!stat.equipCharacter.Contains("Common"))
                continue;

            CreatePoolItem(string.Format(ResourcesPath.PlayerBulletPath, string.Format("{0}_{1}", stat.Name, playerChar)), 50);
        }
    }

    public void CreateBulletPool(string bulletName, int count = 10)
    {
        CreatePoolItem(string.Format(ResourcesPath.PlayerBulletPath, bulletName), count);
    }

    public void CreateOther(string name, int count = 1)
    {
        CreatePoolItem(string.Format(ResourcesPath.OtherPath, name), count);
    }

    /// <summary>
    /// The empty override means the base LateUpdate never runs for this pool.
    /// </summary>
    protected override void LateUpdate()
    {
    }
}
