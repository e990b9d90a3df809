/*
 * Builds the shop's item lists once in Awake from every ItemInfo whose shop type is active item,
 * passive item or bullet, and sorts each one under its view. UpdateItemCount later refreshes the
 * non-bullet entries, and SetToggle selects a tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop : BaseLobbyPanel
{
    public GameObject weaponView;
    public GameObject itemView;
    public GameObject bulletView;

    public GameObject itemPrefap;
    public GameObject bulletPrefap;
    
    public GameObject closeBtn;
    public UIToggle[] m_UIToggles;

    private List<ItemShop> m_ItemList;

    void Awake()
    {
        Dictionary<int, ItemInfo> infoSource = Singleton<DataManager>.Instance.ItemInfoDicactionary;

        m_ItemList = new List<ItemShop>();

        foreach (ItemInfo info in infoSource.Values)
        {
            if(info.ShopNum == ShopType.ActiveItem 
                || info.ShopNum == ShopType.PassiveItem 
                || info.ShopNum == ShopType.Bullet)
            {
                GameObject newItem;

                // Bullet-type items use the bullet prefab, are configured through ItemChargeCoin,
                // and are kept out of m_ItemList.
                if(info.type == ItemType.BulletItem)
                {
                    newItem = Utility.InstantiateObject<GameObject>(bulletPrefap);
                    newItem.GetComponent<ItemChargeCoin>().SetItem(info);
                    Utility.MoveChildObject(bulletView.transform, newItem.transform);
                }
                else
                {
                    newItem = Utility.InstantiateObject<GameObject>(itemPrefap);
                    ItemShop item = newItem.GetComponent<ItemShop>();
                    item.SetItem(info);
                    m_ItemList.Add(item);

                    // Active items go to weaponView and passive items to itemView. The switch has
                    // no case for other shop types.
                    switch(info.ShopNum)
                    {
                    case ShopType.ActiveItem:
                        Utility.MoveChildObject(weaponView.transform, newItem.transform);
                        break;
                    case ShopType.PassiveItem:
                        Utility.MoveChildObject(itemView.transform, newItem.transform);
                        break;
                    }
                }
            }
        }
        // Asks the bullet view's parent to reset its position after filling. If no component
        // handles the message, nothing happens.
        bulletView.transform.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);

        UIEventListener.Get(closeBtn).onClick = PressCloseBtn;
    }

    public void UpdateItemCount()
    {
        // Only ItemShop entries are refreshed. Bullet entries are not in the list.
        for(int i = 0 ; i < m_ItemList.Count ; i++)
        {
            m_ItemList[i].UpdateInfo();
        }
    }

    public void SetToggle(int idx)
    {
        // idx must be a valid index into m_UIToggles.
        m_UIToggles[idx].value = true;
    }
}
