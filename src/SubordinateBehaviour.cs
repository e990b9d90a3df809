/*
 * Loads enemy stats by this object's name together with the current stage minus one, and sets the
 * front muzzle effect.
 */
using UnityEngine;

public class SubordinateBehaviour : EnemyBaseBehaviour
{
    public override void SetDataLevel()
    {
        base.SetDataLevel();
        GetInfo.SetData(Singleton<DataManager>.Instance.GetEnemyCharacterStats(name), SingletonObject<InGameManager>.Instance.Stage - 1);

        m_strFireFXName = "gun_Fx_Front";    
    }
}
