/*
 * Left move-attack state bound to enemy behaviour and enemy stats.
 */
using UnityEngine;


public class EnemyLeftMoveAttackState : CharacterLeftMoveAttackState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
