/*
 * Shows character and weapon stat levels as rows of 14 slot sprites and starts upgrade purchases.
 * Each upgrade button carries its stat index in its tag. A click opens a BuyPopup, and the
 * confirmed purchase is sent through NetworkManager using the request fields saved when the popup
 * opened. The panel's show, enable and purchase hooks redraw the slot rows from PlayerInfoManager
 * data.
 */
using UnityEngine;

public class Upgrade : BaseLobbyPanel
{
    public UISprite[] staminaSlots;
    public UISprite[] defenceSlots;
    public UISprite[] speedSlots;
    public UISprite[] powerSlots;
    public UISprite[] revolverSlots;
    public UISprite[] rangeSlots;

    public GameObject[] m_CharUpBtn;
    public GameObject[] m_WeaponUpBtn;
	public GameObject closeBtn;

    public GameObject weaponLeftBtn;
    public GameObject weaponRightBtn;

    public OnEnterDelegate upWeapon;

    public CharSelView charView;
    public WeapSelView weaponView;

    public UIToggle m_GunToggleBtn;

    void Awake()
    {
        for (int i = 0; i < m_CharUpBtn.Length; i++)
        {
            // The button's index is stored as a tag string and parsed back in UpgradeRequests to
            // choose the stat.
            m_CharUpBtn[i].tag = i.ToString();
            UIEventListener.OnClickEvent(m_CharUpBtn[i], CharUpgradeRequests);
        }

        for (int i = 0; i < m_WeaponUpBtn.Length; i++)
        {
            m_WeaponUpBtn[i].tag = i.ToString();
            UIEventListener.OnClickEvent(m_WeaponUpBtn[i], WeaponUpgradeRequests);
        }

        UIEventListener.OnClickEvent(closeBtn, PressCloseBtn);
        // Entering the weapon window refreshes the weapon sprite and slots.
        upWeapon.OnEnter = OnEnterWeaponWindow;
    }

    void OnEnable()
    {
        UpdateCharSlot();
        charView.UpdateInfo();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        charView.UpdateInfo();
    }

    public override void HidePanel()
    {
        base.HidePanel();
        // Clears the stopStat flag on both views when the panel hides.
        charView.stopStat = false;
        weaponView.stopStat = false;
    }

    public override void SuccessBuyChar()
    {
        weaponView.SetSprite();
        charView.UpdateInfo();
        // The weapon sprite and character info are refreshed before the base handler runs, and the
        // slots are redrawn after it.
        base.SuccessBuyChar();
        UpdateCharSlot();
    }
    public override void SuccessBuyWeapon()
    {
        base.SuccessBuyWeapon();
        weaponView.UpdateInfo();
        UpdateWeaponSlot();
    }

    public override void UpdateChar()
    {
        UnityEngine.Debug.Log("---Upgrade UpdateChar() start---");
        UpdateCharSlot();
        UnityEngine.Debug.Log("---Upgrade UpdateChar() end---");
    }

    public override void UpdateWeapon()
    {
        UnityEngine.Debug.Log("---Upgrade UpdateWEapon() start---");
        UpdateWeaponSlot();
        UnityEngine.Debug.Log("---Upgrade UpdateWEapon() end---");
    }

    void UpdateCharSlot()
    {
        PlayerInfoManager info = PlayerInfoManager.Instance;

        CharData data = info.GetCharData(info.selectedChar);

        if(data == null)
        {
            SetUpgrade(staminaSlots, 0);
            SetUpgrade(defenceSlots, 0);
            SetUpgrade(speedSlots, 0);
        }
        else
        {
            // The defence row shows the Acc value.
            SetUpgrade(staminaSlots, data.Sta);
            SetUpgrade(defenceSlots, data.Acc);
            SetUpgrade(speedSlots, data.Spd);
        }
    }

    void UpdateWeaponSlot()
    {
        PlayerInfoManager info = PlayerInfoManager.Instance;

        WeaponData data = info.GetWeaponData(info.selectedWeapon);

        if (data == null)
        {
            SetUpgrade(powerSlots, 0, false);
            SetUpgrade(revolverSlots, 0, false);
            SetUpgrade(rangeSlots, 0, false);
        }
        else
        {
            SetUpgrade(powerSlots, data.Pow, false);
            SetUpgrade(revolverSlots, data.Rev, false);
            SetUpgrade(rangeSlots, data.Ran, false);
        }
    }
        
    // Update is called once per frame
    void Update()
    {

    }

    public void OpenWeaponView()
    {
        m_GunToggleBtn.value = true;
    }
    
    void OnEnterWeaponWindow()
    {
        weaponView.SetSprite();

        UpdateWeapon();
    }

    public void CharUpgradeRequests(GameObject go)
    {
        UpgradeRequests(true, go.tag);
    }
    public void WeaponUpgradeRequests(GameObject go)
    {
        UpgradeRequests(false, go.tag);
    }

    /// <summary>
    /// Request state saved by UpgradeRequests and read later by AcceptBuy when the popup reports a
    /// purchase. A newer request overwrites it.
    /// </summary>
    int upgradeTypeidx;
    int itemIdx;
    bool isChar;

    void UpgradeRequests(bool _isChar, string idxString)
    {
        upgradeTypeidx = 0;
        // A tag that is not a number aborts the request.
        if (!int.TryParse(idxString, out upgradeTypeidx))
            return;

        isChar = _isChar;

        int lv = 0;
        itemIdx = 0;

        PlayerInfoManager info = PlayerInfoManager.Instance;
        if(isChar)
        {
            PlayerCharacterStats stats = Singleton<DataManager>.Instance.GetPlayerCharacterStats(info.selectedChar);
            CharData data = info.GetCharData(info.selectedChar);

            lv = data.GetLvByIdx(upgradeTypeidx);
            itemIdx = stats.idx;
            // At level 14 or above no popup opens, matching the 14 slots of each row.
            if(lv >= 14)
                return;

            BuyPopup.OpenPopup(info.selectedChar, upgradeTypeidx, AcceptBuy);
        }
        else
        {
            PlayerWeaponStats stats = Singleton<DataManager>.Instance.GetPlayerWeponInfo(info.selectedWeapon);
            WeaponData data = info.GetWeaponData(info.selectedWeapon);

            lv = data.GetLvByIdx(upgradeTypeidx);
            itemIdx = stats.idx;
            if(lv >= 14)
                return;

            // Weapons are passed to the popup by their stats index, and characters by the selected
            // character type.
            BuyPopup.OpenPopup(itemIdx, upgradeTypeidx, AcceptBuy);
        }
    }

    void AcceptBuy(bool isLupy, int count)
    {
        // The stat index is sent one-based, so slot index 0 is sent as 1.
        SingletonObject<NetworkManager>.Instance.Upgrade(isChar, itemIdx, upgradeTypeidx + 1, isLupy, count);
    }

    /// <summary>
    /// Every array must hold at least 14 sprites. Characters and weapons use different lit sprites;
    /// slots at index level and above show the background.
    /// </summary>
    void SetUpgrade(UISprite[] sp, int level, bool isChar = true)
    {
        // Slots below the level are lit: level 3 lights slots 0 to 2 and leaves 3 to 13 on the
        // background sprite.
        for(int i = 0 ; i < 14 ; i++)
        {
			sp[i].spriteName = i < level ? isChar ? "state_up_g_on_01" : "state_up_g_on" : "state_up_g_bg" ;
        }

    }
}
