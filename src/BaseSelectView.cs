/*
 * Runs a horizontally paged selection carousel built on a UICenterOnChild scroll view, with left,
 * right and buy buttons. Awake records the view's starting local position and grid once, then
 * wires the center callback and all button clicks. Subclasses set MaxPage and override OnCenter,
 * PressBuyBtn and UpdateScrollView. The arrow handlers clamp m_iCurrentIdx and ask the subclass to
 * scroll, while SetView jumps the view straight to the page offset. stopStat is raised by user
 * presses and arrows.
 */
using UnityEngine;

public class BaseSelectView : BaseMonoBehaviour
{
	public GameObject buyBtn;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public UILabel buyLabel;
	public UICenterOnChild view;
	public BaseLobbyPanel panel;
	protected UIGrid m_Grid;
	/// <summary>
	/// Nullable so SetBasePos can tell whether the start position was captured; once set it stays
	/// fixed and every later SetView offsets from it.
	/// </summary>
	protected Vector3? m_vecViewBasePos;
	public bool stopStat;
	protected int MaxPage;
	protected int m_iCurrentIdx;

	protected virtual void Awake()
	{
		this.SetBasePos();
		this.stopStat = false;
		this.view.onCenter = new UICenterOnChild.OnCenterCallback(this.OnCenter);
		UIEventListener.Get(this.buyBtn).onClick = new UIEventListener.VoidDelegate(this.PressBuyBtn);
		UIEventListener.Get(this.leftBtn).onClick = new UIEventListener.VoidDelegate(this.PressLeftBtn);
		UIEventListener.Get(this.rightBtn).onClick = new UIEventListener.VoidDelegate(this.PressRightBtn);
		UIEventListener.Get(base.gameObject).onPress = new UIEventListener.BoolDelegate(this.PressView);
	}

	protected void PressView(GameObject go, bool state)
	{
		this.stopStat = true;
	}

	private void OnEnable()
	{
		this.SetBasePos();
	}

	protected virtual void OnCenter(GameObject go)
	{
	}

	private void Update()
	{
	}

	protected virtual void PressBuyBtn(GameObject go)
	{
	}

	protected virtual void PressLeftBtn(GameObject go)
	{
		this.stopStat = true;
		// Clamped at 0, so pressing left on the first page only replays the sound and re-centers
		// the same page.
		this.m_iCurrentIdx = Mathf.Max(0, this.m_iCurrentIdx - 1);
		SingletonObject<SoundManager>.Instance.PlayFX("eff_exch", null);
		this.UpdateScrollView();
	}

	protected virtual void PressRightBtn(GameObject go)
	{
		this.stopStat = true;
		// Clamped to the last page: with MaxPage 3 and index 2, Min(3, 2) keeps the index at 2.
		this.m_iCurrentIdx = Mathf.Min(this.m_iCurrentIdx + 1, this.MaxPage - 1);
		SingletonObject<SoundManager>.Instance.PlayFX("eff_exch", null);
		this.UpdateScrollView();
	}

	protected virtual void UpdateScrollView()
	{
	}

	protected virtual void SetBuyAndSelect(int idx, bool isWepon = false)
	{
		PlayerInfoManager instance = PlayerInfoManager.Instance;
		// idx is read as a character type or as a weapon index depending on isWepon, and the same
		// reading is used for the selected check below.
		bool isBought = (!isWepon) ? instance.IsBuyChar((PlayerCharacterType)idx) : instance.IsBuyWeapon(idx);
		if (!isBought)
		{
			this.buyBtn.GetComponent<UISprite>().spriteName = "btn_s_02";
			this.buyLabel.text = Localization.Get("Buy");
		}
		else
		{
			bool isSelected = (!isWepon) ? (instance.selectedChar == (PlayerCharacterType)idx) : (instance.selectedWeapon == idx);
			this.buyBtn.GetComponent<UISprite>().spriteName = (isSelected ? "btn_s_03" : "btn_s_04");
			this.buyLabel.text = (isSelected ? Localization.Get("FinishSelection") : Localization.Get("Selection"));
		}
	}

	protected void SetView()
	{
		this.SetBasePos();
		// Example: base x 0, cellWidth 500 and index 2 give x -1000, shifting the grid left so the
		// third cell sits where the first began; with no stored base the position is left as it
		// is.
		this.view.transform.localPosition = ((!this.m_vecViewBasePos.HasValue) ? this.view.transform.localPosition : (this.m_vecViewBasePos.Value + Vector3.left * this.m_Grid.cellWidth * this.m_iCurrentIdx));
		this.leftBtn.SetActive(this.m_iCurrentIdx != 0);
		this.rightBtn.SetActive(this.m_iCurrentIdx != this.MaxPage - 1);
	}

	private void SetBasePos()
	{
		// Only the first call captures anything, so a view that has since scrolled never replaces
		// the original base.
		if (this.m_vecViewBasePos != null)
		{
			return;
		}
		this.m_Grid = this.view.GetComponent<UIGrid>();
		this.m_vecViewBasePos = this.view.transform.localPosition;
	}
}
