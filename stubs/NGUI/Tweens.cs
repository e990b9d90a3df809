// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenRotation, TweenScale, TweenColor): an
// enabled tween moves its value from `from` to `to` over `duration` seconds of real time on the frame
// loop, then (style Once) disables itself; Loop starts over, PingPong goes back and forth.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;

	float m_Factor = 0f;
	float m_Direction = 1f;
	float m_LastRealTime;

	#region Play
	public void ResetToBeginning()
	{
		m_Factor = m_Direction < 0f ? 1f : 0f;
		Sample(m_Factor);
	}

	public void PlayForward()
	{
		m_Direction = 1f;
		enabled = true;
	}
	#endregion

	void OnEnable()
	{
		m_LastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = now - m_LastRealTime;
		m_LastRealTime = now;

		m_Factor += (duration > 0f ? delta / duration : 1f) * m_Direction;
		if (style == Style.Loop && m_Factor > 1f)
		{
			m_Factor -= Mathf.Floor(m_Factor);
		}
		else if (style == Style.PingPong && (m_Factor > 1f || m_Factor < 0f))
		{
			m_Factor = m_Factor > 1f ? 2f - m_Factor : -m_Factor;
			m_Direction = -m_Direction;
		}

		if (style == Style.Once && (m_Direction > 0f ? m_Factor >= 1f : m_Factor <= 0f))
		{
			m_Factor = Mathf.Clamp01(m_Factor);
			Sample(m_Factor);
			enabled = false;
		}
		else
		{
			Sample(m_Factor);
		}
	}

	/// <summary>
	/// Sets the tweened value at factor f (0 = from, 1 = to).
	/// </summary>
	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		transform.localPosition = from * (1f - f) + to * f;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - f) + to * f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void Sample(float f)
	{
		value = from * (1f - f) + to * f;
	}
}

/// <summary>
/// Tweens the color of the widget on the same object.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float f)
	{
		GetComponent<UIWidget>().color = Color.Lerp(from, to, f);
	}
}
