/// <summary>
/// Run state that only sets the idle_move animation and adds no entry behaviour.
/// </summary>
public class CharacterRunState<T, F> : CharacterBaseState<T, F> where T : CharacterBehaviour<F> where F : CharacterStatsInfo, new()
{
	protected override void Awake()
	{
		base.Awake();
		m_AnimationType = CharacterAnimationName.idle_move;
	}
}
