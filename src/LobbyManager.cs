/*
 * Drives the lobby UI as a state machine over LobbyState. curPanel is the main panel, either lobby
 * or ready, and curTapPanel is the overlay shown on top of it. Every Show and Close method saves
 * the old curState into preState before changing it, which lets BackState undo one step on the
 * Android back key. Start wires the buttons and opens the tutorial or the daily reward. The start
 * button works in two presses: the first opens the ready panel, the second asks the network to
 * charge bullets or start the game, guarded once by bStart.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyManager : SingletonObject<LobbyManager>
{
    #region Variables (UI in Inspector)
    /// <summary>
    /// PressStartBtn sets the backing flag to block repeated starts; this setter is the only other
    /// writer.
    /// </summary>
    public bool isStart { get { return bStart; } set { bStart = value; } }
    /// <summary>
    /// preState is read only by BackState, to tell whether TabReady was entered from SubItem.
    /// </summary>
    private LobbyState curState;
    private LobbyState preState;
    /// <summary>
    /// curPanel stays visible under a tab; curTapPanel is whatever UpdateTapPanel last showed, or
    /// null.
    /// </summary>
    private BaseLobbyPanel curPanel;
    private BaseLobbyPanel curTapPanel;

    //툴 바 버튼

    public UIToggle upgradeBtn;
    public UIToggle shopBtn;
    public UIToggle chargeBtn;
    public UIToggle settingBtn;
    public GameObject m_BulletBtn;

    public UIButton startBtn;
    public UIButton closeReadyBtn;
    public GameObject[] m_BulletEffects;

    //기본정보 판넬
    public BasicInfo basicInfo;
    //서브 아이템 팝업
    public PopupSubItem popupSubItems;
    public ConfirmationPopup popupBasic;
    public MessagePopup popup01;
    //UI 판넬 종류
    public Lobby lobbyPanel;
    public GameReady readyPanel;
    public Upgrade upgradePanel;
    public Shop shopPanel;
    public Charge chargePanel;
    public Setting settingPanel;

    /// <summary>
    /// TabLobby and TabReady mean a tab is open over the lobby or ready panel; SubItem means the
    /// item popup is open over the ready panel.
    /// </summary>
    private enum LobbyState
    {
        Lobby,
        Ready,
        TabLobby,
        TabReady,
        SubItem
    }
    #endregion
    private bool bStart;

    /// <summary>
    /// Real-time seconds between activating each bullet effect object.
    /// </summary>
    public float m_fBulletIntervalTIme = 0.08f;
    #region Data
    /// <summary>
    /// The empty override keeps the base class Awake from running for this object.
    /// </summary>
    protected override void Awake()
    {
    }
    #endregion
    // Use this for initialization
    void Start()
    {
        Debug.Log("*****LobbyManager Start() start*****");
        curState = LobbyState.Lobby;
        preState = LobbyState.Lobby;
        curPanel = lobbyPanel;
        curTapPanel = null;
        UIEventListener.OnClickEvent(upgradeBtn.gameObject,PressUpgradeBtn);
		UIEventListener.OnClickEvent(shopBtn.gameObject,PressShopBtn);
		UIEventListener.OnClickEvent(chargeBtn.gameObject,PressChargeBtn);
		UIEventListener.OnClickEvent(settingBtn.gameObject,PressSettingBtn);
        UIEventListener.OnClickEvent(m_BulletBtn, PressBulletBtn);
		UIEventListener.Get(startBtn.gameObject).onClick = PressStartBtn;
		UIEventListener.Get(closeReadyBtn.gameObject).onClick = PressCloseReadyBtn;
        SetStartButton(false);
        // The tutorial takes precedence; the daily reward opens only after the tutorial is
        // complete and isAttend is true.
        if (PlayerInfoManager.Instance.isTutorialComplete == false)
        {
            SingletonObject<UIManager>.Instance.OpenPanel("TutorialPanel");
        }
        else if (PlayerInfoManager.Instance.isAttend == true)
        {
            SingletonObject<UIManager>.Instance.OpenPanel(UIKey.LobbyUIKey_DailyReward);
        }
        Debug.Log("*****LobbyManager Start() end*****");
    }
    void Update()
    {
        // Only Android reacts here, where the Escape key reports the back button.
        if (Application.platform == RuntimePlatform.Android)
            if (Input.GetKeyDown(KeyCode.Escape))
                BackState();
    }

    /// <summary>
    /// 뒤로가기를 담당하고 있음. Update()에서 호출
    /// 다 닫으면 종료 팝업 띄우기
    /// </summary>
    private void BackState()
    {
        // The back key does nothing until the tutorial is complete.
        if (!PlayerInfoManager.Instance.isTutorialComplete)
            return;

        Debug.Log("@@@@ curState : " + curState);
        Debug.Log("@@@@ preState : " + preState);
        switch (curState)
        {
            case LobbyState.Lobby:
                OpenQuitPopup();
                break;
            case LobbyState.TabLobby:
                ShowLobby();
                break;
            case LobbyState.TabReady:
                // Example: in SubItem, SetToggle opens a shop tab and SetTabState sets preState
                // SubItem, curState TabReady; back then closes the tab and reopens the popup.
                if (preState == LobbyState.SubItem)
                {
                    CloseTabMenu();
                    ShowSubPopup();
                }
                else
                {
                    CloseTabMenu();
                    // CloseTabMenu has already moved TabReady to Ready, so these lines leave both
                    // states at Ready.
                    preState = curState;
                    curState = LobbyState.Ready;
                }
                break;
            case LobbyState.Ready:
                ShowLobby();
                break;
            case LobbyState.SubItem:
                CloseSubPopup();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 게임 종료 팝업 띄우기
    /// </summary>
    private void OpenQuitPopup()
    {
        popupBasic.OpenPopup();
        popupBasic.textLabel.text = Localization.Get("GameExit");
        // The confirmation popup quits the application only if the player accepts.
        popupBasic.action = Quite;
    }
    /// <summary>
    /// 게임 종료
    /// </summary>
    private void Quite()
    {
        Application.Quit();
    }
    #region UpdateInfo
    /// <summary>
    /// 기본정보 판넬 업데이트
    /// </summary>
    public void UpdateInfoPanel()
    {
        basicInfo.UpdateInfo();
    }
    /// <summary>
    /// 슬롯 업테이트
    /// </summary>
    public void UpdateItemSlot()
    {
        // Both the popup and the ready panel show the same slots, so both are refreshed.
        popupSubItems.UpdateItemSlot();
        readyPanel.UpdateItemSlot();
    }
    #endregion
    #region PressButton
    /// <summary>
    /// 강화 버튼 누를 시 2014-05-12
    /// </summary>
    private void PressUpgradeBtn(GameObject go)
    {
        ShowUpgrade();
    }
    /// <summary>
    /// 상점 버튼 누를 시 2014-05-12
    /// </summary>
    private void PressShopBtn(GameObject go)
    {
        ShowShop();
    }

    /// <summary>
    /// 충전버튼 누를 시 2014-05-12
    /// </summary>
    private void PressChargeBtn(GameObject go)
    {
        ShowCharge();
    }

    /// <summary>
    /// 설정버튼 누를 시 2014-05-12
    /// </summary>
    private void PressSettingBtn(GameObject go)
    {
        ShowSetting();
    }

    private void PressBulletBtn(GameObject go)
    {
        SetToggle(ShopType.Bullet);
    }
    #endregion
    #region showTapMenu
    /// <summary>
    /// 캐릭터 아이템 무기 충전 패널 간 이동 2014-05-08
    /// </summary>
    /// <param name="panel"> 상태에 따른 베이스 로비 패널</param>
    private void UpdateTapPanel(BaseLobbyPanel panel)
    {
        // Hides the previous overlay before showing the new one; passing null just clears it.
        if (curTapPanel != null)
        {
            curTapPanel.HidePanel();
        }

        curTapPanel = panel;

        if (curTapPanel != null)
        {
            curTapPanel.ShowPanel();
        }
    }

    #endregion

    /// <summary>
    /// 로비패널 활성화
    /// </summary>
    public void ShowLobby()
    {
        Debug.Log("---LobbyManager ShowLobby start---");
        // Hides the old main panel unless it is already the lobby; the lobby panel is shown either
        // way.
        if (curPanel != lobbyPanel)
            curPanel.HidePanel();
        curPanel = lobbyPanel;
        lobbyPanel.ShowPanel();
        UpdateTapPanel(null);
        // CloseTabMenu dereferences the active toggle in group 1, so it is only called when one is
        // active.
        if (UIToggle.GetActiveToggle(1) != null)
            CloseTabMenu();
        SetStartButton(false);
        
        preState = curState;
        curState = LobbyState.Lobby;
        Debug.Log("---LobbyManager ShowLobby end---");
    }

    /// <summary>
    /// 강화, 상점, 충전, 설정 활성화 2014-05-08
    /// </summary>
    private void SetTabState()
    {
        // From Lobby or TabLobby a tab counts as TabLobby; from Ready, TabReady or SubItem it
        // counts as TabReady.
        preState = curState;

        if (curState == LobbyState.Lobby || curState == LobbyState.TabLobby)
        {
            curState = LobbyState.TabLobby;
        }
        else
        {
            curState = LobbyState.TabReady;
        }
        SetStartButton(false);
    }

    /// <summary>
    /// 강화 판넬 show 2014-05-09
    /// </summary>
    public void ShowUpgrade()
    {
        Debug.Log("---LobbyManager ShowUpgrade start---");

        // Setting the toggle selects this tab's button.
        upgradeBtn.value = true;

        UpdateTapPanel(upgradePanel);
        // The main panel is hidden while this tab is shown; CloseTabMenu shows it again.
        curPanel.HidePanel();

        SetTabState();
        Debug.Log("---LobbyManager ShowUpgrade end---");
    }

    /// <summary>
    /// 상점 판넬 show 2014-05-09
    /// </summary>
    public void ShowShop(int? idx = null)
    {
        Debug.Log("---LobbyManager ShowShop start---");

        shopBtn.value = true;

        UpdateTapPanel(shopPanel);
        curPanel.HidePanel();

        SetTabState();

        //0 : 액티브, 1: 패시브, 2: 총알
        if (idx.HasValue)
        {
            // The index picks a page inside the shop panel.
            shopPanel.SetToggle((int)idx);
        }
        Debug.Log("---@@ " + popupSubItems.isOpen +"@@---");

        Debug.Log("---LobbyManager ShowShop end---");
    }
    /// <summary>
    /// 베이스 충전판넬 show 2014-05-09
    /// </summary>
    public void ShowCharge(int? idx = null)
    {
        Debug.Log("---LobbyManager ShowCharge() start---");
        chargeBtn.value = true;

        UpdateTapPanel(chargePanel);
        curPanel.HidePanel();

        SetTabState();

        //0 : 루피, 1 : 코인
        if (idx.HasValue)
        {
            chargePanel.SetToggle((int)idx);
        }
        Debug.Log("---LobbyManager ShowCharge() end---");
    }



    /// <summary>
    /// 세팅 판넬 show 2014-05-09
    /// </summary>
    private void ShowSetting()
    {
        Debug.Log("---LobbyManager ShowSetting() start---");

        settingBtn.value = true;

        UpdateTapPanel(settingPanel);
        // Unlike the other tabs, settings keeps the main panel shown.
        curPanel.ShowPanel();

        SetTabState();
        Debug.Log("---LobbyManager ShowSetting() end---");
    }

    /// <summary>
    /// 게임 레디 판넬 show 2014-05-09
    /// </summary>
    public void ShowGameReady()
    {
        Debug.Log("---LobbyManager ShowGameReady() start---");
        if (UIToggle.GetActiveToggle(1) != null)
            CloseTabMenu();
        // The start button now reads "GameStart", so the next press starts the game.
        SetStartButton(true);

        if (curPanel != readyPanel)
        {
            curPanel.HidePanel();
        }
        curPanel = readyPanel;

        readyPanel.ShowPanel();
        UpdateTapPanel(null);

        preState = curState;
        curState = LobbyState.Ready;
        Debug.Log("---LobbyManager ShowGameReady() end---");
    }

    /// <summary>
    /// 아이템 선택 서브 팝업 Show
    /// </summary>
    public void ShowSubPopup()
    {
        Debug.Log("---LobbyManager ShowSubPopup() start---");
        // The popup is shown as the overlay, so a later UpdateTapPanel call replaces it.
        readyPanel.ShowPanel();
        UpdateTapPanel(popupSubItems);
        preState = curState;
        curState = LobbyState.SubItem;
        Debug.Log("---@@ " + popupSubItems.isOpen + " @@---");

        Debug.Log("---LobbyManager ShowSubPopup() end---");
    }

    public void CloseSubPopup()
    {
        preState = curState;
        curState = LobbyState.Ready;
        // Clearing isOpen stops CloseTabMenu from reopening the popup.
        popupSubItems.isOpen = false;
        popupSubItems.HidePanel();
        readyPanel.UpdateItemSlot();
    }

    /// <summary>
    /// 왼쪽 상점 버튼 클릭 시 토글 메뉴 활성화
    /// </summary>
    public void SetToggle(ShopType type)
    {
        // Active, passive and bullet open shop pages 0, 1 and 2; coin and lupy open charge pages 1
        // and 0.
        switch (type)
        {
            case ShopType.ActiveItem:
                ShowShop(0);
                break;
            case ShopType.PassiveItem:
                ShowShop(1);
                break;
            case ShopType.Coin:
                ShowCharge(1);
                break;
            case ShopType.Bullet:
                ShowShop(2);
                break;
            case ShopType.Lupy:
                ShowCharge(0);
                break;
            default:
                break;
        }
        // HidePanel leaves isOpen set, so closing the tab later brings the popup back.
        popupSubItems.HidePanel();
        SetStartButton(false);
    }

    /// <summary>
    /// 하단 메뉴 닫기 (토글 초기화)
    /// </summary>
    public void CloseTabMenu()
    {
        Debug.Log("---LobbyManager CloseTabMenu() start---");
        Debug.Log("---@@" + curState + "@@---");
        UpdateTapPanel(null);
        curPanel.ShowPanel();
        // A popup that SetToggle hid is reshown as the tab closes.
        if (popupSubItems.isOpen == true)
            popupSubItems.ShowPanel();
        UIToggle.GetActiveToggle(1).value = false;
        // A tab over the ready panel returns to Ready with the start label; any other state
        // returns to Lobby.
        if (curState == LobbyState.TabReady)
        {
            SetStartButton(true);
            preState = curState;
            curState = LobbyState.Ready;
        }
        else
        {
            SetStartButton(false);
            preState = curState;
            curState = LobbyState.Lobby;
        }
        Debug.Log("---@@" + curState + "@@---");
        Debug.Log("---LobbyManager CloseTabMenu() end---");
    }

    /// <summary>
    /// 게임 준비 닫기 버튼 2014-05-09
    /// </summary>
    public void PressCloseReadyBtn(GameObject go)
    {
        Debug.Log("---LobbyManager PressCloseReadyBtn() start---");
        ShowLobby();

        Debug.Log("---LobbyManager PressCloseReadyBtn() end---");
    }

    /// <summary>
    /// 게임 시작 버튼 2014-05-09
    /// </summary>
    public void PressStartBtn(GameObject go)
    {
        Debug.Log("---LobbyManager PressStartBtn() start---");
        // Outside Ready the press only opens the ready panel; the game starts on a press made in
        // Ready.
        if (curState != LobbyState.Ready)
        {
            ShowGameReady();
            SingletonObject<SoundManager>.Instance.PlayFX("eff_btn_start");
        }
        else
        {
			// bStart turns duplicate presses into no-ops once a start request is sent.
			if (bStart == true)
				return;

            bStart = true;
            // Below the maximum bullet count a bullet charge request is sent instead of GameStart.
            if (PlayerInfoManager.Instance.currentBulletCount < PlayerInfoManager.Instance.MaxBulletCount)
            {
				SingletonObject<NetworkManager>.Instance.ChargeBullet(true);
			}
			else
			{
                SingletonObject<NetworkManager>.Instance.GameStart();
			}

            Debug.Log("Game start");
        }
        Debug.Log("---LobbyManager PressStartBtn() end---");
    }

    public void BulletEffect()
    {
        SingletonObject<SoundManager>.Instance.PlayFX("eff_laun_gun_03_001");

		// Each call adds new CameraShake components to both objects.
		CameraShake cameraShake = basicInfo.gameObject.AddComponent<CameraShake>();
		cameraShake.m_fShakeScale = 3;
		cameraShake.StartShake(1);
		cameraShake = readyPanel.gameObject.AddComponent<CameraShake>();
		cameraShake.m_fShakeScale = 3;
		cameraShake.StartShake(1);
		StartCoroutine(BulletEffectIEnumerator(m_BulletEffects, m_fBulletIntervalTIme));
	}

    private void SetStartButton(bool isReady)
    {
        if (isReady)
        {
            startBtn.GetComponentInChildren<UILabel>().text = Localization.Get("GameStart");
        }
        else
        {
            startBtn.GetComponentInChildren<UILabel>().text = Localization.Get("GameReady");
        }
    }

    private System.Collections.IEnumerator BulletEffectIEnumerator(GameObject[] effects, float intervalTime)
    {
        // Each wait uses real time, so Time.timeScale does not affect it. Example: four effects at
        // 0.08 s load the scene after about 0.32 s, because the last effect also waits.
        for (int i = 0; i < effects.Length; ++i)
        {
            effects[i].SetActive(true);
            float fNextTime = intervalTime + Time.realtimeSinceStartup;
            while (fNextTime > Time.realtimeSinceStartup)
            {
                yield return null;
            }
        }
        SingletonObject<SystemManager>.Instance.LoadScene("Game", InGameManager.LoadGameObject);
    }



    public void SetCharInterface(PlayerCharacterType type)
    {
        Debug.Log("---LobbyManager SetCharInterface() start---");
        // Only characters the player has bought update the basic info panel.
        if (!PlayerInfoManager.Instance.IsBuyChar(type))
            return;
        
        basicInfo.SetCharInfo();
		Debug.Log ("---LobbyManager SetCharInterface() end---");
    }
}
