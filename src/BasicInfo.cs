/*
 * Shows the lobby header: level, exp bar, character icon, bullet count with recharge timer, and
 * the lupy and coin balances. Awake caches PlayerInfoManager. Start seeds the last shown balances,
 * wires the buttons, fills the exp bar and sets up the pulse tweens. UpdateInfo starts one
 * coroutine per currency that counts its label from the last shown value to the current one,
 * pulsing only on increases. Update redraws the bullet icons and the timer label every frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 로비 화면 상단 영역의 정보.
/// </summary>
public class BasicInfo : BasePanel
{
	public UILabel expLabel;
	public UILabel lvLabel;
	public UILabel scoreLabel;
	public UILabel lupyLabel;
	public UILabel coinLabel;
	public UILabel timeLabel;
	public UISlider expSlider;
	
	public UISprite[] bulletSprites;
	public UISprite charIcon;
	
	public UISprite m_LvSprite;
	
	public GameObject m_RankRewardBtn;
	public GameObject buyLupyBtn;
	public GameObject buyCoinBtn;
	
	private PlayerInfoManager m_userInfo;
	
	private TweenScale m_CoinScale;
	private TweenScale m_LupyScale;
	
	private uint m_iLupy;
	private uint m_iCoin;
	
	void Awake()
	{
		m_userInfo = PlayerInfoManager.Instance;
	}
	
	void Start()
	{
		m_LvSprite.spriteName = string.Format("lv_{0:00}", m_userInfo.level);
		this.lvLabel.text = 
			string.Format("LV {0}", this.m_userInfo.level);
		
		m_iLupy = m_userInfo.lupy;
		m_iCoin = m_userInfo.coin;
		
		// This runs before the tweens are fetched below. It works only because m_iLupy and m_iCoin
		// were just set to the current values, so both coroutines stop at their equality check and
		// never touch the still-null tween.
		UpdateInfo();
		
		UIEventListener.Get(buyLupyBtn).onClick = PressBuyLupy;
		UIEventListener.Get(buyCoinBtn).onClick = PressBuyCoin;
				
		UIEventListener.OnClickEvent(this.m_RankRewardBtn, 
			PressRankRewardBtn);
		
		UserLevelData levelData = 
			Singleton<DataManager>.Instance.GetLevelData(m_userInfo.level);
		
		// Without level data only the exp bar is skipped; the tween setup below still runs.
		if(levelData != null)
		{
			// Progress within the level is total exp minus the level's starting exp. For example,
			// exp 1250 with levelData.exp 1000 and nextExp 500 gives 250/500 = 0.5, shown as
			// "50%".
			uint Exp = m_userInfo.exp - levelData.exp;
			
			expSlider.value = (float)Exp/(float)levelData.nextExp;
			expLabel.text = string.Format("{0:#0}%", expSlider.value*100);
		}
		
		m_CoinScale = coinLabel.GetComponent<TweenScale>();
		m_LupyScale = lupyLabel.GetComponent<TweenScale>();
		
		// The tweens stay disabled until CountIEnumerator plays them: a 0.3 s scale from 1 to 1.2.
		m_CoinScale.enabled = 
			m_LupyScale.enabled =
				false;
		
		m_CoinScale.duration = 
			m_LupyScale.duration = 0.3f;
		
		m_CoinScale.from = 
			m_LupyScale.from = 
				Vector3.one;
		
		m_CoinScale.to = 
			m_LupyScale.to = 
				Vector3.one * 1.2f;
		
		m_CoinScale.value = 
			m_LupyScale.value = 
				Vector3.one;
	}
	
	void Update()
	{
		if(this.m_userInfo.currentBulletCount < 
			this.m_userInfo.MaxBulletCount)
		{
			// chargeTime is truncated to whole seconds and shown as m:ss, so 125 becomes "2:05".
			int count = (int)m_userInfo.chargeTime;
				
			this.timeLabel.text = 
				string.Format("{0}:{1:00}", count / 60, count % 60);
			
			this.SetBulletImage(
				PlayerInfoManager.Instance.currentBulletCount);
		}
		else
		{
			// At or above max, the icons are redrawn only while the last one still shows the
			// background sprite, which means once after the bullets fill rather than every frame.
			if(this.bulletSprites[bulletSprites.Length - 1].spriteName.
				Contains("bg"))
			{
				this.SetBulletImage(
					PlayerInfoManager.Instance.currentBulletCount);
			}
			
			// Bullets beyond the maximum are shown as "+ n".
			int more = 
				m_userInfo.currentBulletCount - m_userInfo.MaxBulletCount;
			
			if(more == 0)
				this.timeLabel.text = "MAX";
			else
				this.timeLabel.text = string.Format("+ {0}", more);
		}
	}
	
	/// <summary>
	/// 총알 아이콘을 n개만큼 채움.
	/// </summary>
	/// <param name="n">채울 개수.</param>
	private void SetBulletImage(int n)
	{
		// Fills the first n of five icons, so bulletSprites needs at least five entries; any n of
		// 5 or more fills them all.
		for(int i=0; i<5; ++i)
			bulletSprites[i].spriteName = 
				i < n ? "c_bullet" : "c_bullet_bg";
	}
	
	/// <summary>
	/// 루피와 코인을 갱신.
	/// </summary>
	public void UpdateInfo()
	{
		StartCoroutine(CountIEnumerator(
			lupyLabel, m_LupyScale, m_userInfo.lupy, true));
		
		StartCoroutine(CountIEnumerator(
			coinLabel, m_CoinScale, m_userInfo.coin, false));
	}
	
	private IEnumerator CountIEnumerator(
		UILabel label, TweenScale ts, uint targetCount, bool isLupy)
	{
		// Counting starts from the value this coroutine last finished on, not from the label text.
		uint nowCount = isLupy ? m_iLupy : m_iCoin;

		if(nowCount == targetCount)
		{
			label.text = Utility.castCashRest(targetCount);			
			yield break;
		}
			
		// Only increases play the scale pulse.
		bool isUP = targetCount > nowCount;
			
		if(isUP)
		{
			ts.ResetToBeginning();
			ts.PlayForward();
		}
			
		uint interval =
			isUP? targetCount - nowCount : nowCount - targetCount;
			
		// Each frame steps a tenth of the gap, with a minimum of 1. Going from 1000 to 1537, the
		// step is 53; after ten frames the value reaches 1530, and the eleventh frame overshoots
		// and is clamped to 1537.
		interval = (uint)(interval * 0.1f);
		interval = interval == 0 ? 1 : interval;
			
		while(targetCount != nowCount)
		{
			yield return null;
			nowCount = isUP ? nowCount + interval : nowCount - interval;
				
			// Clamps any overshoot so the loop ends exactly on the target.
			if(isUP ? nowCount > targetCount : nowCount < targetCount)
				nowCount = targetCount;
					
			label.text = Utility.castCashRest(nowCount);
		}
			
		// The stored value changes only when counting finishes. A second UpdateInfo during a count
		// therefore starts again from the old stored value, with both coroutines writing the same
		// label.
		if(isLupy) m_iLupy = nowCount; 
		else m_iCoin = nowCount;
			
		label.text = Utility.castCashRest(targetCount);
			
		yield break;
	}
	
	/// <summary>
	/// 캐릭터에 맞는 이미지로 변경.
	/// </summary>
	public void SetCharInfo()
	{
		Debug.Log("---BasicInfo SetCharInfo() start---");
		// The sprite name is "pic_" plus the lower-cased enum name of selectedChar.
		charIcon.spriteName = string.Format("pic_{0}", 
			this.m_userInfo.selectedChar.ToString().ToLower());
		Debug.Log("---BasicInfo SetCharInfo() end---");
	}
	
	private void PressRankRewardBtn(GameObject go)
	{	
		SingletonObject<UIManager>.Instance.
			OpenPanel(UIKey.LobbyUIKey_RankingPopupPanel, null);
	}
	
	private void PressBuyLupy(GameObject go)
	{
		SingletonObject<LobbyManager>.Instance.SetToggle(ShopType.Lupy);
		
	}
	
	private void PressBuyCoin(GameObject go)
	{
		SingletonObject<LobbyManager>.Instance.SetToggle(ShopType.Coin);
	}
}
