/*
 * Nickname entry panel reached through the static Instace, which TitlePanel assigns. Create sends
 * the typed name to NetworkManager.SignUp. NextStep hides the panel, runs createCall, then
 * requests DB data. Close hides the panel and runs closeCall.
 */
using UnityEngine;
using System;

public class PopupNickname : BasePanel
{
    public static PopupNickname Instace;

    public Action createCall;
    public Action closeCall;

    public UIInput m_NickNameLabel;
    public GameObject CreateBtn;
    public GameObject closeBtn;

    void Awake()
    {
        m_NickNameLabel.defaultText = Localization.Get("InputNickName");
    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.OnClickEvent(CreateBtn, PressCreateBtn);
        UIEventListener.OnClickEvent(closeBtn, PressCloseBtn);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static bool OpenPanel()
    {
        // Instace must be assigned before this is called.
        Instace.gameObject.SetActive(true);

        return true;
    }

    public void PressCreate()
    {
        PressCreateBtn(null);
    }

    void PressCreateBtn(GameObject go)
    {
        // Rejects an empty value and a value equal to the localized placeholder text.
        if (0 == m_NickNameLabel.value.Length ||
            0 == m_NickNameLabel.value.CompareTo(Localization.Get("InputNickName")))
        {
            Utility.MessagePopUp("NickNameisNULL");
            return;
        }
        SingletonObject<NetworkManager>.Instance.SignUp(m_NickNameLabel.value);
    }

    public void NextStep()
    {
        HideEvent(createCall);

        SingletonObject<NetworkManager>.Instance.GetDBData();
    }

    void PressCloseBtn(GameObject go)
    {
        HideEvent(closeCall);
    }

    void HideEvent(Action _event)
    {
        // The panel is hidden before the callback runs, and a null callback only hides it.
        gameObject.SetActive(false);
        if (null != _event)
            _event();
    }
}
