/*
 * Enemy dash state that plays the dash_A_ready animation.
 */
using UnityEngine;

public class EnemyDash_A_ReadyState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_A_ready;
    }
}
