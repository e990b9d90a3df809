/*
 * Enemy dash state that plays the dash_back animation.
 */
using UnityEngine;

public class EnemyDash_BackState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_back;
    }
}
