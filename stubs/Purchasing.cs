// Stands in for the Unity IAP store (UnityEngine.Purchasing): only the subset clIAPManager uses, in Unity
// IAP's own shape. The store answers UNPAID: a purchase fails (OnPurchaseFailed) and a restore processes
// nothing and reports true. Only a test's own call, StoreStandIn.MarkPaid, makes a product paid; then its
// purchase and a restore go through ProcessPurchase. Answers arrive on a later frame, as a store's do.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public class ProductDefinition
	{
		public string id { get; }
		public ProductType type { get; }
		internal ProductDefinition(string aId, ProductType aType) { id = aId; type = aType; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		internal Product(ProductDefinition aDefinition) { definition = aDefinition; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product aProduct) { purchasedProduct = aProduct; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule sInstance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return sInstance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> mProducts = new List<Product>();

		/// <summary>
		/// Both module arguments are ignored, whereas Unity IAP uses them to choose the stores it
		/// configures.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			mProducts.Add(new Product(new ProductDefinition(id, type)));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreStandIn.Store wStore = new StoreStandIn.Store(listener, builder.mProducts);
			// Initialization always succeeds, one frame later, so OnInitializeFailed is never
			// called here, unlike Unity IAP, which calls it when purchasing is unavailable.
			StandInDelivery.mLater(listener, () => listener.OnInitialized(wStore, wStore));
		}
	}

	// The stand-in's state: which products are paid (none unless a test marks one).
	public static class StoreStandIn
	{
		static readonly HashSet<string> sPaid = new HashSet<string>();

		public static void MarkPaid(string productId) { sPaid.Add(productId); }

		internal static void Reset() { sPaid.Clear(); }

		internal sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener mListener;
			readonly List<Product> mProducts;

			internal Store(IStoreListener aListener, List<Product> aProducts) { mListener = aListener; mProducts = aProducts; }

			public void InitiatePurchase(string productId)
			{
				Product wProduct = mProducts.Find(p => p.definition.id == productId);
				bool wPaid = wProduct != null && sPaid.Contains(productId);
				Debug.Log("Store: purchase " + productId + (wPaid ? " (paid)" : " (unpaid: fails)"));
				if (wPaid)
					StandInDelivery.mLater(mListener, () => mListener.ProcessPurchase(new PurchaseEventArgs(wProduct)));
				else
					StandInDelivery.mLater(mListener, () => mListener.OnPurchaseFailed(wProduct,
						wProduct == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined));
			}

			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("Store: restore");
				List<Action> wSteps = new List<Action>();
				foreach (Product wProduct in mProducts)
					if (sPaid.Contains(wProduct.definition.id))
						wSteps.Add(() => mListener.ProcessPurchase(new PurchaseEventArgs(wProduct)));
				wSteps.Add(() => callback(true));
				StandInDelivery.mLater(mListener, wSteps.ToArray());
			}
		}
	}
}
