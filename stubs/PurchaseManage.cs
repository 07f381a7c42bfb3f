// Stand-in for the store's billing: every purchase answers unpaid. Only a test's own call can make
// it pay, and then it reports the store's success as the real billing does.
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public class PurchaseManage
{
	static PurchaseManage _instance;

	internal bool isPaid = false;

	public static PurchaseManage instance
	{
		get { return _instance ?? (_instance = new PurchaseManage()); }
	}

	public void BuyProduct(string productId)
	{
		if (!isPaid)
		{
			Debug.Log("Purchase failed, unpaid: " + productId);
			return;
		}
		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string>("On_GooglePlay_PurchaseSuccess", productId);
	}
}
