/*
 * Base for shop item cells. Start binds the buy button to the virtual PressBuyBtn and, when a
 * count tween exists, sets up a 0.3 s scale-and-color pulse. UpdateInfo plays that pulse with an
 * outline and undoes the outline after the tween duration. OnEnable calls UpdateInfo with
 * m_NotEvent raised, so the default CompareCount suppresses the pulse on enable.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour
{
	#region Variables (UI in Inspector)

	public UILabel titleLabel;
	public UISprite itemSprite;
	public GameObject defButton;
	public UILabel subLabel;
	public UILabel priceLabel;
	public UILabel countLabel;

	public TweenScale countScale;
	public TweenColor countColor;

	protected int m_iCount;
	private bool m_NotEvent;
	#endregion

	// Use this for initialization
	protected virtual void Start ()
	{
		UIEventListener.Get(defButton).onClick = PressBuyBtn;
		// Without countScale the tween setup is skipped; countColor is used alongside it
		// unchecked.
		if(countScale == null) return;
		countColor.duration = countScale.duration = 0.3f;
		countScale.from = Vector3.one;
		countScale.to = Vector3.one * 2f;
		countColor.enabled = countScale.enabled = false;
		SetNormal();
	}

	private void SetNormal()
	{
		if(countLabel)
			countLabel.effectStyle = UILabel.Effect.None;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	protected virtual void PressBuyBtn(GameObject go)
	{
	}

	void OnEnable()
	{
		// The flag is raised only for this call, so later UpdateInfo calls animate.
		m_NotEvent = true;
		UpdateInfo();
		m_NotEvent = false;
	}

	protected virtual bool CompareCount()
	{
		return m_NotEvent;
	}

	public virtual void UpdateInfo()
	{
		// Subclasses can override CompareCount to decide when the pulse is skipped.
		if(countScale == null || CompareCount())
			return;
		
		countScale.ResetToBeginning();
		countScale.PlayForward();
		countColor.ResetToBeginning();
		countColor.PlayForward();
		countLabel.effectStyle = UILabel.Effect.Outline8;
		// SetNormal runs by name after the color tween finishes, removing the outline.
		Invoke("SetNormal", countColor.duration);
	}
}
