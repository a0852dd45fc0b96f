/*
 * Handles the "no.ads" in-app purchase from the start menu. On start, UpdateInitialisation
 * registers the product with StoreManager. It then hides the No Ads button if a receipt already
 * exists, or makes the button clickable if not. A click runs UpdateBuyNoAddsProduct, which buys
 * the product and reports success or failure in a popup. BlockImage covers the screen from the
 * purchase until that popup closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StartMenuIAP : MonoBehaviour {
	[SerializeField] private Button NoAdsButton;
	[SerializeField] private StoreManager StoreManager;
	[SerializeField] private MessagePopup MessagePopup;
	[SerializeField] private AdvertisementTracker AdvertisementTracker;
	[SerializeField] private GameObject BlockImage;

	public void Start() {
		StartCoroutine("UpdateInitialisation");

		NoAdsButton.onClick.AddListener(() => {
			StartCoroutine("UpdateBuyNoAddsProduct");
		});
	}

	private IEnumerator UpdateBuyNoAddsProduct() {
		Product noAdsProduct = StoreManager.GetProductById("no.ads");
		StoreManager.BuyProduct(noAdsProduct);
		BlockImage.SetActive(true);

		// Waits for the purchase to finish before the result is judged.
		while (StoreManager.IsProcessingPurchase())
			yield return null;

		// Success needs both: the last purchase must be this product and it must carry a receipt.
		// Anything else shows the failure message.
		if (StoreManager.GetLastPurchasedProduct() == noAdsProduct &&
		    noAdsProduct.hasReceipt) {
			AdvertisementTracker.SetNoAdvertisementIAPBought(true);
			NoAdsButton.gameObject.SetActive(false);
			MessagePopup.Show("Advertisements have been removed!");
		} else {
			MessagePopup.Show("Failed to buy the no ads product,\nplease try again!");
		}

		// BlockImage stays up until the player dismisses the popup.
		while (MessagePopup.gameObject.activeSelf) {
			yield return null;
		}

		BlockImage.SetActive(false);
	}

	private IEnumerator UpdateInitialisation() {
		// Initialisation waits one frame before calling StoreManager.Initialize.
		yield return null;
		StoreManager.ProductDefinition[] productDefinitionTable = new StoreManager.ProductDefinition[]{
			new StoreManager.ProductDefinition{ Id = "no.ads", ProductType = ProductType.NonConsumable, StoreIds = new IDs{{"no.adds.mac", "MacAppStore"}}}
		};

		StoreManager.Initialize(productDefinitionTable);
		// The product table is polled until it is non-null, then one more frame passes before the
		// receipt is checked.
		while (StoreManager.GetProductTable() == null) {
			yield return null;
		}
		yield return null;

		if (StoreManager.GetProductById("no.ads").hasReceipt) {
			AdvertisementTracker.SetNoAdvertisementIAPBought(true);
			NoAdsButton.gameObject.SetActive(false);
		} else {
			NoAdsButton.interactable = true;
		}
	}
}
