/*
 * Moves an enemy vehicle sideways at a fixed Z of 45, reversing at the X limit, and spawns an
 * "enemy_B" object each time the accumulated time reaches m_fDelay, which Init sets to 3 seconds.
 */
using UnityEngine;

public class EnemyPattern_Vehicle_LR : EnemyBasePattern
{
    private const float fixPosZ = 45f;
    private float m_fAddTime;

    public override void Init(EnemyBaseBehaviour _parent)
    {
        base.Init(_parent);

        m_fDelay = 3f;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        CharacterActionChange(CharacterAction.ForwardMoveAction);

        // The start edge is opposite the m_isRight flag: true places the vehicle at -MAXPOSX,
        // false at +MAXPOSX.
        PositionX = m_isRight ? -MAXPOSX : MAXPOSX;

        m_fAddTime = 0f;
        DirectionSetting();

        m_ActionList.Add(OutToIn);
        eventFunc = CreateEnemy;
    }

    private void OutToIn()
    {
        In(1f);

        if (Mathf.Abs(PositionX) >= MAXPOSX)
        {
            m_isRight = !m_isRight;
            DirectionSetting();
        }

        PositionZ = fixPosZ;
    }

    private void DirectionSetting()
    {
        // m_isRight true maps to DirectionType_Left and false to DirectionType_Right.
        SetDirection(m_isRight ? DirectionType.DirectionType_Left : DirectionType.DirectionType_Right);
    }

    private void CreateEnemy(float dt)
    {
        m_fAddTime += dt;

        if (m_fAddTime >= m_fDelay)
        {
            SendSpawnObject("enemy_B");

            // Subtracting keeps the overshoot: with a delay of 3, a total of 3.2 spawns once and
            // leaves 0.2 toward the next spawn.
            m_fAddTime -= m_fDelay;
        }
    }
}
