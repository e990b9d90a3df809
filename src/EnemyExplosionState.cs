/*
 * Explosion state bound to enemy behaviour and enemy stats.
 */
using UnityEngine;

public class EnemyExplosionState : CharacterExplosionState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
