/*
 * Enemy dash state that plays the dash_C_att animation.
 */
using UnityEngine;

public class EnemyDash_C_AttackState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_C_att;
    }
}
