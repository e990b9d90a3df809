/*
 * Fills two scroll views with shop rows when the panel starts: one row per payment record in the
 * lupy view, and one per coin-category item in the coin view. Only the lupy rows are kept in
 * m_itemList, so UpdateItem can later refresh them and re-lay out that view. UpdateItem needs
 * Start to have run first, because the list is created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Charge : BaseLobbyPanel
{
    /// <summary>
    /// 스크롤뷰.
    /// </summary>
    public UIScrollView lupyView;

    /// <summary>
    /// 스크롤뷰.
    /// </summary>
    public UIScrollView coinView;

    /// <summary>
    /// 버튼ㅇㅣ벤트프리팹.
    /// </summary>
    public GameObject lupyItemPrefab;

    /// <summary>
    /// 버튼ㅇㅣ벤트프리팹.
    /// </summary>
    public GameObject coinItemPrefab;


    /// <summary>
    /// 버튼 이밴트.
    /// </summary>
    public GameObject closeBtn;

    /// <summary>
    /// 토글.
    /// </summary>
    public UIToggle[] m_UIToggles;

    /// <summary>
    /// 아이템 리스트
    /// </summary>
    private List<ItemChargeLupy> m_itemList;
    
    //========================
    //        Builtin
    //========================

	void Awake () 
	{
        
	}

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(closeBtn).onClick = PressCloseBtn;
        // The list is created here rather than at declaration, so it stays null until Start has
        // run.
        m_itemList = new List<ItemChargeLupy>();
        PlayerInfoManager playerinfo = PlayerInfoManager.Instance;
        List<Payment> payment_list = DataManager.Instance.PaymentList;
        
        GameObject itemObj;
        Transform grid = lupyView.transform.GetChild(0);
        for (int i = 0; i < payment_list.Count; i++)
        {
            Payment temp = payment_list[i];

            // Payments with shop type 2 are left out whenever isNotBuyPayment returns true for
            // their index; every other payment gets a row.
            if (temp.ShopType == 2 && playerinfo.isNotBuyPayment(temp.idx)) continue;

            itemObj = Utility.InstantiateObject<GameObject>(lupyItemPrefab);
            Utility.MoveChildObject(grid, itemObj.transform, true);

            ItemChargeLupy itemLupy = itemObj.GetComponent<ItemChargeLupy>();
            itemLupy.SetItem(temp);
            m_itemList.Add(itemLupy);
        }
        // Recomputes the scroll position after the rows were added under the grid, which is the
        // view's first child.
        lupyView.ResetPosition();

        Dictionary<int, ItemInfo> iteminfos = DataManager.Instance.ItemInfoDicactionary;
        grid = coinView.transform.GetChild(0);
        foreach (ItemInfo itemInfo in iteminfos.Values)
        {
            if (itemInfo.ShopNum != ShopType.Coin) continue;

            itemObj = Utility.InstantiateObject<GameObject>(coinItemPrefab);
            Utility.MoveChildObject(grid, itemObj.transform, true);

            // Coin rows get their data by message, so a prefab with no SetItem receiver is
            // silently skipped, and these rows are not tracked.
            itemObj.SendMessage("SetItem", itemInfo, SendMessageOptions.DontRequireReceiver);
        }
        coinView.ResetPosition();
    }

    public void UpdateItem(int idx = 0)
    {
        // Passes idx to every stored lupy row, then resets the view because rows may have changed.
        for (int i = 0; i < m_itemList.Count; ++i)
            m_itemList[i].updateNotBuy(idx);
        lupyView.ResetPosition();
    }
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    public void SetToggle(int idx)
    {
        // idx must be a valid index into m_UIToggles.
        m_UIToggles[idx].value = true;
    }
}
