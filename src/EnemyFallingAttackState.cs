/*
 * Falling attack state bound to enemy behaviour and enemy stats.
 */
using UnityEngine;

public class EnemyFallingAttackState : CharacterFaillingAttackState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
