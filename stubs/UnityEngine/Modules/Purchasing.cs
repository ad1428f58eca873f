// Stand-in for UnityEngine.Purchasing (Unity IAP package): the purchase result types the game
// reads. This is a billing stand-in: there is no store here and nothing is ever paid; these
// objects only carry the values they are built with.

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		internal string m_strStoreSpecificId;

		internal ProductDefinition(string storeSpecificId)
		{
			m_strStoreSpecificId = storeSpecificId;
		}

		public string storeSpecificId { get { return m_strStoreSpecificId; } }
	}

	public class Product
	{
		internal ProductDefinition m_pDefinition;
		internal string m_strReceipt;

		internal Product(ProductDefinition definition, string receipt)
		{
			m_pDefinition = definition;
			m_strReceipt = receipt;
		}

		public ProductDefinition definition { get { return m_pDefinition; } }
		public string receipt { get { return m_strReceipt; } }
	}

	public class PurchaseEventArgs
	{
		internal Product m_pProduct;

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			m_pProduct = purchasedProduct;
		}

		public Product purchasedProduct { get { return m_pProduct; } }
	}
}
