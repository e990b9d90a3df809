/*
 * Enemy dash state that plays the dash_B_att animation.
 */
using UnityEngine;

public class EnemyDash_B_AttackState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_B_att;
    }
}
