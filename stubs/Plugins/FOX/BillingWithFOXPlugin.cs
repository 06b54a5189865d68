// Stand-in for the FOX billing plug-in: every purchase answers cancelled (unpaid) through the game's callbacks.
using UnityEngine;

namespace SydaBex
{
	public class BillingWithFOXPlugin : MonoBehaviour
	{
		/// For tests only, default false: when a test sets it, StartBuy answers paid. No game code sets it.
		public static bool AnswerPaidForTests;

		public void Init() { }

		public void StartBuy(string productId, string historyId)
		{
			if (AnswerPaidForTests) OnCompletePurchaseAndroid(historyId, "test-signed-data", "test-signature");
			else OnCancelPurchase(historyId);
		}

		public void ClearTransaction(string historyId) { }

		/// Whether the store holds an unfinished purchase: never here.
		public bool CheckTransaction() { return false; }

		public void RestoreTransaction() { }

		public virtual void OnCompletePurchaseIOS(string historyId, string receipt) { }

		public virtual void OnCompletePurchaseAndroid(string historyId, string signedData, string signeture) { }

		public virtual void OnCancelPurchase(string historyId) { }

		public virtual void OnErrorPurchase(string data) { }
	}
}
