/*
 * Forward move state bound to enemy behaviour and enemy stats.
 */
using UnityEngine;

public class EnemyForwardMoveState : CharacterForwardMoveState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
