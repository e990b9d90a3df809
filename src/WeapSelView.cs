/*
 * Weapon carousel for the selected character. Weapon ids for a character are consecutive from
 * PlayerFirstWeapon, so sprite i stands for weapon start + i. Centering a sprite (OnCenter)
 * updates centerWeapon, the arrows and the stat panel. The buy button equips the centered weapon
 * if it is owned, otherwise it opens BuyPopup with the panel's accept handler. UpdateInfo recolors
 * the sprites and refocuses on selectedWeapon. SetSprite assigns sprite names, then calls
 * UpdateInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeapSelView : BaseSelectView
{

	#region Variables (UI in Inspetor)
	public UISprite[] m_WeaponSprites;
	public WeaponState state;
	#endregion
	// Use this for initialization
	void Start()
	{
		// One page per weapon sprite.
		MaxPage = m_WeaponSprites.Length;
        PlayerInfoManager playerInfoManager = PlayerInfoManager.Instance;
        playerInfoManager.centerChar = playerInfoManager.selectedChar;

		for (int i = 0; i < m_WeaponSprites.Length; i++)
		{
			UIEventListener.Get(m_WeaponSprites[i].gameObject).onPress = PressView;
		}

        UpdateInfo();
	}

	protected override void OnCenter(GameObject go)
	{
		// Runs only when stopStat is true and clears it, so each set of the flag allows one pass.
		if (stopStat == false)
			return;

		stopStat = false;
        PlayerInfoManager playerInfoManager = PlayerInfoManager.Instance;
        PlayerWeaponType weapType = PlayerInfoManager.ToWeapongType(go.name);
        // Example: if PlayerFirstWeapon returns 20 and weapType casts to 1, centerWeapon becomes
        // 21 and m_iCurrentIdx 1.
        playerInfoManager.centerWeapon = Singleton<DataManager>.Instance.PlayerFirstWeapon(playerInfoManager.selectedChar) + (int)weapType;
		m_iCurrentIdx = (int)weapType;

        // The left arrow hides on WEAPON_LV_1 and the right arrow on WEAPON_LV_3.
        leftBtn.SetActive(weapType != PlayerWeaponType.WEAPON_LV_1);
        rightBtn.SetActive(weapType != PlayerWeaponType.WEAPON_LV_3);
        state.SetState(playerInfoManager.centerWeapon);
		SetBuyAndSelect (playerInfoManager.centerWeapon);
	}

	protected override void PressBuyBtn(GameObject go)
	{
		Debug.Log ("---WeaponSelView PressBuyBtn start---");
        PlayerInfoManager playerInfoManager = PlayerInfoManager.Instance;
        if (playerInfoManager.IsBuyWeapon(playerInfoManager.centerWeapon))
        {
            playerInfoManager.selectedWeapon = playerInfoManager.centerWeapon;
            SingletonObject<SoundManager>.Instance.PlayFX("eff_w_equip_004");
            UpdateInfo();
            panel.UpdateWeapon();
        }
        else
        {
            BuyPopup.OpenPopup(playerInfoManager.centerWeapon,panel.AcceptBuyWeapon);
        }
		Debug.Log ("---WeaponSelView PressBuyBtn end---");
	}

	public void UpdateInfo()
	{
        Debug.Log("---WeapSelView UpdateInfo start---");
        PlayerInfoManager playerInfoManager = PlayerInfoManager.Instance;
        int start = Singleton<DataManager>.Instance.PlayerFirstWeapon(playerInfoManager.selectedChar);
        // Index relative to the character's first weapon, used by UpdateScrollView.
        m_iCurrentIdx = playerInfoManager.selectedWeapon - start;
        for (int i = 0; i < m_WeaponSprites.Length; i++)
        {
            int idx = start + i;
            // Owned and selected is white, owned but not selected is white times 0.5 (alpha halved
            // too), not owned is black.
            m_WeaponSprites[i].color = playerInfoManager.IsBuyWeapon(idx) ? playerInfoManager.selectedWeapon == idx ? Color.white : Color.white * 0.5f : Color.black;
        }
		SetView ();
        state.SetState(playerInfoManager.selectedWeapon);
		SetBuyAndSelect (playerInfoManager.selectedWeapon);
		Debug.Log ("---WeapSelView UpdateInfo end---");
	}
	public void SetSprite()
	{
		Debug.Log ("---WeapSelView SetSprite start---");
        PlayerCharacterType character = PlayerInfoManager.Instance.selectedChar;
        Dictionary<int, PlayerWeaponStats> weapons = Singleton<DataManager>.Instance.PlayerWeaponDictionary;
        int i = 0;
        // Sprites are filled in dictionary enumeration order, one per weapon usable by this
        // character; the number of matches must not exceed the sprite array length.
        foreach (PlayerWeaponStats data in weapons.Values)
        {
            if (!data.equipCharacter.Contains(character.ToString()))
                continue;
            // Example: a character "Ace" with weapon "AK-47" gives "gun_A_AK47".
            m_WeaponSprites[i].spriteName = string.Format( "gun_{0}_{1}",character.ToString().Substring(0, 1), data.Name.Replace("-", string.Empty));
            Utility.SetSpriteWidth(m_WeaponSprites[i],280);
            ++i;
        }

        UpdateInfo();
		Debug.Log ("---WeapSelView SetSprite end---");
	}

	protected virtual void SetBuyAndSelect (int idx) 
	{
		base.SetBuyAndSelect (idx, true);
	}

    protected override void UpdateScrollView()
    {
        // Centers the scroll view on the sprite at the current relative index.
        view.CenterOn(m_WeaponSprites[m_iCurrentIdx].transform);
    }
}
