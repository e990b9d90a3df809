/*
 * One-button notice panel: OpenPopup shows localized text with a sound, and both the close and OK
 * buttons just deactivate it.
 */
using UnityEngine;

public class MessagePopup : BasePanel
{
    public GameObject closeBtn;
    public GameObject okBtn;
    public UILabel discription;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(closeBtn).onClick = pressCloseBtn;
        UIEventListener.Get(okBtn).onClick = pressCloseBtn;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenPopup(string key)
    {
        // No callback is kept, so closing does nothing beyond hiding the panel.
        discription.text = Localization.Get(key);
        gameObject.SetActive(true);

		SingletonObject<SoundManager>.Instance.PlayFX ("eff_pop_noti");
    }

    void pressCloseBtn(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
