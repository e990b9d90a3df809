/*
 * Enemy dash state that plays the angry animation.
 */
using UnityEngine;

public class EnemyDash_AngryState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.angry;
    }
}
