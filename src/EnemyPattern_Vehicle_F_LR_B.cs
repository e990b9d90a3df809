/*
 * Moves a vehicle enemy with gravity off at height 6: a forward step sets m_iStack to 1 once Z
 * reaches 30 or less, and a sideways step reverses at the X limit.
 */
using UnityEngine;

public class EnemyPattern_Vehicle_F_LR_B : EnemyBasePattern
{
    private const float FixPosZ = 30f;

    public override void OnEnter()
    {
        base.OnEnter();

        CharacterActionChange(CharacterAction.FallAction);
        SetDirection(DirectionType.DirectionType_Forward);
        rigidbody.useGravity = false;

        PositionY = 6f;

        m_ActionList.Add(Forward);
        m_ActionList.Add(OutToIn);
    }

    private void Forward()
    {
        F();

        if (PositionZ <= FixPosZ)
        {
            m_iStack = 1;
            SettingMotion();
        }
    }

    private void OutToIn()
    {
        In(1f);

        if (Mathf.Abs(PositionX) >= MAXPOSX)
        {
            m_isRight = !m_isRight;
            SettingMotion();
        }

        // Z is overwritten on every step, so the sideways pass stays at exactly 30.
        PositionZ = FixPosZ;
    }
}
