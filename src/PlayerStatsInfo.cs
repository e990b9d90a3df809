/*
 * Player stats built from base table values plus per-level upgrades, scaled by weapon and
 * character values and the account level's bonuses. The first weapon values computed are kept so
 * SetBaseWeaponInfo can restore them. HP is carried between stages through the in-game manager.
 */
using UnityEngine;

public class PlayerStatsInfo : CharacterStatsInfo {
    private float m_fRange;

    private float m_fBaseAttack;

    private float m_fBaseCSSpeed;

    private float m_fBaseRange;

    private string m_strBaseShotSound;

    public PlayerStatsInfo(){}

    public float Range { get{ return m_fRange; } } 

    public void SetWeponData(PlayerWeaponStats statInfo, WeaponData weaponInfo){

        SetWeponData<PlayerWeaponStats>(statInfo, 0);
        UserLevelData levelData = Singleton<DataManager>.Instance.GetLevelData(  PlayerInfoManager.Instance.level);

        // Without level data the method stops here, before the upgrades and the base snapshot.
        if(levelData == null) return;

        if(weaponInfo != null){
            m_fAttack += (statInfo.LvUPAttack * weaponInfo.Pow + levelData.addAtt);
            m_fCSSpeed -= (statInfo.LvUPCSSpeed * weaponInfo.Rev + levelData.addCS);
            m_fRange = statInfo.Range + statInfo.LvUPRange * weaponInfo.Ran + levelData.addRan;
        }

        // The snapshot is taken only while the saved attack is still 0, so later weapon changes do
        // not overwrite it.
        if(m_fBaseAttack == 0.0f){
            m_fBaseAttack = m_fAttack;
            m_fBaseCSSpeed = m_fCSSpeed;
            m_fBaseRange = m_fRange;
            m_strBaseShotSound = ShotSound;
        }
    }

    public void SetBaseWeaponInfo(){
        m_fAttack = m_fBaseAttack;
        m_fCSSpeed = m_fBaseCSSpeed;
        m_fRange = m_fBaseRange;
        ShotSound = m_strBaseShotSound;
    }

    public void SetData(PlayerCharacterStats statInfo, CharData charInfo) {

        SetData<PlayerCharacterStats>(statInfo, 0);

        UserLevelData levelData = Singleton<DataManager>.Instance.GetLevelData(  PlayerInfoManager.Instance.level);

        if(levelData == null) return;
        
        // Current and max HP are both set from the same sum.
        m_fMaxHP = m_fHP = m_fHP + statInfo.LvUPHP * charInfo.Sta + levelData.addHP;
        m_fAccuracy += statInfo.LvUPAccuracy * charInfo.Acc + levelData.addAcc;

        m_fMoveSpeed += statInfo.LvUPMoveSpeed * charInfo.Spd + levelData.addMoveSp;
    }


    public void SetNextHP(){
        m_fHP = SingletonObject<InGameManager>.Instance.PlayerHP;
        // GetNextHP stores HP at the end of a stage; this loads it and heals the
        // NextStageRecoveryHP fraction.
        Recovery(StaticData.NextStageRecoveryHP);
    }

    public void GetNextHP(){
        SingletonObject<InGameManager>.Instance.PlayerHP = m_fHP;
    }

    /// <summary>
    /// hp is a fraction of max HP: with max 200 and 0.1 this adds 20, capped at 200.
    /// </summary>
    public void Recovery(float hp){
        m_fHP += m_fMaxHP * hp;
        if(m_fHP > m_fMaxHP) m_fHP = m_fMaxHP;
    }
}
