// A plain stand-in for Unity IAP, with the members Purchaser calls. Its store answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType { NonConsumable }
public enum InitializationFailureReason { }
public enum PurchaseProcessingResult { Complete }
public enum PurchaseFailureReason { PaymentDeclined }
public static class AppleAppStore { public const string Name = "AppleAppStore"; }
public static class GooglePlay { public const string Name = "GooglePlay"; }
public class StandardPurchasingModule { public static StandardPurchasingModule Instance () => new (); }
public class Product { public string id, storeSpecificId; public bool availableToPurchase = true; public Product definition => this; }
public class PurchaseEventArgs { public Product purchasedProduct; }
public class ProductCollection : List<Product> { public Product WithID (string id) => Find (p => p.id == id); }
public interface IExtensionProvider { T GetExtension<T> (); }
public interface IAppleExtensions { void RestoreTransactions (Action<bool> callback); }
public interface IStoreController { ProductCollection products { get; } void InitiatePurchase (Product product); }

// Store name to product id
public class IDs : Dictionary<string, string> {
	public new void Add (string id, string store) => this[store] = id;
}

public interface IStoreListener {
	void OnInitialized (IStoreController controller, IExtensionProvider extensions);
	PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args);
	void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason);
}

// The builder serves as the store
public class ConfigurationBuilder : IStoreController, IExtensionProvider, IAppleExtensions {
	static bool approves;
	static ProductCollection approved = new ();
	internal IStoreListener listener;
	public ProductCollection products { get; } = new ();
	public static ConfigurationBuilder Instance (StandardPurchasingModule module) => new ();
	public void AddProduct (string id, ProductType type, IDs storeIDs) => products.Add (new () { id = id, storeSpecificId = storeIDs[GooglePlay.Name] });
	/// <summary>
	/// Returns the builder itself for any T, so only the IAppleExtensions cast succeeds and other
	/// types throw InvalidCastException, unlike Unity IAP.
	/// </summary>
	public T GetExtension<T> () => (T)(object)this;

	// For tests only: whether purchases from now on are approved
	public static void ApprovePurchasesForTests (bool approve) => (approves, approved) = (approve, new ());

	/// <summary>
	/// Answers synchronously inside the call, approved or declined by the test flag, where Unity
	/// IAP goes through a store and answers later.
	/// </summary>
	public void InitiatePurchase (Product product) {
		Debug.Log ("Store: " + product.id + (approves ? " bought" : " not paid"));
		if (approves) {
			approved.Add (product);
			listener.ProcessPurchase (new () { purchasedProduct = product });
		} else {
			listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
		}
	}

	public void RestoreTransactions (Action<bool> callback) {
		Debug.Log ("Store: restoring " + approved.Count + " purchases");
		approved.ForEach (product => listener.ProcessPurchase (new () { purchasedProduct = product }));
		callback (true);
	}
}

public static class UnityPurchasing {
	public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
		builder.listener = listener;
		// Reports initialised at once, where Unity IAP initialises asynchronously.
		listener.OnInitialized (builder, builder);
	}
}
