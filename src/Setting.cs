/*
 * Settings panel that shows music, sound-effect and vibration switches as scroll bars. It loads
 * their state from SoundManager and SystemManager on Start. Each change handler snaps its bar to 0
 * or 1, applies the value and saves it to PlayerPrefs.
 */
using UnityEngine;

public class Setting : BaseLobbyPanel
{
    public GameObject closeBtn;
    public UIScrollBar musicBar;
    public UIScrollBar soundBar;
    public UIScrollBar noticeBar;
    public UIButton creditBtn;
    public UIButton logoutBtn;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(closeBtn).onClick = PressCloseBtn;
        musicBar.value = SingletonObject<SoundManager>.Instance.BGMVolume;
        soundBar.value = SingletonObject<SoundManager>.Instance.FXVolume;
        noticeBar.value = SingletonObject<SystemManager>.Instance.isVibration ? 1 : 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnMusicChange()
    {
        // Values below 0.5 snap to off and all others to full, so the bar works as an on/off
        // switch.
        if (musicBar.value < 0.5)
        {
            musicBar.value = 0.0f;
        }
        else
        {
            musicBar.value = 1.0f;
        }
        SingletonObject<SoundManager>.Instance.SetBgmVolume(musicBar.value);

        // The value is saved under "BGM". The sound handler uses "Fx" and the vibration handler
        // uses "Vibration".
        PlayerPrefs.SetFloat("BGM", musicBar.value);
    }

    public void OnSoundChange()
    {
        if (soundBar.value < 0.5)
        {
            soundBar.value = 0.0f;
        }
        else
        {
            soundBar.value = 1.0f;
        }
        // Sound effects are set through the FXVolume property, while music uses SetBgmVolume.
        SingletonObject<SoundManager>.Instance.FXVolume = soundBar.value;

        PlayerPrefs.SetFloat("Fx", soundBar.value);
    }

    public void OnNoticeChange()
    {
        if (noticeBar.value < 0.5)
        {
            noticeBar.value = 0.0f;
        }
        else
        {
            noticeBar.value = 1.0f;
        }
        // Vibration is on only when the snapped value is exactly 1. It is stored as 1 or 0.
        SingletonObject<SystemManager>.Instance.SetVibration(noticeBar.value == 1f);

        PlayerPrefs.SetFloat("Vibration", noticeBar.value);
    }

    public void PressCreditBtn()
    {

    }

    public void PressLogoutBtn()
    {

    }
}
