/*
 * Enemy damage state; ending or leaving it while active returns the enemy to its previous state.
 */
using UnityEngine;

public class EnemyDamageState : CharacterDamageState<EnemyBaseBehaviour, EnemyStatsInfo>
{
    protected override void End()
    {
        m_isOn = false;
        base.End();
        m_Parent.SetBeforeState();
    }

    public override void OnExit(System.Action action)
    {
        if (m_isOn)
            End();
        base.OnExit(action);
    }
}
