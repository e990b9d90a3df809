/// <summary>
/// Run when every move the tutorial step asked for is done: shows the panel again and goes to the
/// next step.
/// </summary>
public class TutorialSuccessCommand : Command
{
	#region Variables (UI in Inspector)
	TutorialPanel m_panel;
	#endregion

	public TutorialSuccessCommand(TutorialPanel panel)
	{
		m_panel = panel;
	}

	/// <summary>
	/// Returns false when the panel is gone.
	/// </summary>
	public override bool Execute()
	{
		if(m_panel == null)
			return false;

		m_panel.gameObject.SetActive(true);
		m_panel.NextStep();
		SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
		return true;
	}
}
