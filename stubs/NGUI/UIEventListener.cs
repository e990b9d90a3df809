// Stand-in for NGUI's UIEventListener, EventDelegate and NGUITools: the click and press handlers of
// an object (reached by SendMessage("OnClick") / SendMessage("OnPress", bool), as a touch would),
// the callbacks the inspector wires (target and method name), and the helpers the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	#region Messages
	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}
	#endregion

	/// <summary>
	/// The object's listener, added on first use.
	/// </summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	/// <summary>
	/// Sets the object's click handler, replacing any earlier one.
	/// </summary>
	public static void OnClickEvent(GameObject go, VoidDelegate handler)
	{
		Get(go).onClick = handler;
	}
}

/// <summary>
/// A callback wired in the inspector: the method of that name on the target's object.
/// </summary>
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public void Execute()
	{
		if (target != null) target.SendMessage(methodName);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i) list[i].Execute();
	}
}

public static class NGUITools
{
	/// <summary>
	/// A new empty child of the parent, at its origin, on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>
	/// A random integer from min to max, both included.
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return UnityEngine.Random.Range(min, max + 1);
	}
}
