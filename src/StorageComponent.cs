/*
 * Builds a list of purchase buttons from store products and runs purchases from them. On start, a
 * coroutine defines ten consumable gold products, initialises the store manager and polls each
 * frame until the manager exposes its product table. It then instantiates a button from the prefab
 * for each product available to purchase. Clicking a button sends an analytics event and starts a
 * coroutine that waits for the purchase to finish and shows a success or failure message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections.Generic;

public class StorageComponent : MonoBehaviour
{

	/// <summary>
	/// Same length as the store's product table, but entries for unavailable products stay null.
	/// </summary>
	GameObject[] ProductGameObjectTable;

	[SerializeField]
	GameObject Prefab;

	[SerializeField]
	StoreManager StoreManager;

	[SerializeField]
	MessagePanel MessagePanel;

	[SerializeField]
	AnalyticsManager AnalyticsManager;

	public void Start()
	{
		StartCoroutine("UpdateInitialisation");
	}

	GameObject CreateProductButton(Product product)
	{
		GameObject ProductGameObject = Instantiate(Prefab);

		Button Button = ProductGameObject.GetComponent<Button>();
		Transform ProductGameObjectTransform = ProductGameObject.GetComponent<Transform>();

		// The prefab must have children named TitleLabel, DescriptionLabel and PriceLabel, each
		// with a Text component.
		ProductGameObjectTransform.FindChild("TitleLabel").GetComponent<Text>().text = product.metadata.localizedTitle;
		ProductGameObjectTransform.FindChild("DescriptionLabel").GetComponent<Text>().text = product.metadata.localizedDescription;
		ProductGameObjectTransform.FindChild("PriceLabel").GetComponent<Text>().text = product.metadata.localizedPriceString;

		// Putting the newly created product's game object in hieararchy to see in the UI.

		ProductGameObjectTransform.SetParent(GetComponent<Transform>());

		// Attaching Product purchasing logic to Button click event.

		Button.onClick.AddListener(() =>
		{
			AnalyticsManager.SendCustomEvent("product button clicked", new Dictionary<string, object>
			{
				{"product name", product.metadata.localizedTitle},
				{"product price", product.metadata.localizedPrice}
			});

			StartCoroutine("UpdateBuyProduct", product);
		});
			
		return ProductGameObject;
	}
		
	IEnumerator UpdateInitialisation()
	{
		// Creating the product definitions table.

		StoreManager.ProductDefinition[] productDefinitionTable = new StoreManager.ProductDefinition[10];
		
		// The first product is 100 gold coins; each later amount comes from the integer form of
		// Random.Range, so it falls between 100 and 499.
		int amountOfGold = 100;

		for (int i = 0; i < productDefinitionTable.Length;++i)
		{
			productDefinitionTable[i] = new StoreManager.ProductDefinition
			{
				Id = amountOfGold.ToString() + ".gold.coins",
				ProductType = ProductType.Consumable,
				StoreIds = new IDs
				{
					{amountOfGold.ToString() + ".gold.coins.mac", "MacAppStore"}
				}
			};

			amountOfGold = Random.Range(100,500);
		}
			
		StoreManager.Initialize(productDefinitionTable);

		// Wait until the store manager is ready for use.

		while (StoreManager.GetProductTable() == null)
		{
			// Yielding null resumes on the next frame, so initialisation does not block the game
			// loop.
			yield return null;
		}

		// Creating the product button game objects table.

		ProductGameObjectTable = new GameObject[StoreManager.GetProductTable().Length];

		for (int i = 0; i < StoreManager.GetProductTable().Length;++i)
		{
			if (StoreManager.GetProductTable()[i].availableToPurchase == true)
			{
				ProductGameObjectTable[i] = CreateProductButton(StoreManager.GetProductTable()[i]);	
			}
		}
	}

	IEnumerator UpdateBuyProduct(Product product)
	{
		StoreManager.BuyProduct(product);

		while (StoreManager.IsProcessingPurchase() == true)
		{
			yield return null;
		}

		// Success is judged by whether the store manager's last purchased product is this one;
		// otherwise the failure message is shown.
		if (StoreManager.GetLastPurchasedProduct() == product)
		{
			MessagePanel.Show("Succes!","Congratulations, " + product.metadata.localizedTitle + " has been added to your account!",new string[] {"Accept"});
		}
		else
		{
			MessagePanel.Show("Failed!",product.metadata.localizedTitle + " was not bought!", new string[] {"Accept"});
		}
	}
}
