/*
 * Reward notice opened by the static Open through UIManager, which plays a sound and fills in the
 * sprite and text. OK or close ends the panel.
 */
using UnityEngine;

public class RewardPopup : BasePanel
{
    public UISprite m_ItemSprite;
    public UILabel m_ItemText;
    public GameObject m_CloseBtn;
    public GameObject m_OKBtn;

    public static void Open(string spriteName, string itemName, uint count)
    {
        BasePanel panel = SingletonObject<UIManager>.Instance.OpenPanel(UIKey.LobbyUIKey_RewardPopup, null);

        if (null == panel)
            return;

        // Returns with no sound or setup when no panel opens or the panel is another type.
        RewardPopup rewardPopup = panel as RewardPopup;

        if (null == rewardPopup)
            return;
		
		SingletonObject<SoundManager>.Instance.PlayFX("Store");

        rewardPopup.SetInfo(spriteName, itemName, count);
    }

	// Use this for initialization
	void Start () {
    
        UIEventListener.OnClickEvent(m_CloseBtn, PressOkBtn);
        UIEventListener.OnClickEvent(m_OKBtn, PressOkBtn);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetInfo(string spriteName, string itemName, uint count)
    {
        m_ItemSprite.spriteName = spriteName;
        m_ItemSprite.MakePixelPerfect();

        // A count of 1 shows only the localized name; any other count follows the name after a
        // space, as "name 3" for 3.
        m_ItemText.text = string.Format(Localization.Get("GetItem"), (1 == count) ? Localization.Get(itemName) : string.Format("{0} {1}", Localization.Get(itemName), count));
    }

    void PressOkBtn(GameObject go)
    {
        EndPanel();
    }
}
