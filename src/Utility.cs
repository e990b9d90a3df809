/*
 * Static helpers for formatting, Resources loading, instantiation, parenting, text parsing,
 * animation-end callbacks, popups and NGUI widget sizing. The load helpers pass ResourcesLoad into
 * InstantiateObject, which strips "(Clone)" from the name. Animation checks run as coroutines on
 * the UIManager singleton, so that object must exist and stay active while they wait.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class Utility : BaseMonoBehaviour
{
	/// <summary>
	/// The format groups thousands and keeps at most two decimals, dropping trailing zeros:
	/// 1234567.5 gives "1,234,567.5".
	/// </summary>
	public static string castCashRest(object _num)
	{
		return string.Format("{0:#,##0.##}", _num);
	}

	public static UnityEngine.Object ResourcesLoad(string path)
	{
		return Resources.Load(path);
	}
	public static T ResourcesLoad<T>(string path) where T : UnityEngine.Object
	{
		return Resources.Load<T>(path);
	}

	public static UnityEngine.Object[] ResourcesLoadALL(string path)
	{
		return Resources.LoadAll(path);
	}
	public static T[] ResourcesLoadALL<T>(string path) where T : UnityEngine.Object
	{
		return Resources.LoadAll<T>(path);
	}

	public static UnityEngine.Object LoadInstantiateObject(string path)
	{
		return InstantiateObject(ResourcesLoad(path));
	}
	public static T LoadInstantiateObject<T>(string path) where T : UnityEngine.Object
	{
		return InstantiateObject<T>(ResourcesLoad(path));
	}

	public static UnityEngine.Object InstantiateObject(UnityEngine.Object original)
	{
		UnityEngine.Object result = UnityEngine.MonoBehaviour.Instantiate(original);
		RemoveCloneByName(result);
		return result;
	}
	public static T InstantiateObject<T>(UnityEngine.Object original) where T : UnityEngine.Object
	{
		// A failed "as T" gives null, and the rename is skipped in that case.
		T result = UnityEngine.MonoBehaviour.Instantiate(original) as T;
		if (result == null) return null;
		RemoveCloneByName(result);
		return result;
	}

	/// <summary>
	/// Takes a pooled enemy or player parachute from ObjectManager and places it addUPPos above
	/// target. SetBoardingTrans is sent before Failling, and RequireReceiver makes Unity log an
	/// error for a missing method.
	/// </summary>
	public static Transform CreateParachute(Transform target, bool isEnemy = true, float addUPPos = 1)
	{
		Transform parachute = SingletonObject<ObjectManager>.Instance.PopObject (isEnemy ? "Parachute_enemy" : "Parachute_pc").transform;
		parachute.position = target.position + Vector3.up * addUPPos;
		parachute.SendMessage ("SetBoardingTrans", target, SendMessageOptions.RequireReceiver);
		parachute.SendMessage ("Failling", SendMessageOptions.RequireReceiver);
		return parachute;
	}

	public static void RemoveCloneByName(UnityEngine.Object obj)
	{
		// "Bullet(Clone)" becomes "Bullet"; every occurrence is removed.
		obj.name = obj.name.Replace("(Clone)", string.Empty);
	}

	public static void MoveChildObject(Transform _parnet, Transform child, bool isRot = true)
	{
		// The parent is set first so the local values below are relative to it; rotation resets
		// only when isRot is true.
		child.parent = _parnet;
		child.localPosition			= Vector3.zero;
		child.localScale			= Vector3.one;
		if(isRot) child.localRotation = Quaternion.identity;
	}
	
	//포인터와 캐스팅의 속도 차이를 비교해본 결과 약 2배 이상의 차이가 있으므로 
	//짧은 시간에 많이 쓰이는 이 함수에서는 포인터 형변환을 적용하지 않음.
	public static object ConvertText<T>(string text)
	{		
		// Byte, int, float and bool are tried first, and any other T goes to ConvertEnum. If a
		// conversion throws, the raw string is returned instead of a T.
		try
		{
			Type t = typeof(T);
			if (t == typeof(byte)) return Convert.ToByte(text);
			if (t == typeof(int)) return Convert.ToInt32(text);
			if (t == typeof(float)) return Convert.ToSingle(text);
			if (t == typeof(bool)) return Convert.ToBoolean(text);
			return ConvertEnum<T>(text);
		}
		catch
		{
			return text;
		}
	}

	public static List<T> GetSplit<T>(string text)
	{
		// Quotes are stripped before splitting, and blank parts are skipped: "a, ,b," keeps only a
		// and b.
		string[] splits = text.Replace("\"", string.Empty).Split(',');
		if (splits.Length < 1) return null;
		var result = new List<T>();
		int length = splits.Length;
		for (int i = 0; i < length; ++i)
		{
			string current = splits[i].Trim();
			if (!string.IsNullOrEmpty(current) && current.Length > 0)
				result.Add((T)ConvertText<T>(current));
		}

		return result;
	}

	public static T ConvertEnum<T>(string text)
	{
		// Enum.Parse throws for unknown names or a non-enum T; ConvertText catches this.
		return (T)Enum.Parse(typeof(T), text);
	}

	/// <summary>
	/// 마지막 프레임 이후 체크 및 이벤트
	/// </summary>
	/// <param name="ani">Animation</param>
	/// <param name="endAction">End action.</param>
	public static void AnimationEndCheck(Animator ani, string animationName, Action endAction, int layer = 0)
	{
		SingletonObject<UIManager>.Instance.StartCoroutine(AnimationEndCheckIEnumerator(ani, animationName, endAction, layer));
	}

	public static IEnumerator AnimationEndCheckIEnumerator(Animator ani, string animationName, Action endAction = null, int layer = 0)
	{
		ani.Play(animationName);
		
		// Play takes effect on a later frame, so the loop waits until the layer reports
		// animationName before reading its length.
		while (!ani.GetCurrentAnimatorStateInfo(layer).IsName(animationName)) 
		{
			yield return null;
		}

		// A 1.5 s state first seen at time 10 runs endAction on the first frame at or after 11.5.
		float endTime = Time.time + ani.GetCurrentAnimatorStateInfo(layer).length;

		while (endTime > Time.time)
		{
			yield return null;
		}		

		if (endAction != null)
		{
			endAction();
		}
	}

	/// <summary>
	/// True means the key can't be found, including when dic is null or empty.
	/// </summary>
	public static bool CheckDictionary(object key, System.Collections.IDictionary dic)
	{
		return (dic == null || dic.Count == 0 || !dic.Contains(key));
	}

	public static void MessagePopUp(string key)
	{
		// If OpenPanel returns null, nothing is sent; otherwise OpenPopup gets the key.
		BasePanel popup = SingletonObject<UIManager>.Instance.OpenPanel(UIKey.CommonUIKey_MessagePopUpPanel, null);
		if (popup == null) return;
		popup.SendMessage("OpenPopup", key, SendMessageOptions.DontRequireReceiver);
	}
	
	public static void ConfirmationPopUp(string key, Action action=null)
	{
		BasePanel popup = SingletonObject<UIManager>.Instance.OpenPanel(UIKey.CommonUIKey_ConfirmationPopupPanel, action);
		if (popup == null) return;
		popup.SendMessage("OpenPopup", key, SendMessageOptions.DontRequireReceiver);
	}

	public static void SetSpriteHeight(UIWidget widget, int height)
	{
		// Pixel-perfect sizing runs with a free ratio, then the ratio is locked to height: a
		// 100x50 sprite set to height 25 ends at 50x25.
		widget.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		widget.MakePixelPerfect();
		widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		widget.height = height;
	}

	public static void SetSpriteWidth(UIWidget widget, int width)
	{
		widget.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		widget.MakePixelPerfect();
		widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		widget.width = width;
	}
}
