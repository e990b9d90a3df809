// Stand-in for Unity's AndroidJavaClass / AndroidJavaObject (UnityEngine), i.e. the Android billing
// plug-in behind the player's current activity. DoPurchase records the purchase and answers unpaid:
// nothing is sent. Only a test's own call to CompletePendingPurchase makes it pay.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>Stand-in only: the purchase DoPurchase was last asked for ("code/price/amount"), null when none.</summary>
		public static string PendingPurchase { get; private set; }
		/// <summary>Stand-in only: the PaymentReport calls received.</summary>
		public static readonly List<string> Reports = new List<string>();

		internal static void Reset()
		{
			PendingPurchase = null;
			Reports.Clear();
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "DoPurchase") PendingPurchase = (string)args[0];
			else if (methodName == "PaymentReport") Reports.Add((string)args[0]);
		}

		/// <summary>Stand-in only, for tests: the pending purchase is paid; the plug-in sends OnSuccessCall
		/// with the purchase string to the "InAppManager" object. False when nothing is pending.</summary>
		public static bool CompletePendingPurchase()
		{
			GameObject target = GameObject.Find("InAppManager");
			if (PendingPurchase == null || target == null) return false;
			string purchase = PendingPurchase;
			PendingPurchase = null;
			target.SendMessage("OnSuccessCall", purchase, SendMessageOptions.RequireReceiver);
			return true;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		private static readonly AndroidJavaObject s_activity = new AndroidJavaObject();

		public AndroidJavaClass(string className) { }

		/// <summary>"currentActivity" is the activity holding the billing plug-in.</summary>
		public T GetStatic<T>(string fieldName) { return (T)(object)s_activity; }
	}
}
