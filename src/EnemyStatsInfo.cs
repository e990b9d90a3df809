/*
 * Enemy stats: scales fire and bullet values by level, stores reward counts, and gives exp for
 * damage dealt.
 */
using System.Collections.Generic;

public class EnemyStatsInfo : CharacterStatsInfo
{
    int m_iFireCount;
    float m_fFireDelay;
    public int idx { get; private set; }

    public int FireCount        { get { return m_iFireCount; } }
    public float FireDelay      { get { return m_fFireDelay; } }
    public int CoinCount        { get; private set; }
    public int LupyCount        { get; private set; }
    public int RandIdx          { get; private set; }
    public List<float> EventAttack { get; private set; }

    int exp;
    public int GetExp           { get { return exp; } }

    public override void SetData<T>(T info, int level)
    {
        base.SetData<T>(info, level);
        // Stats that are not enemy stats get only the base setup.
        EnemyCharacterStats newInfo = info as EnemyCharacterStats;
        if (newInfo == null)
            return;

        idx = info.idx;
        SetWeponData<WeaponStats>(newInfo.EnemyWeapon, level);

        // Level 1 adds nothing. For example, with BulletSpeed 10, LvUPBulletSpeed 2 and level 3,
        // the speed is 14; with FireDelay 2, LvUPFireDelay 0.1 and level 3, the delay is 1.8.
        int calcLevel = level - 1;
        m_fBulletSpeed = newInfo.BulletSpeed + (newInfo.LvUPBulletSpeed * calcLevel);
        m_iFireCount = newInfo.FireCount;
        m_fFireDelay = newInfo.FireDelay - (calcLevel * newInfo.LvUPFireDelay);
        CoinCount = newInfo.CoinCount;
        LupyCount = newInfo.LupyCount;
        RandIdx = newInfo.ItemProbabilityIdx;
        exp = newInfo.Exp;
    }

    public override bool Damage(float damage)
    {
        bool isFullHP = m_fMaxHP == m_fHP;
        float hp = m_fHP; 
        bool isAliveAfterHit = base.Damage(damage);
        // A one-shot kill from full HP gives the whole damage as exp, e.g. 150 for 100 HP. A hit
        // that leaves the enemy alive gives the damage. Any other kill gives only the HP that was
        // left: 30 HP hit for 50 gives 30.
        if (isFullHP && !isAliveAfterHit)
        {
            SingletonObject<InGameManager>.Instance.Exp += damage;
        }
        else
        {
            SingletonObject<InGameManager>.Instance.Exp += isAliveAfterHit ? damage : hp;
        }
        
        return isAliveAfterHit;
    }

    public void ConvertBossFireDelay(List<float> list, bool isAdding)
    {
        EventAttack = list;
        if (isAdding)
            m_fFireDelay += (m_iFireCount * m_fCSSpeed);
    }
}
