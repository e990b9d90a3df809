/*
 * Idle state bound to enemy behaviour and enemy stats.
 */
using UnityEngine;

public class EnemyIdleState : CharacterIdleState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
