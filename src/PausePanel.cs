/*
 * Pauses the game by setting Time.timeScale to 0 and restores it after a three-second countdown.
 * ShowPanel saves the old scale and shows the pause content. Resume starts the countdown
 * coroutine, which times itself with realtimeSinceStartup because scaled time is frozen; it then
 * restores the scale and closes the panel. Quit asks for confirmation, adds back the items used
 * during the run, and returns to the UI scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PausePanel : BasePanel
{
    public UILabel m_CountLabel;
    public GameObject m_hideObject;

    public GameObject m_QuitBtn;
    public GameObject m_ResumeBtn;

    private float m_fBeforeTimeScale;

    // Use this for initialization
    void Start()
    {
        UIEventListener.OnClickEvent(m_QuitBtn, PressQuit);
        UIEventListener.OnClickEvent(m_ResumeBtn, PressResume);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void ShowPanel(System.Action action)
    {
        base.ShowPanel(action : action);

        // Saved before zeroing so resuming restores whatever scale was active, not a fixed 1.
        m_fBeforeTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        HideCount(true);
    }

    System.Collections.IEnumerator Counting()
    {
        HideCount(false);

        float beforeTime = Time.realtimeSinceStartup;
        float countTIme = 3f;
        m_CountLabel.text = string.Format("{0:0}", countTIme);

        while (countTIme > 0f)
        {
            yield return null;

            // Unscaled real time is needed because with timeScale 0 scaled time does not advance.
            float delta = Time.realtimeSinceStartup - beforeTime;
            beforeTime += delta;
            countTIme -= delta;

            int count = Mathf.CeilToInt(countTIme);
            m_CountLabel.text = count.ToString();
            // factor falls from 1 to 0 within each second: at 2.4 s left the digit is 3 and factor
            // 0.4, giving scale 1.5*0.4 + 0.7*0.6 = 1.02 and alpha 1 - 0.4 = 0.6.
            float factor = countTIme - (count - 1f);
            m_CountLabel.transform.localScale = Vector3.one * (1.5f * factor + 0.7f * (1f - factor));
            m_CountLabel.color = Color.white - Color.black * factor;
        }

        Time.timeScale = m_fBeforeTimeScale;

        EndPanel();
    }

    private void HideCount(bool active)
    {
        m_CountLabel.gameObject.SetActive(!active);
        m_hideObject.SetActive(active);
    }

    private void PressResume(GameObject go)
    {
        // 중첩되는 버튼 또는 다른 이유에서 걸러짐.
        if (m_hideObject.activeInHierarchy == false)
            return;

        SingletonObject<SoundManager>.Instance.PlayFX("eff_btn", null);

        StartCoroutine(Counting());
    }

    private void PressQuit(GameObject go)
    {
        Utility.ConfirmationPopUp("GiveUpGame", GameOut);
    }

    private void GameOut()
    {
        // 게임포기.
        PlayerInfoManager pInfoMgr = PlayerInfoManager.Instance;
        List<int> keys = pInfoMgr.equipActiveItemList;
        List<int> counts = SingletonObject<InGameManager>.Instance.UseItemCount;

        // keys and counts are matched by position: counts[i] is the number of uses recorded for
        // equip slot i, and each is credited back to the item in that slot.
        for(int i=0; i<keys.Count; ++i)
        {
            pInfoMgr.SetItemCount(keys[i], pInfoMgr.GetItemCount(keys[i]) + counts[i]);
        }

        SingletonObject<SoundManager>.Instance.PlayBGM("bgm_lobby");
        SingletonObject<SystemManager>.Instance.LoadScene("UI");
        InGameManager.Clean();
    }
}
