/*
 * Sells five consumable coin packs through the Android billing plugin. A static init registers the
 * product IDs, hooks the purchase, consume and setup callbacks, and starts the billing connection,
 * guarded so it runs once per process. A successful purchase is consumed at once, and the consume
 * callback adds the pack's coins to the saved total and to the level manager. After setup
 * succeeds, product details are fetched and any pack still reported as owned is consumed. Only
 * then is the class marked ready.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour {

	public const string COINS_25K = "coins_25k";
	public const string COINS_50K = "coins_50k";
	public const string COINS_100K = "coins_100k";
	public const string COINS_250K = "coins_250k";
	public const string COINS_500K = "coins_500k";
	
	/// <summary>
	/// This flag is static so the guard holds across every instance and scene load. Without it,
	/// each Awake would register the callbacks again, and a single purchase event would run each
	/// handler more than once.
	/// </summary>
	private static bool ListnersAdded;
	
	void Awake()
	{
		init ();
	}
	
	public static  void init() 
	{	


		if(ListnersAdded) {
			return;
		}
		
		AndroidInAppPurchaseManager.Client.AddProduct (COINS_25K);
		AndroidInAppPurchaseManager.Client.AddProduct (COINS_50K);
		AndroidInAppPurchaseManager.Client.AddProduct (COINS_100K);
		AndroidInAppPurchaseManager.Client.AddProduct (COINS_250K);
		AndroidInAppPurchaseManager.Client.AddProduct (COINS_500K);
		
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed  += OnProductConsumed; 
		
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected; 
		AndroidInAppPurchaseManager.Client.Connect("YOUR_BASE64_ENCODED_PUBLIC_KEY"); 
		
		ListnersAdded = true;
	}
	
	public static void  purchase(string SKU)
	{
		AndroidInAppPurchaseManager.Client.Purchase(SKU);
	}
	
	
	
	public static void consume(string SKU)
	{
		AndroidInAppPurchaseManager.Client.Consume (SKU);
		
		PlayerPrefs.SetInt ("AdsRemoved", 1);
	}
	
	public void  Purchase(int SKUIndex)
	{
		// Maps UI button indices to product IDs; for example, index 2 buys coins_100k. Any index
		// outside 0 to 4 does nothing.
		switch(SKUIndex)
		{
		case 0: 	purchase(COINS_25K); break;
		case 1: 	purchase(COINS_50K); break;
		case 2: 	purchase(COINS_100K); break;
		case 3: 	purchase(COINS_250K); break;
		case 4: 	purchase(COINS_500K); break;
		}
	}
	



	/// <summary>
	/// Set only after billing setup and product retrieval both succeed. It stays false if either
	/// one fails.
	/// </summary>
	static bool _isInited = false;

	public static bool isInited {
		get {
			return _isInited;
		}
	}



	//--------------------------------------
	// Private Methods
	//--------------------------------------
	
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		// Purchased coin packs are consumed right away so they can be bought again. SKUs that are
		// not coin packs are ignored.
		switch(purchase.SKU) 
		{
		case COINS_25K:	 	consume(COINS_25K); break;
		case COINS_50K: 	consume(COINS_50K); break;
		case COINS_100K: 	consume(COINS_100K); break;
		case COINS_250K: 	consume(COINS_250K); break;
		case COINS_500K: 	consume(COINS_500K); break;
		}
	}
	
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
		switch(purchase.SKU) 
		{
		// Writes the new total to PlayerPrefs and reads it back into the level manager so both
		// hold the same value. For example, 1000 coins plus the 25k pack stores and loads 26000.
		case COINS_25K:	 	print ("lel");PlayerPrefs.SetInt ("PlayerCoins", LevelManager.Instance.playerCoins + 25000); LevelManager.Instance.playerCoins = PlayerPrefs.GetInt ("PlayerCoins"); break;
		case COINS_50K: 	PlayerPrefs.SetInt ("PlayerCoins", LevelManager.Instance.playerCoins + 50000); LevelManager.Instance.playerCoins = PlayerPrefs.GetInt ("PlayerCoins"); break;
		case COINS_100K: 	PlayerPrefs.SetInt ("PlayerCoins", LevelManager.Instance.playerCoins + 100000); LevelManager.Instance.playerCoins = PlayerPrefs.GetInt ("PlayerCoins"); break;
		case COINS_250K: 	PlayerPrefs.SetInt ("PlayerCoins", LevelManager.Instance.playerCoins + 250000); LevelManager.Instance.playerCoins = PlayerPrefs.GetInt ("PlayerCoins"); break;
		case COINS_500K: 	PlayerPrefs.SetInt ("PlayerCoins", LevelManager.Instance.playerCoins + 500000); LevelManager.Instance.playerCoins = PlayerPrefs.GetInt ("PlayerCoins"); break;
		}
	}
	
	
	private static void OnProductPurchased(BillingResult result) {
		
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
		}
		
		Debug.Log ("Purchased Responce: " + result.response.ToString() + " " + result.message);
		
	}
	
	private static void OnProductConsumed(BillingResult result) {
		
		if(result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
			AndroidMessage.Create("Product Consume Failed", result.response.ToString() + " " + result.message);
		}
		
		Debug.Log ("Consume Response: " + result.response.ToString() + " " + result.message);
		
	}
	
	private static void OnBillingConnected(BillingResult result) {
		// Unhooks itself so the handler runs for only one setup result. On success it hooks the
		// retrieval callback before requesting details, so the result has a listener.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected; 
		if (result.isSuccess) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails ();
		}

		Debug.Log ("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	private static void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		
		if(result.isSuccess) {
			UpdateStoreData();
			_isInited = true;


		}
	}
	
	private static void UpdateStoreData() {
		
		foreach(GoogleProductTemplate template in AndroidInAppPurchaseManager.Client.Inventory.Products) {
			
			Debug.Log ("Loaded product: " + template.Title);
			
		}
		
		// Any pack the inventory still reports as purchased is consumed here. Its coins are
		// credited once the consume callback succeeds.
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COINS_25K)) {
			consume (COINS_25K);
		}
		
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COINS_50K)) {
			consume(COINS_50K);
		}
		
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COINS_100K)) {
			consume (COINS_100K);
		}
		
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COINS_250K)) {
			consume(COINS_250K);
		}

		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COINS_500K)) {
			consume(COINS_500K);
		}
	}
}
