/*
 * Shows a single-item purchase confirmation built from either an ItemInfo or a Payment. Each
 * static OpenPopup gets the panel through UIManager and fills the shared fields with the private
 * OpenPopup. It then sets the message text and the amount color. The stored action runs only on
 * confirm, after which the panel hides and clears it; close and cancel clear it without running
 * it.
 */
using UnityEngine;
using System;

/// <summary>
/// LupyStoreItem,WeaponStoreItem,CharacterStoreItem,BooItem구매시 사용.
/// </summary>
public class BuyPopupOnlyOneType : BasePanel
{
    public GameObject m_CloseBtn;
    public GameObject m_CancelBtn;
    public GameObject m_ConfirmBtn;
    public UISprite m_ItemSprite;
    public UILabel m_title;
    public UILabel m_textLabel;
    public UILabel m_AmountLabel;

    /// <summary>
    /// Callback for the currently open popup; it is replaced on every open and reset to null
    /// whenever the popup hides.
    /// </summary>
    public Action action;


    /// <summary>
    /// Returns null when UIManager opens no panel or the panel is another type, so callers return
    /// without showing anything.
    /// </summary>
    private static BuyPopupOnlyOneType openThis()
    {
        BasePanel panel = SingletonObject<UIManager>.Instance.OpenPanel(UIKey.CommonUIKey_BuyPopUpByOneTypePanel, null);
        if (null == panel)
            return null;

        BuyPopupOnlyOneType popUp = panel as BuyPopupOnlyOneType;
        if (null == popUp)
            return null;

        return popUp;
    }

    public static void OpenPopup(ItemInfo info, Action action)
    {
        BuyPopupOnlyOneType popUp = openThis();
        if (null == popUp)
            return;

        // The shared setup runs first; the message and amount color are set after it.
        popUp.OpenPopup(info.SpriteName, info.Amount, action);

        popUp.m_textLabel.text = string.Format(Localization.Get("BuyItem"), 
            string.Format("{0}{1}", (info.type == ItemType.CoinItem ? Localization.Get("Coin") : Localization.Get("Bullet")), info.Amount));

        popUp.m_AmountLabel.color = info.effectType == ItemEffectType.Coin ? FontColor.CoinColor : FontColor.DefaultColor;
        
    }

    public static void OpenPopup(Payment info, Action action)
    {
        BuyPopupOnlyOneType popUp = openThis();
        if (null == popUp)
            return;

        // The sprite name comes from the payment index, so idx 3 gives "c_lupy_02". The name is
        // passed so the amount label can show it when Amount is 0.
        popUp.OpenPopup(string.Format("c_lupy_0{0}", (info.idx - 1)), info.Amount, action, info.Name);
        // A zero amount hides the sprite and shows the item-payment wording below.
        popUp.m_ItemSprite.gameObject.SetActive(0 != info.Amount);
        string price = string.Format("¥{0}", info.Price);

        popUp.m_textLabel.text =
            info.Amount > 0
            ? string.Format(Localization.Get("BuyPaymentByLupy"), price, info.Amount)
            : string.Format(Localization.Get("BuyPaymentByItem"), price, Localization.Get(info.Name));

        popUp.m_AmountLabel.color = FontColor.LupyColor;
    }

    private void OpenPopup(string spriteName, uint amount, Action _action, string name = null)
    {
        gameObject.SetActive(true);
        SingletonObject<SoundManager>.Instance.PlayFX("eff_pop_n_002");
        m_ItemSprite.spriteName = spriteName;
        m_ItemSprite.MakePixelPerfect();

        // An amount above zero is formatted by Utility.castCashRest. Zero falls back to the name,
        // which is null for ItemInfo callers.
        m_AmountLabel.text = amount > 0 ? Utility.castCashRest(amount) : name;

        action = _action;
    }

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick = PressCloseBtn;
        UIEventListener.Get(m_CancelBtn).onClick = PressCloseBtn;
        UIEventListener.Get(m_ConfirmBtn).onClick = PressConfirmBtn;
    }

    private void PressCloseBtn(GameObject go)
    {
        gameObject.SetActive(false);
        action = null;
    }

    private void PressConfirmBtn(GameObject go)
    {
        if (null != action)
            action();

        PressCloseBtn(go);
    }
}
