/*
 * Forward move-attack state bound to enemy behaviour and stats.
 */
using UnityEngine;

public class EnemyForwardMoveAttackState : CharacterForwardMoveAttackState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
