/*
 * Runs in-app purchasing through Unity IAP. Initialize registers the product definitions and
 * starts the store, which calls back OnInitialized or OnInitializeFailed. BuyProduct starts one
 * purchase at a time, and ProcessPurchase or OnPurchaseFailed clears the in-progress flag.
 * ProcessPurchase validates receipts locally on mobile and macOS players, then records the product
 * for GetLastPurchasedProduct. Product lookups return null until the store has initialized.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class StoreManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Null until OnInitialized runs; the product lookups return null while it is.
	/// </summary>
	IStoreController Controller;
	IAppleExtensions AppleExtensions;
	bool ItIsInitialized;
	bool ItIsProcessingPurchase;
	Product LastPurchasedProduct;
	CrossPlatformValidator validator;
	
	//------------------------------------------------------------
	
	public bool IsProcessingPurchase()
	{
		return ItIsProcessingPurchase;
	}
	
	//------------------------------------------------------------

	public Product GetLastPurchasedProduct()
	{
		return LastPurchasedProduct;
	}
	
	//------------------------------------------------------------
	
	public bool IsInitialized()
	{
		return ItIsInitialized;
	}
	
	//------------------------------------------------------------
	
	List<string> PurchasedProducts = new List<string>();
	
	//------------------------------------------------------------
	
	public bool ItIsConnected()
	{
		return Controller != null;
	}
	
	//------------------------------------------------------------
	
	public void RestorePurchases(Action<bool> restoredAction)
	{
		// AppleExtensions is set in OnInitialized, so this may only be called after the store has
		// initialized.
		AppleExtensions.RestoreTransactions(restoredAction);
	}
	
	//------------------------------------------------------------
	
	public bool HasPurchasedProduct(string id)
	{
		Product product = GetProductById(id);
		// Ownership is judged by the store reporting a receipt, so an unknown id or an
		// uninitialized store counts as not purchased.
		return product != null && product.hasReceipt;
	}

	//------------------------------------------------------------
	
	public Product GetProductById(string id)
	{
		if (Controller == null || Controller.products == null) return null;
		
		foreach (var item in Controller.products.all)
			if (item.definition.id == id)
				return item;
		
		return null;
	}
	
	//------------------------------------------------------------
	
	public Product[] GetProductTable()
	{
		if (Controller == null || Controller.products == null) return null;
		
		return Controller.products.all;
	}
	
	//------------------------------------------------------------
	
	public void Initialize(ProductDefinition[] productDefinitionTable)
	{
		StandardPurchasingModule module = StandardPurchasingModule.Instance();
		module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
		
		foreach (var item in productDefinitionTable)
		{
			// The parameter type is the nested ProductDefinition class, which hides Unity's own
			// ProductDefinition inside StoreManager; StoreIds maps store names to store-specific
			// ids.
			builder.AddProduct(item.Id, item.ProductType, item.StoreIds);
		}
		
		builder.Configure<IAmazonConfiguration>().WriteSandboxJSON(builder.products);
		// Built before initialization because ProcessPurchase uses it for every mobile and macOS
		// purchase.
		validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
		// Asynchronous: the result arrives through OnInitialized or OnInitializeFailed on this
		// object.
		UnityPurchasing.Initialize(this, builder);
	}
	
	//------------------------------------------------------------
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Controller = controller;
		AppleExtensions = extensions.GetExtension<IAppleExtensions>();
		// Deferred Apple purchases only reach OnDeferred, which logs them, so the in-progress flag
		// stays set meanwhile.
		AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
		
		Debug.Log("Available items:");
		foreach (var item in controller.products.all)
		{
			if (item.availableToPurchase)
			{
				Debug.Log(string.Join(" - ",
				                      new[]
				                      {
				                      	item.metadata.localizedTitle,
				                      	item.metadata.localizedDescription,
				                      	item.metadata.isoCurrencyCode,
				                      	item.metadata.localizedPrice.ToString(),
				                      	item.metadata.localizedPriceString,
				                      	item.hasReceipt ? "receipt: yes" : "receipt: no"
				                      }));
			}
		}
		
		ItIsInitialized = true;
	}
	
	//------------------------------------------------------------
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs eventArguments)
	{
		Debug.Log("Purchase OK: " + eventArguments.purchasedProduct.definition.id);
		// Clearing both fields first means a rejected receipt leaves LastPurchasedProduct null,
		// while a valid one sets it below.
		ItIsProcessingPurchase = false;
		LastPurchasedProduct = null;
		
		if(
			Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.OSXPlayer
		)
		{
			try
			{
				// Local validation is available for GooglePlay and Apple stores
				var result = validator.Validate(eventArguments.purchasedProduct.receipt);
				Debug.Log("Receipt is valid. Contents:");
				foreach (IPurchaseReceipt productReceipt in result)
				{
					Debug.Log(productReceipt.productID);
					Debug.Log(productReceipt.purchaseDate);
					Debug.Log(productReceipt.transactionID);
					
					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google)
					{
						Debug.Log(google.purchaseState);
					}
					
					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					if (null != apple)
					{
						Debug.Log(apple.originalTransactionIdentifier);
						Debug.Log(apple.cancellationDate);
						Debug.Log(apple.quantity);
					}
				}
			}
			catch (IAPSecurityException)
			{
				Debug.Log("Invalid receipt");
				// Complete tells Unity IAP the purchase is finished, so it is not delivered again
				// even though it was rejected.
				return PurchaseProcessingResult.Complete;
			}
		}
		
		// Other platforms skip validation and record the product directly.
		LastPurchasedProduct = eventArguments.purchasedProduct;
		
		return PurchaseProcessingResult.Complete;
	}
	
	//------------------------------------------------------------
	
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log("Purchase failed: " + item.definition.id);
		Debug.Log(r);
		ItIsProcessingPurchase = false;
	}
	
	//------------------------------------------------------------
	
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Also set on failure, so IsInitialized reports that initialization has finished, not that
		// it succeeded; Controller stays null.
		ItIsInitialized = true;
	}
	
	//------------------------------------------------------------
	
	public void BuyProduct(Product product)
	{
		if (ItIsProcessingPurchase)
			return;
		
		// Controller must already be set, so call this only after initialization. The flag blocks
		// further purchases until a purchase callback clears it.
		Controller.InitiatePurchase(product);
		ItIsProcessingPurchase = true;
	}
	
	//------------------------------------------------------------
	
	void OnDeferred(Product item)
	{
		Debug.Log("Purchase deferred: " + item.definition.id);
	}
	
	//------------------------------------------------------------

	public  class ProductDefinition
	{
		public string Id;
		public ProductType ProductType;
		public IDs StoreIds;
	}
	
	//------------------------------------------------------------
	
}
