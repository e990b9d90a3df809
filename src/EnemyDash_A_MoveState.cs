/// <summary>
/// Enemy dash state that plays the dash_A_move animation.
/// </summary>
public class EnemyDash_A_MoveState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_A_move;
    }
}
