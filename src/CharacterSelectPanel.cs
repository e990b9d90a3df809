/*
 * Lets the player pick a starting character. Each select button carries its index in its tag;
 * SelectCharacter stores that index and relabels every button as Selected or Select. The OK button
 * sends Lukas plus the stored index to NetworkManager. ShowPanel refreshes one CharState for each
 * character type.
 */
using UnityEngine;

public class CharacterSelectPanel : BasePanel 
{
	public CharState[] m_CharStates;
	public GameObject[] m_SelectBtn;
	public UILabel[] m_SelectLabel;
	public GameObject m_OkBtn;
	
	private int m_iSelectIdx;
	
	void Awake()
	{
		for(int i=0; i<this.m_SelectBtn.Length; ++i)
			UIEventListener.OnClickEvent(
				this.m_SelectBtn[i], SelectCharacter);
		
		UIEventListener.OnClickEvent(this.m_OkBtn, ConfirmationSelect);
		
		// Fakes a click on the first button, so index 0 starts selected and the labels are set
		// before the panel is used.
		m_SelectBtn[0].SendMessage("OnClick");
	}
	
	public override void ShowPanel(System.Action action)
	{
		base.ShowPanel(action);
		
		for(	PlayerCharacterType type = PlayerCharacterType.Lukas;
				type < PlayerCharacterType.BarClear;
				++type)
		{				
			// m_CharStates is indexed by the offset from Lukas, so it needs one entry for each
			// type from Lukas up to, but not including, BarClear.
			m_CharStates[((int)type - (int)PlayerCharacterType.Lukas)].
				SetState(type);	
		}
	}
	
	void SelectCharacter(GameObject go)
	{
		int idx;
		// A button whose tag is not an integer is ignored, and the previous selection stays.
		if(!int.TryParse(go.tag, out idx)) return;
		
		this.m_iSelectIdx = idx;
		
		for(int i=0; i<this.m_SelectLabel.Length; ++i)
		{
			this.m_SelectLabel[i].text = 
				Localization.Get( i == idx ? "Selected" : "Select" );
		}
	}
	
	void ConfirmationSelect(GameObject go)
	{
		SingletonObject<NetworkManager>.Instance.SelectCharacter((int)PlayerCharacterType.Lukas + m_iSelectIdx);
	}
}
