/*
 * Runs the lupy slot-machine gamble. Awake builds one sprite per active item under the centering
 * grid, ordered by lupy price, highest first, plus a list entry for each. A gamble button checks
 * the balance, starts the reel coroutine and sends the request through NetworkManager. ShowResult
 * picks the matching child and schedules Stop so the spin lasts at least 5 s. Stop centres the
 * reel on that child, OnCenter plays the ending animation, and ItemGetEvent shows the reward and
 * unlocks the buttons again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotPopUpPanel : BasePanel
{
    public UIScrollView m_SlotScroll;

    public UICenterOnChild m_CenterChild;

    public Transform m_ItemGrid;

    public Animator m_SlotAnimator;

    public GameObject m_PremiumGambleBtn;
    public GameObject m_NormalGambleBtn;

    public GameObject m_CloseBtn;
    public GameObject m_CancelBtn;

    public GameObject m_SlotListItem;

    public UIAtlas m_Atlas;

    private int m_idx;

    /// <summary>
    /// Ends the SlotMoveEvent loop when true and is cleared at the start of each spin.
    /// </summary>
    private bool m_isStop = true;

    /// <summary>
    /// False from the start of a spin until the reward is shown. It blocks both a new spin and
    /// leaving the panel.
    /// </summary>
    private bool m_isBtnEvent = true;

    private float m_fSpeed;
    /// <summary>
    /// Time the current spin started, used by ShowResult to enforce the minimum spin length.
    /// </summary>
    private float m_fSendTIme;

    public float m_fStartSpeed = 50.0f;
    public float m_fAccSp = 10.0f;

    /// <summary>
    /// Result of the last gamble, cleared by EndPanel.
    /// </summary>
    private ItemInfo? m_Info;

    void Awake()
    {
        UIEventListener.OnClickEvent(m_PremiumGambleBtn, PressPremiumGambleBtn);
        UIEventListener.OnClickEvent(m_NormalGambleBtn, PressNormalGambleBtnBtn);

        UIEventListener.OnClickEvent(m_CloseBtn, PressExitBtn);
        UIEventListener.OnClickEvent(m_CancelBtn, PressExitBtn);


        Dictionary<int, ItemInfo> dic = Singleton<DataManager>.Instance.ItemInfoDicactionary;
        
        Dictionary<int, ItemInfo>.Enumerator enume = dic.GetEnumerator();

        List<ItemInfo> itemInfoList = new List<ItemInfo>();

        while (enume.MoveNext())
        {
            KeyValuePair<int,ItemInfo> p = enume.Current;

            if (p.Value.type != ItemType.ActiveItem)
                continue;

            itemInfoList.Add(p.Value);
        }

        itemInfoList.Sort((a, b) => b.PriceByLupy.CompareTo(a.PriceByLupy));

        for (int i = 0; i < itemInfoList.Count; i++)
        {
            ItemInfo info = itemInfoList[i];

            // Each reel child is named after its item, which ShowResult relies on to find the
            // winning position.
            GameObject sample = new GameObject(info.Name);
            Utility.MoveChildObject(m_CenterChild.transform, sample.transform);

            UISprite sp = sample.AddComponent<UISprite>();
            sp.atlas = m_Atlas;
            sp.spriteName = info.SpriteName;
            Utility.SetSpriteHeight(sp, 142);

            GameObject chargeItem = Utility.InstantiateObject<GameObject>(m_SlotListItem);

            Utility.MoveChildObject(m_ItemGrid, chargeItem.transform);

            // Each list entry receives its ItemInfo through the "SetInfo" message.
            chargeItem.SendMessage("SetInfo", info, SendMessageOptions.DontRequireReceiver);
        }

        m_CenterChild.onCenter = OnCenter;

        m_ItemGrid.parent.SendMessage("ResetPosition",SendMessageOptions.DontRequireReceiver);
    }

    void Start()
    {
  
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    void OnCenter(GameObject go)
    {
        // Centring also fires for other children, so only the result child starts the ending.
        if(m_CenterChild.transform.GetChild(m_idx) != go.transform)
            return;

        m_SlotAnimator.Play("Slot_ending", 0, 0);
        // The reward is shown only after the "Slot_ending" animation has finished.
        Utility.AnimationEndCheck(m_SlotAnimator, "Slot_ending", ItemGetEvent);

        SingletonObject<SoundManager>.Instance.PlayFX("Gamble_End");
    }

    void ItemGetEvent()
    {
        if(m_Info.HasValue)
            RewardPopup.Open(m_Info.Value.SpriteName, m_Info.Value.Name, m_Info.Value.Amount);

        m_isBtnEvent = true;
    }

    void PressPremiumGambleBtn(GameObject go)
    {
        // A true result means the gamble was refused, and no request is sent.
        if (CommonStartEvent(true))
            return;

        SingletonObject<NetworkManager>.Instance.StartGamble(2);
    }

    void PressNormalGambleBtnBtn(GameObject go)
    {
        if (CommonStartEvent(false))
            return;

        SingletonObject<NetworkManager>.Instance.StartGamble(1);
    }

    private bool CommonStartEvent(bool isPremium)
    {
        uint uIntMoney = PlayerInfoManager.Instance.lupy;

        // The unsigned balance is compared as a long against the cost: 4 for premium, 2 for
        // normal.
        long useMoney = uIntMoney;

        int checkNum = isPremium ? 4 : 2;

        if (useMoney < checkNum)
        {
            Utility.ConfirmationPopUp("lackLupy");
            return true;
        }

        if(!m_isBtnEvent)
        {
            return true;
        }
        // The button lock is taken only after the balance check has passed.
        m_isBtnEvent = false;

        m_idx = 0;
        m_isStop = false;

        m_SlotAnimator.Play("Slot_start", 0, 0);

        StartCoroutine(SlotMoveEvent());
        return false;
    }

    IEnumerator SlotMoveEvent()
    {
        m_fSpeed = m_fStartSpeed;
        // The acceleration is made positive, so the reel only ever speeds up.
        m_fAccSp = m_fAccSp > 0? m_fAccSp : -m_fAccSp;

        float beforeTime = Time.time;
        m_fSendTIme = beforeTime;
        
        SingletonObject<SoundManager>.Instance.PlayFX("Gambling");

        int tickCount = 1;
        float basePosY = m_SlotScroll.transform.localPosition.y;
        while(!m_isStop)
        {
            yield return null;

            float delta = Time.time - beforeTime;
            beforeTime += delta;

            // Speed rises by m_fAccSp per second up to 30000. With the defaults, it goes from 50
            // to about 60 after one second.
            m_fSpeed = Mathf.Min(m_fSpeed + delta*m_fAccSp, 30000);

            m_SlotScroll.transform.localPosition += Vector3.down * delta * m_fSpeed;

            float posY = m_SlotScroll.transform.localPosition.y;
            // One tick sound plays for every 200 units the reel travels below its start position.
            if (posY  < basePosY - (200 * tickCount))
            {
                tickCount++;
                SingletonObject<SoundManager>.Instance.PlayFX("Gambling");
            }
           
            Vector4 vec = m_SlotScroll.panel.baseClipRegion;

            // The clip region moves opposite to the reel, so the visible window stays fixed on
            // screen while the content scrolls.
            vec.y = -posY - m_SlotScroll.panel.clipOffset.y + 37;

            m_SlotScroll.panel.baseClipRegion = vec;
        }
        
    }

    public void ShowResult(int idx)
    {
        ItemInfo? newInfo = Singleton<DataManager>.Instance.GetItemInfo(idx);

        // With no item data for idx, nothing is recorded and no stop is scheduled.
        if (!newInfo.HasValue)
            return;

        m_Info = newInfo;

        Transform gridTrans = m_CenterChild.transform;
        for (int i = 0; i < gridTrans.childCount; i++)
        {
            Transform child = gridTrans.GetChild(i);
            // Children are named after their items; with no match m_idx stays 0.
            if (child.name != newInfo.Value.Name)
                continue;

            m_idx = i;
            break;
        }
       
        // Keeps each spin at least 5 s long: a result 1.5 s after the start stops the reel 3.5 s
        // later, and one after 6 s stops it immediately.
        float tickTime = 5.0f - (Time.time - m_fSendTIme);

        tickTime = tickTime > 0 ? tickTime : 0;
        Invoke("Stop", tickTime);
    }

    void Stop()
    {
        m_isStop =  true;
        // The coroutine sees m_isStop on its next frame, and CenterOn then scrolls to the result
        // child, which triggers OnCenter.
        m_CenterChild.CenterOn(m_CenterChild.transform.GetChild(m_idx));
    }

    void PressExitBtn(GameObject go)
    {
        if (!m_isBtnEvent)
            return;
        EndPanel();
    }

    public override void EndPanel()
    {
        m_Info = null;
        m_idx = 0;
        base.EndPanel();
    }
}
