// Stands in for Unity IAP, the store: every product is unpaid until a test's own call gives it a receipt.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class PurchaseEventArgs { }

	public class Product
	{
		public bool hasReceipt;
	}

	public class CodelessIAPStoreListener
	{
		public static CodelessIAPStoreListener Instance { get; } = new CodelessIAPStoreListener();
		Dictionary<string, Product> products = new Dictionary<string, Product>();

		public Product GetProduct(string productID)
		{
			products.TryAdd(productID, new Product());
			return products[productID];
		}
	}
}
