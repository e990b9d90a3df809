/*
 * Shows a purchase dialog for items, characters, weapons and stat upgrades, and returns the
 * player's choice through a callback. Each static OpenPopup overload opens the panel through
 * UIManager, takes a sprite name and unit prices from DataManager data, and calls the private
 * OpenPopup, which resets the count to 1 and fills the labels. Holding the left or right arrow
 * runs the UpdateCount coroutine, which steps the count. A buy button checks the player's balance,
 * invokes action with the currency and the count, and then hides the panel.
 */
using UnityEngine;
using System.Collections;
using System;

public class BuyPopup : BasePanel
{
    public GameObject m_CloseBtn;
    public GameObject m_CoinBuyBtn;
    public GameObject m_LupyBuyBtn;

    public GameObject m_LeftBtn;
    public GameObject m_RightBtn;

    public UISprite m_ItemSprite;
    public UILabel m_title;
    public UILabel m_textLabel;
    public UILabel m_CountLabel;
    
    public UILabel m_CoinLabel;
    public UILabel m_LupyLabel;

    /// <summary>
    /// Purchase callback: the bool is true for lupy and false for coin, and the int is the
    /// quantity. It is cleared whenever the panel closes.
    /// </summary>
    public Action<bool, int> action;

    /// <summary>
    /// Quantity being bought, reset to 1 on every open and never stepped below 1.
    /// </summary>
    private int m_iCount;
    private int m_iBaseLupy;
    private int m_iBaseCoin;
    /// <summary>
    /// Direction of the held arrow: 0 for none, 1 to decrease, 2 to increase. UpdateCount reads it
    /// on every tick.
    /// </summary>
    private int m_iEventIdx;

    /// <summary>
    /// Upper limit for increasing the count. The item overload sets 999 and the upgrade overloads
    /// set the number of levels left.
    /// </summary>
    public int MaxValue = 0;

    private static BuyPopup openThis(bool isCount = true)
    {
        // Count-based purchases open the quantity panel, and single purchases open the
        // BuyPopUpPanelNotCount panel.
        BasePanel newPanel = SingletonObject<UIManager>.Instance.OpenPanel(isCount ? UIKey.CommonUIKey_BuyPopUpPanel : UIKey.LobbyUIKey_BuyPopUpPanelNotCount);

        if(newPanel == null)
            return null;

        // The cast gives null if the opened panel is not a BuyPopup, and every caller then returns
        // without showing anything.
        return newPanel as BuyPopup;
    }

    public static void OpenPopup(ItemInfo info, Action<bool, int> action = null)
    {
        BuyPopup panel = openThis();

        if (panel == null)
            return;

        panel.OpenPopup(info.SpriteName, info.PriceByCoin, info.PriceByLupy, action);

        // The localized "BuyItem" text is used as a format string with the localized item name as
        // {0}.
        panel.m_textLabel.text = string.Format(Localization.Get("BuyItem"), Localization.Get(info.Name));
        panel.MaxValue = 999;
    }
    
    public static void OpenPopup(PlayerCharacterType charType, Action<bool, int> action)
    {
        BuyPopup panel = openThis(false);
        if (panel == null)
            return;

        PlayerCharacterStats stats = Singleton<DataManager>.Instance.GetPlayerCharacterStats(charType);
        if(stats == null)
        {
            return;
        }

        // The sprite is "profile_" plus the lowercased enum name, and the prices are the
        // character's purchase prices.
        panel.OpenPopup(string.Format("profile_{0}", charType.ToString().ToLower()), stats.BuyPriceByCoin, stats.BuyPriceByLupy, action);
    }
    public static void OpenPopup(int weaponIdx, Action<bool, int> action)
    {
        BuyPopup panel = openThis(false);
        if (panel == null)
        {
            return;
        }

        PlayerWeaponStats stats = Singleton<DataManager>.Instance.GetPlayerWeponInfo(weaponIdx);
        if(stats == null)
        {
            return;
        }

        PlayerInfoManager info = PlayerInfoManager.Instance;
        // The sprite joins the first letter of the selected character's enum name with the weapon
        // name stripped of hyphens, so a weapon named "AB-12" contributes "AB12".
        panel.OpenPopup(string.Format("gun_{0}_{1}", info.selectedChar.ToString().Substring(0,1), stats.Name.Replace("-", string.Empty)), stats.BuyPriceByCoin, stats.BuyPriceByLupy, action);
    }

    public static void OpenPopup(PlayerCharacterType charType, int type, Action<bool, int> action)
    {
        BuyPopup panel = openThis();
        if (panel == null)
            return;

        PlayerCharacterStats stats = Singleton<DataManager>.Instance.GetPlayerCharacterStats(charType);
        if (stats == null)
        {
            return;
        }
        
        PlayerInfoManager info = PlayerInfoManager.Instance;

        // type indexes this array, so only 0, 1 and 2 are valid, and 0 selects
        // "state_up_icon_sta".
        string[] nameIdx = { "sta", "def", "spd" };

        panel.OpenPopup(string.Format("state_up_icon_{0}", nameIdx[type]), stats.LvUPPriceByCoin, stats.LvUPPriceByLupy, action);


        // The count can rise only to the levels still available: with the stat at level L, the
        // limit is MaxUpgrade minus L.
        panel.MaxValue = StaticData.MaxUpgrade - info.GetCharData(charType).GetLvByIdx(type);
    }

    public static void OpenPopup(int weaponIdx, int type, Action<bool, int> action)
    {
        BuyPopup panel = openThis();
        if (panel == null)
            return;

        PlayerWeaponStats stats = Singleton<DataManager>.Instance.GetPlayerWeponInfo(weaponIdx);
        if (stats == null)
        {
            return;
        }

        PlayerInfoManager info = PlayerInfoManager.Instance;
        // Same scheme as the character overload, with weapon stat names in index order 0 to 2.
        string[] nameIdx = { "pow", "rev", "ran" };
        panel.OpenPopup(string.Format("state_up_icon_{0}", nameIdx[type]), stats.LvUPPriceByCoin, stats.LvUPPriceByLupy, action);
        panel.MaxValue = StaticData.MaxUpgrade - info.GetWeaponData(weaponIdx).GetLvByIdx(type);
    }

    private void OpenPopup(string spriteName, int _coin, int  _lupy, Action<bool, int> _action)
    {
        gameObject.SetActive(true);

        SingletonObject<SoundManager>.Instance.PlayFX("eff_pop_n_002");
        
        m_ItemSprite.spriteName = spriteName;
        Utility.SetSpriteHeight(m_ItemSprite, 120);
        m_iEventIdx = 0;
        m_iCount = 1;
        m_iBaseCoin = _coin;
        m_iBaseLupy = _lupy;
        // A currency with a unit price of 0 gets no buy button.
        m_LupyBuyBtn.SetActive(m_iBaseLupy != 0);
        m_CoinBuyBtn.SetActive(m_iBaseCoin != 0);

        action = _action;
        
        SetPrice();
    }

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick = PressCloseBtn;
        UIEventListener.Get(m_CoinBuyBtn).onClick = PressCoinBuyBtn;
        UIEventListener.Get(m_LupyBuyBtn).onClick = PressLupyBuyBtn;

        // The arrow buttons and the count label are optional and are checked before use.
        if(m_LeftBtn)
            UIEventListener.Get(m_LeftBtn).onPress = PressLeftBtn;
        if (m_RightBtn)
            UIEventListener.Get(m_RightBtn).onPress = PressRightBtn;
    }

    void SetPrice()
    {
        if(m_CountLabel)
            m_CountLabel.text = m_iCount.ToString();
        // Totals are count times unit price, so 3 at 50 lupy shows 150.
        m_LupyLabel.text = Utility.castCashRest(m_iCount * m_iBaseLupy);
        m_CoinLabel.text = Utility.castCashRest(m_iCount * m_iBaseCoin);
    }

    void PressCloseBtn(GameObject go)
    {
        gameObject.SetActive(false);

        // Clearing the callback stops a later close or buy press from firing a stale purchase.
        action = null;
    }

    void PressLeftBtn(GameObject go, bool press)
    {
        // Press sets the direction and release sets 0 and stops the loop by name, so a quick
        // second press never leaves two loops running.
        m_iEventIdx = press ? 1 : 0;

        if(press)
            StartCoroutine("UpdateCount");
        else
            StopCoroutine("UpdateCount");
    }

    void PressRightBtn(GameObject go, bool press)
    {
        m_iEventIdx = press ? 2 : 0;

        if (press)
            StartCoroutine("UpdateCount");
        else
            StopCoroutine("UpdateCount");
    }


    /// <summary>
    /// The first step happens immediately on press, then one step every 0.2 s while the arrow is
    /// held. Holding the right arrow for one second from count 1 makes six steps, to 7 at most, and
    /// MaxValue caps the result.
    /// </summary>
    IEnumerator UpdateCount()
    {
        while(true)
        {
            switch(m_iEventIdx)
            {
                case 0:
                    // Release sets the direction to 0, which also ends the loop here if it was not
                    // already stopped.
                    yield break;
                case 1:
                    m_iCount = Mathf.Max(m_iCount - 1, 1);
                    SetPrice();
                    break;
                case 2:
                    m_iCount = Mathf.Min(m_iCount + 1, MaxValue);
                    SetPrice();
                    break;
            }
            yield return new WaitForSeconds(0.2f);
        }

    }

    /// <summary>
    /// Compares the total for the chosen currency with the player's balance. On a shortfall it
    /// shows the matching localized message, as a confirmation popup in scenes whose name contains
    /// "UI" and as a message popup elsewhere.
    /// </summary>
    bool CheckMoney(bool isLupy)
    {
        PlayerInfoManager info = PlayerInfoManager.Instance;
        bool isCheckMoney = isLupy ? info.lupy >= m_iCount * m_iBaseLupy : info.coin >= m_iCount * m_iBaseCoin;

        if (!isCheckMoney)
        {
            if(Application.loadedLevelName.Contains("UI"))
                Utility.ConfirmationPopUp(isLupy ? "lackLupy" : "LackCoin");
            else
                Utility.MessagePopUp(isLupy ? "lackLupy" : "LackCoin");
        }
        return isCheckMoney;
    }

    void PressCoinBuyBtn(GameObject go)
    {
        // The callback runs only with enough money, but the panel closes after every press either
        // way.
        if (CheckMoney(false) && action != null)
            action(false, m_iCount);
        PressCloseBtn(go);
    }

    void PressLupyBuyBtn(GameObject go)
    {
        if (CheckMoney(true) && action != null)
            action(true, m_iCount);
        PressCloseBtn(go);
    }
}
