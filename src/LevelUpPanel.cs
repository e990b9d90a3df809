/*
 * Shows a level-up popup with how much the selected character's and weapon's stats grew over the
 * levels just gained, plus coin and lupy rewards. SetInfo sums per-level differences from the
 * level table and shows them as percentages of the current stat values. It then stops the music
 * and plays a jingle whose callback restarts the lobby music. The OK button loads the UI scene and
 * cleans up in-game state.
 */
using UnityEngine;
using SimpleJSON;

public class LevelUpPanel : BasePanel
{
    public UISprite m_LvSprite;
    public UILabel m_LvLabel;
    public UILabel[] m_AddCharStateLabel;
    public UILabel[] m_AddWeaponStateLabel;
    public UILabel m_LupyLabel;
    public UILabel m_CoinLabel;

    public GameObject m_OkBtn;

    void Awake()
    {
        UIEventListener.OnClickEvent(m_OkBtn, PressOkBtn);
    }

    public void SetInfo(int _upLv, int rewardLupy, int rewardCoin)
    {
        PlayerInfoManager pManager = PlayerInfoManager.Instance;
        // level is expected to already hold the new level: level 7 after gaining 2 starts the sum
        // at level 5.
        int preLv = pManager.level - _upLv;

        int i;
        float[] addCharStat = new float[3];
        float[] addWeaponStat = new float[3];
        UserLevelData pre, next;
        for (i = 0; i < _upLv; ++i)
        {
            pre = Singleton<DataManager>.Instance.GetLevelData(preLv + i);
            next = Singleton<DataManager>.Instance.GetLevelData(preLv + i + 1);
            // A missing level row skips that step, so its gain is left out of the total.
            if (pre == null || next == null)
                continue;
            for (int j = 0; j < 3; ++j)
            {
                // Consecutive differences telescope: for levels 5 to 7 the total equals stat(7)
                // minus stat(5).
                addCharStat[j] = addCharStat[j] + next.GetAddCharStat(j) - pre.GetAddCharStat(j);
                addWeaponStat[j] = addWeaponStat[j] + next.GetAddWeaponStat(j) - pre.GetAddWeaponStat(j);
            }
        }

        PlayerCharacterStats charInfo = Singleton<DataManager>.Instance.GetPlayerCharacterStats(pManager.selectedChar);
        PlayerWeaponStats weaponInfo = Singleton<DataManager>.Instance.GetPlayerWeponInfo(pManager.selectedWeapon);

        for (i = 0; i < 3; ++i)
        {
            // Gain over the current stat value times 100: a gain of 2 on 40 shows "+5%", and the
            // format drops a zero decimal.
            m_AddCharStateLabel[i].text = string.Format("+{0:##0.#}%", addCharStat[i] / charInfo.GetLvByIdx(i) * 100f);
            m_AddWeaponStateLabel[i].text = string.Format("+{0:##0.#}%", addWeaponStat[i] / weaponInfo.GetLvByIdx(i) * 100f);
        }

        m_CoinLabel.text = "+ " + Utility.castCashRest(rewardCoin);
        m_LupyLabel.text = "+ " + Utility.castCashRest(rewardLupy);

        pre = Singleton<DataManager>.Instance.GetLevelData(pManager.level);
        m_LvSprite.spriteName = string.Format("lv_{0:00}", pManager.level);
        // A level row with nextExp 0 counts as the top level and shows MAX instead of the number.
        m_LvLabel.text = pre.nextExp == 0 ? "MAX" : pManager.level.ToString();

        SingletonObject<SoundManager>.Instance.StopBGM();
        SingletonObject<SoundManager>.Instance.PlayFX("snd_levelup", PlaySoundLobby);
    }

    void PlaySoundLobby ()
    {
        SingletonObject<SoundManager>.Instance.PlayBGM("bgm_lobby");
    }

    private void PressOkBtn(GameObject go)
    {
        SingletonObject<SystemManager>.Instance.LoadScene("UI");
        InGameManager.Clean();
    }
}
