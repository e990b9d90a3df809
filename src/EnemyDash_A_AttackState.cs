/*
 * Enemy dash state that plays the dash_A_att animation.
 */
using UnityEngine;

public class EnemyDash_A_AttackState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_A_att;
    }
}
