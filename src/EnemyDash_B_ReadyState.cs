/*
 * Enemy dash state that plays the dash_B_ready animation.
 */
using UnityEngine;

public class EnemyDash_B_ReadyState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_B_ready;
    }
}
