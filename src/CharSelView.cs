/*
 * Builds a character carousel with one texture cell per playable character and keeps the centered,
 * owned and selected characters in step with it. Cell i stands for the character type at Lukas
 * plus i. Each cell is named after that type, so OnCenter can map a centered object back to its
 * type and index. Start and the buy button go through UpdateInfo, which tints cells, jumps to the
 * selected character and refreshes the stats and button. Drags and arrows go through OnCenter,
 * which only changes the centered character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharSelView : BaseSelectView
{
	private List<UITexture> m_CharSpriteList;
	public GameObject m_CharSprite;
	public CharState state;

	protected override void Awake()
	{
		base.Awake();
		// Set after base.Awake, so the loop below and the arrow clamps see three pages.
		this.MaxPage = 3;
		this.m_CharSpriteList = new List<UITexture>();
		for (int i = 0; i < this.MaxPage; i++)
		{
			GameObject charObject = Utility.InstantiateObject<GameObject>(this.m_CharSprite);
			Utility.MoveChildObject(this.view.transform, charObject.transform, true);
			// Each cell forwards presses to PressView, so dragging on a character also raises
			// stopStat.
			UIEventListener.Get(charObject).onPress = new UIEventListener.BoolDelegate(this.PressView);
			UITexture charTexture = charObject.GetComponent<UITexture>();
			if (charTexture != null)
			{
				this.m_CharSpriteList.Add(charTexture);
				// Cell index maps to consecutive enum values starting at Lukas; the name set next
				// is parsed back to the type in OnCenter.
				PlayerCharacterType playerCharacterType = (PlayerCharacterType)(i + (int)PlayerCharacterType.Lukas);
				charTexture.name = playerCharacterType.ToString();
				charTexture.mainTexture = Utility.ResourcesLoad(string.Format("{0}cha_{1}", ResourcesPath.CharacterImagePath, playerCharacterType)) as Texture;
				Utility.SetSpriteHeight(charTexture, 761);
				if (playerCharacterType == PlayerCharacterType.Alexander)
				{
					charObject.transform.eulerAngles = Vector3.back * 25f;
				}
			}
		}
	}

	private void Start()
	{
		PlayerInfoManager instance = PlayerInfoManager.Instance;
		instance.centerChar = instance.selectedChar;
		this.UpdateInfo();
	}

	protected override void OnCenter(GameObject go)
	{
		// Only centering that follows a user press or arrow is handled, and the flag is cleared so
		// the next centering needs a new press.
		if (this.stopStat)
		{
			this.stopStat = false;
			PlayerInfoManager instance = PlayerInfoManager.Instance;
			PlayerCharacterType playerCharacterType = Utility.ConvertEnum<PlayerCharacterType>(go.name);
			this.m_iCurrentIdx = (int)playerCharacterType - (int)PlayerCharacterType.Lukas;
			instance.centerChar = playerCharacterType;
			this.leftBtn.SetActive(this.m_iCurrentIdx != 0);
			this.rightBtn.SetActive(this.m_iCurrentIdx != this.MaxPage - 1);
			this.state.SetState(playerCharacterType);
			this.SetBuyAndSelect((int)playerCharacterType);
		}
	}

	protected override void PressBuyBtn(GameObject go)
	{
		Debug.Log("---CharSelView PressBuyBtn start---");
		PlayerInfoManager instance = PlayerInfoManager.Instance;
		if (instance.IsBuyChar(instance.centerChar))
		{
			instance.selectedChar = instance.centerChar;
			PlayerCharacterStats playerCharacterStats = Singleton<DataManager>.Instance.GetPlayerCharacterStats(instance.selectedChar);
			if (go != null)
			{
				// The weapon is reset to the character's first weapon only when a button object is
				// passed; a call with null switches the character but keeps the current weapon.
				instance.selectedWeapon = Singleton<DataManager>.Instance.PlayerFirstWeapon(playerCharacterStats.Name);
				instance.centerWeapon = instance.selectedWeapon;
			}
			SingletonObject<LobbyManager>.Instance.SetCharInterface(instance.selectedChar);
			this.UpdateInfo();
			this.panel.UpdateChar();
			this.panel.UpdateWeapon();
			SingletonObject<SoundManager>.Instance.PlayFX("eff_exch_002", null);
		}
		else
		{
			// An unowned character opens the purchase popup, with the panel's AcceptBuyChar
			// receiving the result.
			BuyPopup.OpenPopup(instance.centerChar, new Action<bool, int>(this.panel.AcceptBuyChar));
		}
		Debug.Log("---CharSelView PressBuyBtn end---");
	}

	public void UpdateInfo()
	{
		// Returns early if Awake has not yet built the cells.
		if (this.m_CharSpriteList == null)
		{
			return;
		}
		Debug.Log("---CharSelView UpdateInfo start---");
		PlayerInfoManager instance = PlayerInfoManager.Instance;
		this.m_iCurrentIdx = (int)instance.selectedChar - (int)PlayerCharacterType.Lukas;
		for (int i = 0; i < this.m_CharSpriteList.Count; i++)
		{
			// Unowned characters are black, the selected one full white and other owned ones
			// half-bright; the index here is the selected character, not the centered one.
			this.m_CharSpriteList[i].color = ((!instance.IsBuyChar((PlayerCharacterType)((int)PlayerCharacterType.Lukas + i))) ? Color.black : ((this.m_iCurrentIdx != i) ? (Color.white * 0.5f) : Color.white));
		}
		this.SetView();
		this.state.SetState(instance.selectedChar);
		this.SetBuyAndSelect((int)instance.selectedChar);
		Debug.Log("---CharSelView UpdateInfo end---");
	}

	protected virtual void SetBuyAndSelect(int idx)
	{
		base.SetBuyAndSelect(idx, false);
	}

	protected override void UpdateScrollView()
	{
		// Animated centering fires OnCenter, which recomputes the index from the cell name.
		this.view.CenterOn(this.m_CharSpriteList[this.m_iCurrentIdx].transform);
	}
}
