using UnityEngine;

/// <summary>
/// 리디창에서 사용하는 아이템 슬롯
/// </summary>
public class ReadyItemSlot : MonoBehaviour 
{
	private ItemInfo m_info;
	public UISprite itemImage;
	public UILabel itemNumberLabel;
	public GameObject m_EmptyLabel;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	/// <summary>
	/// key를 통한 아이템 슬롯 초기화
	/// </summary>
	/// <param name="key">아이템 key</param>
	public void SetItem(int key)
	{
		// An item key with no data, such as the 0 GameReady passes for an empty slot, shows the
		// empty label and clears m_info.
		ItemInfo? info = 
			Singleton<DataManager>.Instance.GetItemInfo(key);
		m_info = info.GetValueOrDefault();
		
		itemImage.gameObject.SetActive	(info.HasValue);
		itemNumberLabel.gameObject.SetActive(info.HasValue);
		
		m_EmptyLabel.SetActive(!info.HasValue);
		
		if(!info.HasValue)
			return;
		
		itemImage.spriteName = m_info.SpriteName;
		this.itemNumberLabel.text = 
			PlayerInfoManager.Instance.GetItemCount(m_info.idx).ToString();
		this.itemImage.MakePixelPerfect();
	}
	
	/// <summary>
	/// The idx of the item shown, or the default value (no item) for an empty slot.
	/// </summary>
	public int ReleaseItem()
	{
		return m_info.idx;
	}
}
