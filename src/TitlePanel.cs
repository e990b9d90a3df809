/*
 * Title screen controller. Awake loads the language CSV, sets the resolution, music and language,
 * and gives the nickname popup its callbacks before InAppManager init. A start press hides the
 * button and calls Login; a nickname cancel shows the button again, and a create shows the loading
 * image.
 */
using UnityEngine;
public class TitlePanel : MonoBehaviour
{
    public GameObject startBtn;
    public GameObject loadingImg;
    public UILabel loadingText;
    public PopupNickname nicknamePopup;

    public TextAsset lang;

    void Awake()
    {
        Localization.LoadCSV(lang, false);
        Screen.SetResolution(1280 , 800, true);
		SingletonObject<SoundManager>.Instance.PlayBGM ("bgm_lobby");
        Localization.language = "China";

        // This must be set before PopupNickname.OpenPanel is used, because that method reads this
        // static.
        PopupNickname.Instace = nicknamePopup;
        nicknamePopup.createCall = LoadingStart;
        nicknamePopup.closeCall = Cancel;

        SingletonObject<InAppManager>.Instance.init();
    }

    void Start()
    {
        UIEventListener.OnClickEvent(startBtn, PressStartBtn);

    }

    void Update()
    {

    }

    void PressStartBtn(GameObject go)
    {
        startBtn.SetActive(false);
        SingletonObject<NetworkManager>.Instance.Login();
    }

    void LoadingStart()
    {
        loadingImg.SetActive(true);
    }

    void Cancel()
    {
        startBtn.SetActive(true);
    }
}
