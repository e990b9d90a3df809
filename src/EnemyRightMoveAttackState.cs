/*
 * Right move-attack state bound to enemy behaviour and enemy stats.
 */
using UnityEngine;


public class EnemyRightMoveAttackState : CharacterRightMoveAttackState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
