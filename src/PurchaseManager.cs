using UnityEngine.Purchasing;

public class PurchaseManager {

	/// <summary>
	/// True when the store holds a receipt for the product.
	/// </summary>
	public static bool CheckBuyState(string id)
	{
		return CodelessIAPStoreListener.Instance.GetProduct(id).hasReceipt;
	}
}
