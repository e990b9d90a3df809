// Stand-in for NGUI's widgets and containers (UIWidget, UILabel, UISprite, UITexture, UI2DSprite,
// UIAtlas, UIPanel, UICamera, UISlider, UIScrollBar, UIToggle, UIButton, UIInput, UIGrid,
// UIScrollView, UICenterOnChild): components that keep the values the game sets and reads. Nothing is
// drawn; the art is absent, so sizes stay as set.
using System.Collections.Generic;
using UnityEngine;

#region Widgets
public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	Color m_Color = Color.white;
	int m_Width = 100;
	int m_Height = 100;
	float m_AspectRatio = 1f;
	AspectRatioSource m_KeepAspectRatio = AspectRatioSource.Free;

	public Color color { get { return m_Color; } set { m_Color = value; } }

	public float alpha
	{
		get { return m_Color.a; }
		set { m_Color.a = value; }
	}

	public AspectRatioSource keepAspectRatio
	{
		get { return m_KeepAspectRatio; }
		set
		{
			// The ratio is taken from the size at the moment the lock is set.
			if (value != AspectRatioSource.Free) m_AspectRatio = (float)m_Width / m_Height;
			m_KeepAspectRatio = value;
		}
	}

	public int width
	{
		get { return m_Width; }
		set
		{
			m_Width = value;
			if (m_KeepAspectRatio == AspectRatioSource.BasedOnWidth) m_Height = Mathf.RoundToInt(m_Width / m_AspectRatio);
		}
	}

	public int height
	{
		get { return m_Height; }
		set
		{
			m_Height = value;
			if (m_KeepAspectRatio == AspectRatioSource.BasedOnHeight) m_Width = Mathf.RoundToInt(m_Height * m_AspectRatio);
		}
	}

	/// <summary>
	/// Would size the widget to its art; the art is blank here, so the size is kept.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	[SerializeField] string m_Text = "";

	public string text { get { return m_Text; } set { m_Text = value; } }
	public Effect effectStyle { get; set; }
}

public class UISprite : UIWidget
{
	float m_FillAmount = 1f;
	[SerializeField] string m_SpriteName;

	public UIAtlas atlas { get; set; }
	public string spriteName { get { return m_SpriteName; } set { m_SpriteName = value; } }
	public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D { get; set; }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion { get; set; }
	public Vector2 clipOffset { get; set; }
}

/// <summary>
/// Marks the UI camera; its parent is the UI root. Touches come from the host as messages.
/// </summary>
public class UICamera : MonoBehaviour
{
}
#endregion

#region Controls
public class UISlider : MonoBehaviour
{
	float m_Value = 1f;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>
	/// 0..1; a change on an active slider runs onChange.
	/// </summary>
	public float value
	{
		get { return m_Value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == m_Value) return;
			m_Value = v;
			if (enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}
}

public class UIScrollBar : UISlider
{
}

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> s_List = new List<UIToggle>();

	/// <summary>
	/// Toggles sharing a non-zero group are exclusive: turning one on turns the others off.
	/// </summary>
	public int group = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool m_Value;

	public bool value
	{
		get { return m_Value; }
		set
		{
			if (value == m_Value) return;
			m_Value = value;
			if (!enabled || !gameObject.activeInHierarchy) return;
			if (value && group != 0)
			{
				for (int i = 0; i < s_List.Count; ++i)
				{
					if (s_List[i] != this && s_List[i].group == group) s_List[i].value = false;
				}
			}
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>
	/// The enabled toggle of the group that is on, or null.
	/// </summary>
	public static UIToggle GetActiveToggle(int group)
	{
		for (int i = 0; i < s_List.Count; ++i)
		{
			if (s_List[i].group == group && s_List[i].value) return s_List[i];
		}
		return null;
	}

	void OnEnable()
	{
		s_List.Add(this);
	}

	void OnDisable()
	{
		s_List.Remove(this);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIInput : MonoBehaviour
{
	string m_Value = "";

	public string defaultText { get; set; }
	public string value { get { return m_Value; } set { m_Value = value; } }
}
#endregion

#region Layout
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;

		// Active children are laid out in order, one cell apart.
		int n = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * n, 0f, t.localPosition.z) : new Vector3(0f, -cellHeight * n, t.localPosition.z);
			++n;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 m_StartPos;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake()
	{
		m_StartPos = transform.localPosition;
	}

	/// <summary>
	/// Scrolls back to where the view started.
	/// </summary>
	public void ResetPosition()
	{
		transform.localPosition = m_StartPos;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	/// <summary>
	/// Centres on the child at once (there is no spring motion to wait for) and reports it.
	/// </summary>
	public void CenterOn(Transform target)
	{
		if (onCenter != null) onCenter(target.gameObject);
	}
}
#endregion
