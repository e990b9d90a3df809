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
		// empty label and keeps the previous m_info.
		ItemInfo? info = 
			Singleton<DataManager>.Instance.GetItemInfo(key);
		
		itemImage.gameObject.SetActive	(info.HasValue);
		itemNumberLabel.gameObject.SetActive(info.HasValue);
		
		m_EmptyLabel.SetActive(!info.HasValue);
		
		if(!info.HasValue)
			return;
		
		m_info = info.Value;	
		
		itemImage.spriteName = m_info.SpriteName;
		this.itemNumberLabel.text = 
			PlayerInfoManager.Instance.GetItemCount(m_info.idx).ToString();
		this.itemImage.MakePixelPerfect();
	}
	
	/// <summary>
	/// After an empty SetItem this returns the idx of the last item shown, or the default value if
	/// none was ever set.
	/// </summary>
	public int ReleaseItem()
	{
		return m_info.idx;
	}
}
