/*
 * Relays purchases to the Android activity. init must run first to fetch it; BuyLupy shows a
 * confirm popup, and accepting calls DoPurchase with "code/price/amount" (price cast to int).
 * OnSuccessCall hands the result to NetworkManager.
 */
using UnityEngine;

public class InAppManager : SingletonObject<InAppManager>{

	Payment m_data;

	AndroidJavaObject m_CurActivity;

	public void init()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_CurActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	public void BuyLupy(Payment data)
	{
		m_data = data;
		BuyPopupOnlyOneType.OpenPopup (m_data, AcceptBuy);
	}

	private void AcceptBuy()
	{
		m_CurActivity.Call ("DoPurchase", string.Format ("{0}/{1}/{2}",m_data.Code, (int) m_data.Price, m_data.Amount));
	}

	private void OnSuccessCall(string msg)
	{
		NetworkManager.Instance.BuyBilling(msg);
	}

	public void SendSuccessMessage(int idx)
	{
		m_CurActivity.Call ("PaymentReport", string.Format ("PAYMENT_APP_ID_PLACEHOLDER{0}", idx));
	}
}
