/// <summary>
/// The dash state bound to enemy behaviour and enemy stats.
/// </summary>
public class EnemyDashBaseState : CharacterDashBaseState<EnemyBaseBehaviour, EnemyStatsInfo>
{
}
