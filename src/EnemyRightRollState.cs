/*
 * While rolling right the enemy stays damageable and uses the dash transfer coefficient. On exit
 * rather than on end, it switches to right move-attack and resets the coefficient to 1.
 */
using UnityEngine;

public class EnemyRightRollState : CharacterRightRollState<EnemyBaseBehaviour, EnemyStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        base.OnEnter(action);
        
        m_Parent.IsNotDamage = false;

        m_Parent.TransferCoefficient = StaticData.DashTransferCoefficient;
    }

    public override void OnExit(System.Action action)
    {
        base.OnExit(action);

        m_Parent.Action(CharacterAction.RightMoveAttackAction);

        m_Parent.TransferCoefficient = 1;
    }
}
