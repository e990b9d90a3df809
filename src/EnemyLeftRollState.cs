/*
 * While rolling left the enemy stays damageable and uses the dash transfer coefficient. When the
 * roll ends, it switches to left move-attack with coefficient 1.
 */
using UnityEngine;


public class EnemyLeftRollState : CharacterLeftRollState<EnemyBaseBehaviour, EnemyStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        base.OnEnter(action);
        
        m_Parent.IsNotDamage = false;

        m_Parent.TransferCoefficient = StaticData.DashTransferCoefficient;
    }

    protected override void End()
    {
        base.End();

        m_Parent.Action(CharacterAction.LeftMoveAttackAction);

        m_Parent.TransferCoefficient = 1f;
    }
}
