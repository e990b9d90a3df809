/*
 * Idle attack state bound to enemy behaviour and enemy stats.
 */
using UnityEngine;

public class EnemyIdleAttackState : CharacterIdleAttackState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
