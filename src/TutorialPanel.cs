/*
 * Runs a data-driven tutorial. Each step is an entry of DataManager's TutorialInfoList, indexed by
 * the static TutorialIdx, so progress carries over when the panel is rebuilt in another scene.
 * NextStep finishes the current step, loads the next one and shows its localized title and text.
 * ObjectView then activates the matching child under m_EventTrans and places up to two focus
 * markers on it. A step's title also names a method on this object, which SendMessage invokes: for
 * "action" steps when the view opens, and for other steps when the step is left. Those step
 * methods drive the lobby and in-game managers, and several hide the panel until a coroutine calls
 * NextStep again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialPanel : BasePanel
{
    /// <summary>
    /// Index of the next child of m_EventTrans to test against the current step. It advances only
    /// after an opened child is closed in NextStep, so children are used in order, and a step with
    /// no matching child does not use one up.
    /// </summary>
    int m_iChildIdx = 0;
    public UILabel m_TitleLabel;
    public UILabel m_ContextLabel;
    public Transform m_EventTrans;
    /// <summary>
    /// True only during the first NextStep call from Start, so that call shows step TutorialIdx
    /// itself instead of incrementing past it.
    /// </summary>
    bool isStart = true;
    public BaseMonoBehaviour m_ClickFocusing;
    public BaseMonoBehaviour m_ClickFocusing2;

    /// <summary>
    /// Static, so it keeps its value when a new panel is created after a scene load. A new panel
    /// resumes at this step, while m_iChildIdx starts again at 0.
    /// </summary>
    static int TutorialIdx = 0;
    static public string TutorialSuccessCommand = "TutorialPanel_TutorialSuccess";

    /// <summary>
    /// Set by ObjectView when the child at m_iChildIdx matched the current step. NextStep uses it
    /// to know that this child must be hidden and skipped.
    /// </summary>
    bool isOpen = false;

    TutorialInfo m_info;

    void Start()
    {
        // When a tutorial is resumed past step 0, each focus marker is moved up one level in the
        // hierarchy, and a click on the context text reveals the step's view.
        if (TutorialIdx > 0)
        {
            m_ClickFocusing.transform.parent = m_ClickFocusing.transform.parent.parent;
            m_ClickFocusing2.transform.parent = m_ClickFocusing2.transform.parent.parent;
            m_ClickEvent = ObjectView;
        }

        // Registered here and removed in OnDestroy, so the command never outlives this panel.
        Singleton<StringCommandManager>.Instance.Add(TutorialSuccessCommand, new TutorialSuccessCommand(this));
        isStart = true;
        NextStep();
        isStart = false;
        UIEventListener.OnClickEvent(m_ContextLabel.gameObject, PressText);
    }

    void OnDestroy()
    {
        Singleton<StringCommandManager>.Instance.Remove(TutorialSuccessCommand);
    }

    void Update()
    {

    }

    /// <summary>
    /// What a click on the context label does: null does nothing, ObjectView reveals the current
    /// step's view, and NextStep advances.
    /// </summary>
    System.Action m_ClickEvent;

    void PressText(GameObject go)
    {
        if (m_ClickEvent != null)
        {
            m_ClickEvent();

        }
    }

    public void NextStep()
    {
        m_ClickFocusing.gameObject.SetActive(false);

        if (m_ClickFocusing2)
            m_ClickFocusing2.gameObject.SetActive(false);

        if (isOpen)
        {
            // Hides the child shown for the finished step and moves past it. The post-increment
            // hides child 0 and then makes child 1 the next candidate.
            m_EventTrans.GetChild(m_iChildIdx++).gameObject.SetActive(false);
        }
        isOpen = false;

        if (m_info != null)
        {
            // Non-action steps run their title-named method only now, as the step is left, because
            // action steps already ran it in ObjectView. DontRequireReceiver avoids an error for
            // titles with no matching method.
            if (!m_info.type.Contains("action"))
                SendMessage(m_info.title, SendMessageOptions.DontRequireReceiver);
        }


        // Example: with TutorialIdx 2, the call from Start shows step 2, and each later call moves
        // to 3, then 4.
        int index = isStart ? TutorialIdx : ++TutorialIdx;

        // Past the last entry nothing new is loaded, and m_info keeps the previous step.
        if (index >= Singleton<DataManager>.Instance.TutorialInfoList.Count)
            return;
        m_info = Singleton<DataManager>.Instance.TutorialInfoList[index];
		// In the Game scene a normal step only shows its text, and its view waits for
		// m_ClickEvent. Elsewhere the view opens at once, and the text hidden by ObjectView is
		// shown again over it. Steps titled None or TutorialSuccess show no text.
		if (Application.loadedLevelName.CompareTo("Game") == 0)
		{
            if (m_info.title.Contains("None") || m_info.title.Contains("TutorialSuccess"))
            {
                ObjectView();
                return;
            }
        } else 
		{
			ObjectView ();
			if (m_info.title.Contains ("None") || m_info.title.Contains ("TutorialSuccess"))
			{
				return;
			}
		}

        m_TitleLabel.text = Localization.Get(m_info.title);
        m_ContextLabel.text = Localization.Get(m_info.context);

        m_TitleLabel.gameObject.SetActive(true);
        m_ContextLabel.gameObject.SetActive(true);

    }

    void ObjectView()
    {

        m_TitleLabel.gameObject.SetActive(false);
        m_ContextLabel.gameObject.SetActive(false);
        if (m_iChildIdx < m_EventTrans.childCount)
        {
            Transform childTrans = m_EventTrans.GetChild(m_iChildIdx);
            // Substring match of the step index against the child's name; for example, TutorialIdx
            // 5 matches a child whose name contains 5. With no match, isOpen stays false.
            isOpen = childTrans.name.Contains(TutorialIdx.ToString());
            if (isOpen)
            {
                childTrans.gameObject.SetActive(true);
              
                // "view" returns here, so it skips both the action message and the m_ClickEvent
                // update below.
                switch (m_info.type)
                {
                    case "view":
                        return;
                    case "action":
                        // Each grandchild gets a marker, but SetClickFocusing handles only indices
                        // 0 and 1, so any later grandchildren are ignored.
                        for (int i = 0; i < childTrans.childCount; i++)
                        {
                            SetClickFocusing(childTrans.GetChild(i).position, i);
                        }
                        break;
                    default:
                        SetClickFocusing(childTrans.position);
                        break;
                }
            }
        }

        if (m_info.type.Contains("action"))
        {
            SendMessage(m_info.title, SendMessageOptions.DontRequireReceiver);
        }

		if (Application.loadedLevelName.CompareTo("Game") == 0)
		{
       		 // With no matching child, the Game scene moves on at once. This can recurse through
       		 // NextStep and ObjectView until a child matches or the list runs out.
       		 if (!isOpen)
          	  	NextStep();
        } else 
		{
			// Outside Game, a step without a view advances on the next text click. With a view
			// open, the click does nothing, and only another caller of NextStep moves on.
			if (!isOpen)
				m_ClickEvent = NextStep;
			else
				m_ClickEvent = null;
			
		}
    }
        
    /// <summary>
    /// idx selects the first or second marker; any other value places nothing.
    /// </summary>
    void SetClickFocusing(Vector3 pos, int idx = 0)
    {
        switch (idx)
        {
            case 0:
                m_ClickFocusing.gameObject.SetActive(true);
                m_ClickFocusing.Position = pos;
                break;
            case 1:
                m_ClickFocusing2.gameObject.SetActive(true);
                m_ClickFocusing2.Position = pos;
                break;
        }
    }


    /// <summary>
    /// The step methods below are called through SendMessage, using the step's title as the method
    /// name. Each plays the same completion sound.
    /// </summary>
    void CAWSelectMode()
    {
        SingletonObject<LobbyManager>.Instance.ShowUpgrade();
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void WeaTapSelect()
    {
        SingletonObject<LobbyManager>.Instance.upgradePanel.OpenWeaponView();
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void ShopMode()
    {
        SingletonObject<LobbyManager>.Instance.ShowShop();
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void BuyGrenade()
    {
        var info = Singleton<DataManager>.Instance.GetItemInfo(4);
        // With no item info for id 4, no popup opens and no sound plays.
        if (info == null)
            return;
        BuyPopup.OpenPopup(info.Value);

        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void SelectBuyCount()
    {
        var bp = SingletonObject<UIManager>.Instance.GetPanel(UIKey.CommonUIKey_BuyPopUpPanel);
        if (bp == null)
            return;

        bp.gameObject.SetActive(false);

        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void ChargeMode()
    {
        SingletonObject<LobbyManager>.Instance.ShowCharge();
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void BuyItemPack()
    {
        var paymentInfo = Singleton<DataManager>.Instance.PaymentList[0];
        SingletonObject<InAppManager>.Instance.BuyLupy(paymentInfo);
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void StartPayment()
    {
        var bp = SingletonObject<UIManager>.Instance.GetPanel(UIKey.CommonUIKey_BuyPopUpByOneTypePanel);
        if (bp == null)
            return;

        bp.gameObject.SetActive(false);

        SingletonObject<InAppManager>.Instance.SendMessage("AcceptBuy", SendMessageOptions.DontRequireReceiver);
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void GameReadyMode()
    {
        SingletonObject<LobbyManager>.Instance.PressStartBtn(null);
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void ItemEquipMode()
    {
        SingletonObject<LobbyManager>.Instance.ShowSubPopup();

        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void ItemEquip()
    {
        var info = Singleton<DataManager>.Instance.GetItemInfo(4);
        if (info == null)
            return;
        PlayerInfoManager.Instance.EquipActiveItem(info.Value);

        var item = SingletonObject<LobbyManager>.Instance.popupSubItems.weaponView.transform.GetChild(0).GetComponent<ItemReadyActive>();

        if (item)
            item.UpdateInfo();
        SingletonObject<LobbyManager>.Instance.UpdateItemSlot();
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void QuitEquip()
    {
        SingletonObject<LobbyManager>.Instance.CloseSubPopup();

        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void StartGame()
    {
        gameObject.SetActive(false);
        SingletonObject<LobbyManager>.Instance.BulletEffect();

        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void LRMove()
    {
        var gmanager = SingletonObject<InGameManager>.Instance;
        // The dictionary is created only if missing. Dictionary.Add throws if a key is already
        // present, so these entries must not exist yet.
        if (gmanager.TutorialSuccessAction == null)
            gmanager.TutorialSuccessAction = new Dictionary<CharacterAction, bool>();
        gmanager.TutorialSuccessAction.Add(CharacterAction.LeftMoveAttackAction, false);
        gmanager.TutorialSuccessAction.Add(CharacterAction.RightMoveAttackAction, false);
        gameObject.SetActive(false);
    }

    void DashMove()
    {
        var gmanager = SingletonObject<InGameManager>.Instance;
        // Relies on TutorialSuccessAction already existing, as created by LRMove.
        gmanager.TutorialSuccessAction.Add(CharacterAction.LeftRollAction, false);
        gmanager.TutorialSuccessAction.Add(CharacterAction.RightRollAction, false);
        gameObject.SetActive(false);
    }

    void ActivateItems()
    {
        // The coroutine runs on InGameManager because it deactivates this GameObject, and Unity
        // stops coroutines owned by an inactive object.
        SingletonObject<InGameManager>.Instance.StartCoroutine(ActivateItemsIEnumerator());
    }

    IEnumerator ActivateItemsIEnumerator()
    {
        yield return null;
        m_ClickFocusing.gameObject.SetActive(false);
        var gmanager = SingletonObject<InGameManager>.Instance;
        var emanager = SingletonObject<EnemyManager>.Instance;

        m_TitleLabel.gameObject.SetActive(false);
        m_ContextLabel.gameObject.SetActive(false);

        gmanager.Player.StopAllCoroutines();
        int count = 3;

        // Three waves 0.5 s apart, each spawning two enemy_A with the LR pattern (flag true, then
        // false): six enemies over about 1.5 s.
        while (count > 0)
        {
            yield return new WaitForSeconds(0.5f);
            emanager.SpawnEnemy("enemy_A", Vector3.forward * 30.0f, EnemyPatternType.LR, true);
            emanager.SpawnEnemy("enemy_A", Vector3.forward * 30.0f, EnemyPatternType.LR, false);
            count--;
        }
        gameObject.SetActive(false);
        m_ClickFocusing.gameObject.SetActive(true);
        // Polls each frame until EnemyManager reports no active objects, then restores the panel
        // and advances.
        while (emanager.ActiveObjects.Count > 0)
        {
            yield return null;
        }
        gameObject.SetActive(true);

        NextStep();
        // Shows the labels again after NextStep, since in the Game scene NextStep may go through
        // ObjectView, which hides them.
        m_TitleLabel.gameObject.SetActive(true);
        m_ContextLabel.gameObject.SetActive(true);

        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");

    }

    void UDAttack()
    {
        // Hosted on InGameManager for the same reason as ActivateItems: this object is deactivated
        // inside the coroutine.
        SingletonObject<InGameManager>.Instance.StartCoroutine(UDAttackIEnumerator());
    }

    IEnumerator UDAttackIEnumerator()
    {

        var gmanager = SingletonObject<InGameManager>.Instance;
        var emanager = SingletonObject<EnemyManager>.Instance;

        gmanager.Player.StartFire();
        gameObject.SetActive(false);
        var enemy = emanager.SpawnEnemy("Helicopter", Vector3.forward * 30.0f, EnemyPatternType.Vehicle_D_LR, false);
        // Waits, however the helicopter is removed, until it is no longer active in the hierarchy.
        while (enemy.activeInHierarchy)
        {
            yield return null;
        }
        gameObject.SetActive(true);

        NextStep();

        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }

    void TutorialSuccess()
    {
        SingletonObject<UIManager>.Instance.OpenPanel(UIKey.CommonUIKey_LoadingPanel, null);
        // A time scale of zero halts time-scaled gameplay while the loading panel is open and the
        // network manager reports completion.
        Time.timeScale = 0.0f;
        SingletonObject<NetworkManager>.Instance.TutorialComplete();
        SingletonObject<SoundManager>.Instance.PlayFX("eff_tuto_com");
    }
}
