/*
 * Yes/no confirmation panel whose text comes from a localization key. Two keys also set an action
 * that opens a LobbyManager charge screen, and any other key keeps whatever action a caller set.
 * OK runs the action, then both OK and close hide the panel and clear the action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConfirmationPopup : BasePanel
{
    public GameObject closeBtn;
    public GameObject okBtn;
    public GameObject cancelBtn;

    public UILabel title;
    public UILabel textLabel;

    public Action action
    {
        get { return m_endAction; }
        set { m_endAction = value; }
    }
	static Dictionary<string, int> co;
    /// <summary>
    /// For the two known keys, the text is the localized key with a buy prompt on a second line.
    /// The action is set before the panel becomes active.
    /// </summary>
    public void OpenPopup(string key)
    {
        switch (key)
        {
            case "lackLupy":
                textLabel.text = string.Format("{0}\n{1}", Localization.Get(key), string.Format(Localization.Get("BuyItem"), Localization.Get("Gold")));
                action = this.OpenlackLupy;
                break;
            case "LackCoin":
                textLabel.text = string.Format("{0}\n{1}", Localization.Get(key), string.Format(Localization.Get("BuyItem"), Localization.Get("Lupy")));
                action = this.OpenLackCoin;
                break;
            default:
                textLabel.text = Localization.Get(key);
                break;
        }

        OpenPopup();
    }

    private void OpenlackLupy()
    {
        SingletonObject<LobbyManager>.Instance.ShowCharge(0);
    }

    private void OpenLackCoin()
    {
        SingletonObject<LobbyManager>.Instance.ShowCharge(1);
    }

    public void OpenPopup()
    {
        gameObject.SetActive(true);

		SingletonObject<SoundManager>.Instance.PlayFX ("eff_pop_n_002");
    }


    void OnEnable()
    {

    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(closeBtn).onClick = PressCloseBtn;
        UIEventListener.Get(okBtn).onClick = PressOkBtn;
        UIEventListener.Get(cancelBtn).onClick = PressCloseBtn;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void PressCloseBtn(GameObject go)
    {
        gameObject.SetActive(false);

        // Clearing the action here stops an old action from running on the next OK after a
        // default-key open.
        action = null;
    }

    void PressOkBtn(GameObject go)
    {
        if (null != action)
            action();

        PressCloseBtn(go);
    }
}
