using SimpleJSON;

/// <summary>
/// One step of Resources/Table/Tutorial: title and context are localization keys, and the title is
/// also the TutorialPanel message the step sends; type is "view", "action" or another word.
/// </summary>
public class TutorialInfo
{
	public TutorialInfo(JSONNode data)
	{
		title = data ["title"].Value;
		context = data ["context"].Value;
		type = data ["type"].Value;
	}

	#region Property
	public string title
	{ get; private set; }

	public string context
	{ get; private set; }

	public string type
	{ get; private set; }
	#endregion
}
