/*
 * Falling state bound to enemy behaviour and enemy stats.
 */
using UnityEngine;

public class EnemyFallingState : CharacterFallingState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
