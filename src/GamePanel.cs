/*
 * Runs the in-game HUD: movement and target buttons, item slots, distance and coin labels, and the
 * player, sub and boss HP bars. Start wires the buttons and registers small Command objects under
 * string keys in StringCommandManager, so other code can trigger HUD updates by name, and
 * OnDestroy removes them. A damage hit flashes and shakes the player info block. The sub bar
 * counts down a timed event whose end action runs when the timer expires or when a higher-ranked
 * event replaces it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Refreshes the player HP bar with the damage effect allowed, and returns false once the panel
/// reference is null.
/// </summary>
public class PlayerHPUpdateCommand : Command
{
	GamePanel m_Panel;
	
	public PlayerHPUpdateCommand (GamePanel _panel)
	{
		m_Panel = _panel;
	}
	
	public override bool Execute ()
	{
		if( m_Panel == null ) return false;
		
		m_Panel.PlayerHPUpdate(true);
		return true;
	}
}

//[보스 HP 설정]
public class BossHPAppearCommand : Command
{
	GamePanel m_Panel;
	
	public BossHPAppearCommand (GamePanel _panel)
	{
		m_Panel = _panel;
	}
	
	public override bool Execute ()
	{
		if( m_Panel == null ) return false;
		
		m_Panel.BossHPAppear();
		return true;
	}
}

/// <summary>
/// Each command below forwards to one GamePanel method and returns false when the panel reference
/// is null.
/// </summary>
public class BossHPUpdateCommand : Command
{
	GamePanel m_Panel;
	
	public BossHPUpdateCommand (GamePanel _panel)
	{
		m_Panel = _panel;
	}
	
	public override bool Execute ()
	{
		if( m_Panel == null ) return false;
		
		m_Panel.BossHPUpdate();
		return true;
	}
}

public class ReleaseSubEventCommand : Command
{
	GamePanel m_Panel;
	
	public ReleaseSubEventCommand (GamePanel _panel)
	{
		m_Panel = _panel;
	}
	
	public override bool Execute ()
	{
		if( m_Panel == null ) return false;
		
		m_Panel.ReleaseSubEvent();
		return true;
	}
}

public class KillEventCommand : Command
{
	GamePanel m_Panel;
	
	public KillEventCommand (GamePanel _panel)
	{
		m_Panel = _panel;
	}
	
	public override bool Execute ()
	{
		if( m_Panel == null ) return false;
		
		m_Panel.KillEvent();
		return true;
	}
}

/// <summary>
/// Its result tells whether the panel's sub-bar timer is still running, not whether a call
/// succeeded.
/// </summary>
public class CheckItemEventCommand : Command
{
	GamePanel m_Panel;
	
	public CheckItemEventCommand (GamePanel _panel)
	{
		m_Panel = _panel;
	}
	
	public override bool Execute ()
	{
		if( m_Panel == null ) return false;
		
		return m_Panel.isWeponEvent;
	}
}

/// <summary>
/// Shows the "good" near-kill sprite, restarts its count animation from the first frame and plays
/// the matching sound.
/// </summary>
public class GoodKillCommand : Command
{
	private GamePanel m_Panel;
	
	public GoodKillCommand (GamePanel panel)
	{
		m_Panel = panel;
	}
	
	public override bool Execute ()
	{
		if (m_Panel == null)
			return false;
		
		m_Panel.m_NearKillSprite.spriteName = "img_good";
		m_Panel.m_NearKillSprite.MakePixelPerfect ();
		
		m_Panel.m_NearKillAnimator.Play ("sp_kill_count", 0, 0.0f);
		SingletonObject<SoundManager>.Instance.PlayFX("eff_goodKill", null);
		
		return true;
	}
}

/// <summary>
/// Works like GoodKillCommand with the hard-kill sprite, animation and sound.
/// </summary>
public class HardKillCommand : Command
{
	private GamePanel m_Panel;
	
	public HardKillCommand (GamePanel panel)
	{
		m_Panel = panel;
	}
	
	public override bool Execute ()
	{
		if (m_Panel == null)
			return false;
		
		m_Panel.m_NearKillSprite.spriteName = "img_hdkill";
		m_Panel.m_NearKillSprite.MakePixelPerfect ();
		m_Panel.m_NearKillAnimator.Play ("sp_kill_count2", 0, 0.0f);
		SingletonObject<SoundManager>.Instance.PlayFX("eff_hardKill", null);
		
		return true;
	}
}

/// <summary>
/// Refreshes the count shown on every active item button.
/// </summary>
public class ActiveItemUpdateCommand : Command
{
	private GamePanel m_Panel;
	
	public ActiveItemUpdateCommand (GamePanel panel)
	{
		m_Panel = panel;
	}
	
	public override bool Execute ()
	{
		if (m_Panel == null)
			return false;

		UseItemButton[] items = m_Panel.m_ItemBtn;
		for (int i = 0; i < items.Length; ++i)
		{
			items[i].SetCount();
		}

		return true;
	}
}

public class GamePanel : BasePanel
{
	/// <summary>
	/// Start registers the commands in StringCommandManager under these keys and OnDestroy removes
	/// them, so both sides must use the same string.
	/// </summary>
	public static readonly string UpdatePlayerHPCommand = "GamePanel_PlayerHPUpdateCommand";
	public static readonly string AppearBossHPCommand = "GamePanel_BossHPAppearCommand";
	public static readonly string UpdateBossHPCommand = "GamePanel_BossHPUpdateCommand";
	public static readonly string ReleaseSubEventCommand = "GamePanel_ReleaseSubEventCommand";
	public static readonly string KillEventCommand = "GamePanel_KillEventCommand";
	public static readonly string CheckItemEventCommand = "GamePanel_CheckItemEventCommand";
	public static readonly string GoodKillCommand = "GamePanel_GoodKillCommand";
	public static readonly string HardKillCommand = "GamePanel_HardKillCommand";
	public static readonly string ActiveItemUpdateCommand = "GamePanel_ActiveItemUpdateCommand";
	
	/// <summary>
	/// Length in seconds of both the portrait shake and the red flash on damage.
	/// </summary>
	public float m_fDamageEventTime	= 0.2f;
	
	public GameObject[]		m_ArrowBtn;
	public UseItemButton[]	m_ItemBtn;
	public GameObject		m_PauseBtn;
	public UIToggle			m_ChangeTargetBtn;
	
	public UISprite			m_PlayerPicture;
	public UISprite			m_SubPicture;
	public UISprite 		m_PlayerInfoBG;
	public UISprite[]		m_PassiveItem;
	
	public UILabel	        m_MeterLabel;
	public UILabel			m_PointLabel;
	
	public UISlider			m_HPSlider;
	public UISlider			m_SubHPSlider;
	public UISlider			m_BossHPSlider;
	
	PlayerBehaviour			m_Player;
	
	/// <summary>
	/// A CameraShake that Start adds to the portrait's parent, used here to shake the player info
	/// block rather than the camera.
	/// </summary>
	CameraShake				m_PlayerInfoShake;
	
	/// <summary>
	/// True while DamageEvent runs, so a hit during the flash neither restarts it nor starts a new
	/// shake.
	/// </summary>
	bool					m_isEventLock;
	/// <summary>
	/// Number of red-and-back flashes per damage event.
	/// </summary>
	public int				m_iColorEventCount	= 5;
	public float			m_fShakeScale	= 0.8f;
	
	/// <summary>
	/// m_totalTime holds the full sub-bar duration and m_subTime the part left; their ratio drives
	/// the sub-bar slider.
	/// </summary>
	float					m_totalTime;
	float					m_subTime;
	SubBarEventType			m_subEventType;
	
	public Animator			m_KillAnimator;
	public UILabel			m_KillLabel;
	public TweenScale		m_ChangeTargetTween;

	public bool isWeponEvent
	{
		get{
			return m_subTime > 0 ;
		}
	}
	
	Vector3 m_TouchDownPos;
	
	public UISprite			m_NearKillSprite;
	public Animator			m_NearKillAnimator;
	
	void Start ()
	{
		m_Player = SingletonObject<InGameManager>.Instance.Player;
		m_PlayerPicture.spriteName = string.Format("profile_{0}", SingletonObject<InGameManager>.Instance.m_CharType.ToString().ToLower());
		
		// With the defaults, 0.2 / 3 gives about 0.067 seconds between shake steps.
		m_PlayerInfoShake = m_PlayerPicture.transform.parent.gameObject.AddComponent<CameraShake>();
		m_PlayerInfoShake.m_fShakeScale = m_fShakeScale;
		m_PlayerInfoShake.ShakeInterval = m_fDamageEventTime / 3.0f;
		
		// The arrow buttons report both press and release, which start and stop the player's
		// movement.
		UIEventListener.Get(m_ArrowBtn[0]).onPress = PressLeftMove;
		UIEventListener.Get(m_ArrowBtn[1]).onPress = PressRightMove;

		List<int> items = PlayerInfoManager.Instance.equipActiveItemList;
		for (int i = 0; i < m_ItemBtn.Length; ++i)
		{
			// The tag is the button's index as a string.
			m_ItemBtn[i].tag = i.ToString();
			// Slots beyond the equipped list get 0, and so do all slots when the list is null.
			if (items != null && i < items.Count) {
				m_ItemBtn[i].init(items[i]);
			}else {
				m_ItemBtn[i].init(0);
			}
		}

		items = PlayerInfoManager.Instance.equipPassiveItemList;
		for (int i = 0; i < m_PassiveItem.Length; ++i)
		{
			// Extra passive slots are hidden; a slot whose item info is missing is skipped and
			// left unchanged.
			if (i < items.Count) {
				ItemInfo? info = Singleton<DataManager>.Instance.GetItemInfo(items[i]);
				if (!info.HasValue) {
					continue;
				}

				m_PassiveItem[i].spriteName = info.Value.SpriteName;
				Utility.SetSpriteWidth(m_PassiveItem[i],64);
			}else {
				m_PassiveItem[i].gameObject.SetActive(false);
			}
		}
		
		
		UIEventListener.OnClickEvent(m_PauseBtn, PressPause);
		UIEventListener.OnClickEvent(m_ChangeTargetBtn.gameObject, PressChangeTargetBtn);
		
		StringCommandManager SCManager = Singleton<StringCommandManager>.Instance;
		
		SCManager.Add(UpdatePlayerHPCommand, new PlayerHPUpdateCommand(this));
		SCManager.Add(AppearBossHPCommand, new BossHPAppearCommand(this));
		SCManager.Add(UpdateBossHPCommand, new BossHPUpdateCommand(this));
		
		SCManager.Add(ReleaseSubEventCommand, new ReleaseSubEventCommand(this));
		SCManager.Add(KillEventCommand, new KillEventCommand(this));
		SCManager.Add(CheckItemEventCommand, new CheckItemEventCommand(this));
		SCManager.Add(GoodKillCommand, new GoodKillCommand(this));
		SCManager.Add(HardKillCommand, new HardKillCommand(this));
		SCManager.Add(ActiveItemUpdateCommand, new ActiveItemUpdateCommand(this));
		
		// Sets the HP bar to the current value without the damage effect.
		PlayerHPUpdate(false);
		
		// Starting the out animation at its end puts the kill counter in its hidden state.
		m_KillAnimator.Play("kill_count_out",0,1);

		if (!PlayerInfoManager.Instance.isTutorialComplete && !PlayerInfoManager.Instance.isTutorialComplete)
		{
			SingletonObject<UIManager>.Instance.OpenPanel("TutorialPanel", null);
		}

		// The tween pulses the target button from scale 1 to 1.5 in 0.3 seconds; only ChangeTarget
		// plays it.
		m_ChangeTargetTween.enabled = false;
		m_ChangeTargetTween.from = Vector3.one;
		m_ChangeTargetTween.to = Vector3.one * 1.5f;
		m_ChangeTargetTween.duration = 0.3f;
	}
	
	void OnDestroy ()
	{
		// Removes every command added in Start, so the manager keeps no commands pointing at a
		// destroyed panel.
		StringCommandManager SCManager = Singleton<StringCommandManager>.Instance;
		
		SCManager.Remove(UpdatePlayerHPCommand);
		SCManager.Remove(AppearBossHPCommand);
		SCManager.Remove(UpdateBossHPCommand);
		SCManager.Remove(ReleaseSubEventCommand);
		SCManager.Remove(KillEventCommand);
		SCManager.Remove(CheckItemEventCommand);
		SCManager.Remove(GoodKillCommand);
		SCManager.Remove(HardKillCommand);
		SCManager.Remove(ActiveItemUpdateCommand);
	}
	
	void PressLeftMove (GameObject go, bool _press)
	{
		if( _press )
			m_Player.LeftMove();
		else
			m_Player.LeftRelease();
	}
	
	void PressRightMove (GameObject go, bool _press)
	{
		if( _press )
			m_Player.RightMove();
		else
			m_Player.RightRelease();
	}
	
	void PressChangeTargetBtn(GameObject go)
	{	
		ChangeTarget();
	}

	void ChangeTarget ()
	{
		// Passes the toggle's state to the player, then restarts the pulse from the beginning.
		SingletonObject<InGameManager>.Instance.Player.TargetUpAndDown(m_ChangeTargetBtn.value);
		m_ChangeTargetTween.ResetToBeginning();
		m_ChangeTargetTween.PlayForward();
	}
	
	void PressPause (GameObject go)
	{
		SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_PausePanel, null);
	}
	
	void Update ()
	{
		// The distance label updates only while shown; BossHPAppear hides it during a boss fight.
		if (m_MeterLabel.gameObject.activeSelf) {
			if (!SingletonObject<ItemManager>.Instance.IsBounsEvent)
			{
				// "#,##0" rounds and groups digits, so 12345.6 becomes "12,346M"; during a bonus
				// event the item manager's Z position is also subtracted.
				m_MeterLabel.text = string.Format("{0:#,##0}M", SingletonObject<InGameManager>.Instance.m_fAddDistance - SingletonObject<EnemyManager>.Instance.PositionZ);
			}
			else
			{
				m_MeterLabel.text = string.Format("{0:#,##0}M", (SingletonObject<InGameManager>.Instance.m_fAddDistance - SingletonObject<EnemyManager>.Instance.PositionZ - SingletonObject<ItemManager>.Instance.PositionZ));
			}
		}
		
		m_PointLabel.text = string.Format("{0:#,##0}", SingletonObject<InGameManager>.Instance.Coin);

		// A press stores the start point and the release is compared with it, which turns a
		// vertical flick into a target change.
		if (Input.GetMouseButtonDown(0)) {
			m_TouchDownPos = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0)) {
			FlickingUpDownCheck(Input.mousePosition);
		}
	}
	
	void FlickingUpDownCheck (Vector3 upPos)
	{
		// A move of at least 200 pixels is needed; up means true. Example: press at y 100 and
		// release at y 350 give 250, so the toggle becomes true, and ChangeTarget runs only if it
		// was false.
		float commonValue = upPos.y - m_TouchDownPos.y;
		
		if( Mathf.Abs(commonValue) < 200 )
			return ;
		
		bool valueState = commonValue > 0;
		
		if( valueState == m_ChangeTargetBtn.value )
			return ;
		
		m_ChangeTargetBtn.value = valueState;
		
		ChangeTarget();
	}
	
	public void PlayerHPUpdate (bool isShake = true)
	{
		float hpPercent = SingletonObject<InGameManager>.Instance.Player.GetInfo.GetHPPercent;
		
		// The effect runs only when HP went down, that is, when the slider still shows more than
		// the new value.
		if( isShake && m_HPSlider.value > hpPercent && !m_isEventLock ){
			StartCoroutine(DamageEvent());
			
			m_PlayerInfoShake.StartShake(m_fDamageEventTime);
		}
		
		m_HPSlider.value = hpPercent;
	}
	
	IEnumerator DamageEvent()
	{
		m_isEventLock	= true;
		
		// With the defaults, each half-flash lasts 0.2 / (5 * 2) = 0.02 seconds.
		float fEventTime = m_fDamageEventTime / (m_iColorEventCount * 2f);
		
		int eventCount = 0;
		float beforeTime = Time.time;
		
		bool isRed = true;
		
		// notRedColor is (0.4, 1, 1, 0.4); subtracting it drains green and blue fastest, tinting
		// the background red, and adding it back reverses that.
		Color notRedColor = Color.white - Color.red * 0.6f;
		
		// Here localScale is the player info block's scale; it grows while turning red, shrinks on
		// the way back, and is restored at the end.
		Vector3 baseScale = m_PlayerInfoShake.localScale;
		
		while( eventCount < m_iColorEventCount ){
			yield return null;
			
			float deltaTime = Time.time - beforeTime;
			beforeTime += deltaTime;
			
			float eventValue = Time.deltaTime / fEventTime;
			
			if( isRed ){
				m_PlayerInfoBG.color -= notRedColor * eventValue;
				m_PlayerInfoShake.localScale += Vector3.one * deltaTime;
				
				// A half-flash ends when green passes below 0 or above 1, and a full cycle is
				// counted once, on the way back.
				if( m_PlayerInfoBG.color.g < 0 )
					isRed = false;
			}else{
				m_PlayerInfoBG.color += notRedColor * eventValue;
				m_PlayerInfoShake.localScale -= Vector3.one * deltaTime; 
					
				if( m_PlayerInfoBG.color.g > 1 ){
					isRed = true;
					++eventCount;
				}
			}
		}
		
		// Resetting after the loop removes any overshoot in color or scale.
		m_PlayerInfoBG.color = Color.white;
		m_PlayerInfoShake.localScale = baseScale;
		
		m_isEventLock = false;
	}
	
	/// <summary>
	/// Starts or refreshes the timed sub bar. A null endAction changes nothing and returns true.
	/// Otherwise the timer is always reset to time, and the icon and end action are replaced only
	/// when eventType ranks above the running type, after the old end action runs. Returns false
	/// when replaced, true when a running event of equal or higher rank keeps its place, and false
	/// when nothing runs and eventType is not above None.
	/// </summary>
	public bool SubHPAppear (string imageName, float time , System.Action endAction, SubBarEventType eventType)
	{
		if( endAction == null ) return true;
		
		m_totalTime = m_subTime = time;
		
		bool endState = m_subEventType != SubBarEventType.None;
		
		// The countdown coroutine starts only when no event is active, so one coroutine serves
		// events that follow each other.
		if( !endState )
			StartCoroutine(SubHPDecreaseEvnet());
		
		// Ranks are the enum's integer values.
		bool repState = ((int)eventType > (int)m_subEventType);
		
		if( repState ){
			m_subEventType = eventType;
			
			if( m_endAction != null )
				m_endAction();
			
			m_endAction = endAction;
			
			m_SubPicture.spriteName = string.Format("icon_{0}", imageName.ToLower());
			
			m_SubHPSlider.gameObject.SetActive(true);
		}
		
		return repState ? false : endState;
	}
	
	public void ReleaseSubEvent ()
	{
		// Zeroing the timer lets the countdown finish on its next frame and run the end action.
		m_subTime = 0;
	}
	
	IEnumerator SubHPDecreaseEvnet ()
	{
		float beforeTime = Time.time;
		
		// Uses scaled Time.time, so the bar stops while the game's time scale is 0.
		while( m_subTime > 0 ){
			yield return null;
			
			float dtime = Time.time - beforeTime;
			beforeTime += dtime;
			
			m_subTime -= dtime;
			// For example, 3 seconds left of 10 sets the slider to 0.3.
			m_SubHPSlider.value = m_subTime / m_totalTime;
		}
		
		m_SubHPSlider.gameObject.SetActive(false);
		
		if (m_endAction != null)
			m_endAction();
		
		m_endAction = null;
		// Clearing the type lets the next SubHPAppear start a new countdown.
		m_subEventType = SubBarEventType.None;
	}
	
	public void BossHPAppear ()
	{
		// Swaps the distance label for the boss HP bar until BossHPUpdate sees the boss's HP reach
		// 0.
		m_MeterLabel.gameObject.SetActive(false);
		m_BossHPSlider.gameObject.SetActive(true);
		BossHPUpdate();
	}
	
	public void BossHPUpdate ()
	{
		m_BossHPSlider.value = SingletonObject<InGameManager>.Instance.Boss.GetInfo.GetHPPercent;
		
		if (m_BossHPSlider.value <= 0) {
			m_MeterLabel.gameObject.SetActive(true);
			m_BossHPSlider.gameObject.SetActive(false);
		}
	}
	
	public void KillEvent ()
	{
		m_KillLabel.text = SingletonObject<InGameManager>.Instance.KillCount.ToString();
		
		m_KillAnimator.Play("kill_count", 0, 0f);
		
		// Cancelling the pending call keeps the counter up for a full 0.3 seconds after the latest
		// kill.
		CancelInvoke("EndKillEvent");
		Invoke("EndKillEvent", 0.3f);
	}
	
	void EndKillEvent ()
	{
		m_KillAnimator.Play("kill_count_out");
	}
}
