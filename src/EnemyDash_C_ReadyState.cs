/*
 * Enemy dash state that plays the dash_C_ready animation.
 */
using UnityEngine;

public class EnemyDash_C_ReadyState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_C_ready;
    }
}
