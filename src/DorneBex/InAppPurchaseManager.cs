/*
 * Sells consumable premium-currency packages through Unity IAP and credits them to the player. The
 * first instance to wake becomes the static singleton and starts store initialization. That
 * registers three products, each keyed by a PremiumProductType name and mapped to per-store IDs.
 * When the store reports success, OnInitialized keeps the controller and copies store metadata
 * into each inspector-configured package. PurchaseProduct starts a purchase only when the store is
 * initialized and no other purchase is in flight, which m_PurchaseActive tracks. ProcessPurchase
 * maps the bought product ID back to a package, adds its amount to the player's balance, saves and
 * shows the success menu, while OnPurchaseFailed clears the flag and records the reason.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

namespace DorneBex
{
/// <summary>
/// Inspector-editable pairing of a product type with the amount of currency it grants. metaData
/// stays null until a successful store initialization fills it.
/// </summary>
[System.Serializable]
public class PremiumCurrencyPackage
{
   public PremiumProductType id;
	public int amount;
	public ProductMetadata metaData;
	
	public PremiumCurrencyPackage() {}
	public PremiumCurrencyPackage(PremiumProductType in_ID, int in_Amount) 
   {
		id = in_ID;
		amount = in_Amount;
	}
}

public class InAppPurchaseManager : MonoBehaviour, IStoreListener
{
   /// <summary>
   /// Set by the first Awake; a later instance neither replaces it nor starts initialization.
   /// </summary>
   static InAppPurchaseManager g_Instance = null;
   /// <summary>
   /// Read by GetIsoCodeFromPrice, which returns an empty string while this is null.
   /// </summary>
   static Dictionary<char, string> g_SymbolToIsoCurrency = null;
   /// <summary>
   /// Digits, space, comma and period are stripped from both ends of a formatted price so only the
   /// currency symbol remains, e.g. "1,99 €" trims to "€".
   /// </summary>
   static char[] g_Filter = new char[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ' ', ',', '.'};
   
   /// <summary>
   /// Store-specific IDs; code always refers to a product by its PremiumProductType name, and Unity
   /// IAP translates that to these per store. The small iOS ID differs from the Google Play one,
   /// while medium and large share the same strings.
   /// </summary>
   private static readonly string PRODUCT_ID_GOOGLEPLAY_GELEE_PACKAGE_S = "de.dornebexgames.honeyrun.geleeroyale.small";
   private static readonly string PRODUCT_ID_GOOGLEPLAY_GELEE_PACKAGE_M = "de.dornebexgames.honeyrun.geleeroyale.medium";
   private static readonly string PRODUCT_ID_GOOGLEPLAY_GELEE_PACKAGE_L = "de.dornebexgames.honeyrun.geleeroyale.large";

   private static readonly string PRODUCT_ID_IOS_GELEE_PACKAGE_S = "de.dornebexgames.honeyrun.geleeroyale.small_new";
   private static readonly string PRODUCT_ID_IOS_GELEE_PACKAGE_M = "de.dornebexgames.honeyrun.geleeroyale.medium";
   private static readonly string PRODUCT_ID_IOS_GELEE_PACKAGE_L = "de.dornebexgames.honeyrun.geleeroyale.large";

   /// <summary>
   /// Paired with the "WinRT" store name in InitializePurchasing.
   /// </summary>
   private static readonly string PRODUCT_ID_WINDOWS_STORE_GELEE_PACKAGE_S = "GeleeRoyalePackageSmall";
   private static readonly string PRODUCT_ID_WINDOWS_STORE_GELEE_PACKAGE_M = "GeleeRoyalePackageMedium";
   private static readonly string PRODUCT_ID_WINDOWS_STORE_GELEE_PACKAGE_L = "GeleeRoyalePackageLarge";

   /// <summary>
   /// Text of the most recent initialization or purchase failure reason, exposed through lastError.
   /// </summary>
   private string m_LastError;
   private IStoreController m_StoreController;
   private IExtensionProvider m_StoreExtensionProvider;
   /// <summary>
   /// Set when InitiatePurchase is called and cleared by ProcessPurchase (for a known package) or
   /// OnPurchaseFailed. While it is set, PurchaseProduct takes its failure branch.
   /// </summary>
   private bool m_PurchaseActive = false;
	
   /// <summary>
   /// Must list each PremiumProductType that can be bought, with its amount; a purchase whose ID
   /// has no entry here credits nothing.
   /// </summary>
   [SerializeField]
   private List<PremiumCurrencyPackage> m_Products;

   public static InAppPurchaseManager Instance
   {
      get { return g_Instance; }
   }

   /// <summary>
   /// Only the first instance registers itself and initializes purchasing; a duplicate is not
   /// destroyed.
   /// </summary>
   void Awake()
   {
      if (g_Instance == null) 
      {
         g_Instance = this;
         InitializePurchasing (); 
      }
   }

   /// <summary>
   /// Returns an ISO code only when the price's non-numeric remainder is exactly one character
   /// found in the symbol table. Otherwise it returns an empty string: a prefix like "kr 10" trims
   /// to "kr", length 2, and yields empty. A null price throws.
   /// </summary>
   public static string GetIsoCodeFromPrice(string in_FormattedPrice)
   {
      string _isoCode = string.Empty;

      // The second Trim removes other whitespace, such as a no-break space, that the filter does
      // not list.
      string _symbol = in_FormattedPrice.Trim (g_Filter).Trim();
      if (_symbol.Length == 1 && g_SymbolToIsoCurrency != null && g_SymbolToIsoCurrency.ContainsKey (_symbol [0])) {
	
	_isoCode =  g_SymbolToIsoCurrency[_symbol[0]];
      }

      return _isoCode;
   }

   /// <summary>
   /// Builds the catalog and starts asynchronous initialization; the outcome arrives later through
   /// OnInitialized or OnInitializeFailed on this object.
   /// </summary>
   private void InitializePurchasing()
   {
      if (!IsInitialized()) 
      {
         Debug.Log("Initialising In-App Purchases...");
         var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
         // The catalog ID is the enum name, the same string GetPremiumCurrencyPackage(string) and
         // OnInitialized compare against, so enum names and these keys must stay in step.
         builder.AddProduct(PremiumProductType.GeleeRoyalePackageSmall.ToString(), ProductType.Consumable, new IDs
                {
                    { PRODUCT_ID_GOOGLEPLAY_GELEE_PACKAGE_S, "GooglePlay" }, { PRODUCT_ID_IOS_GELEE_PACKAGE_S, "AppleAppStore" }, { PRODUCT_ID_WINDOWS_STORE_GELEE_PACKAGE_S, "WinRT" }
                }
         );
         builder.AddProduct(PremiumProductType.GeleeRoyalePackageMedium.ToString(), ProductType.Consumable, new IDs
                {
                    { PRODUCT_ID_GOOGLEPLAY_GELEE_PACKAGE_M, "GooglePlay" }, { PRODUCT_ID_IOS_GELEE_PACKAGE_M, "AppleAppStore" }, { PRODUCT_ID_WINDOWS_STORE_GELEE_PACKAGE_M, "WinRT" }
                }
         );
         builder.AddProduct(PremiumProductType.GeleeRoyalePackageLarge.ToString(), ProductType.Consumable, new IDs
                {
                    { PRODUCT_ID_GOOGLEPLAY_GELEE_PACKAGE_L, "GooglePlay" }, { PRODUCT_ID_IOS_GELEE_PACKAGE_L, "AppleAppStore" }, { PRODUCT_ID_WINDOWS_STORE_GELEE_PACKAGE_L, "WinRT" }
                }
         );
         // Returns before the store is ready; m_StoreController stays null until OnInitialized, so
         // purchases attempted before then show the failure menu.
         UnityPurchasing.Initialize(this, builder);
         Debug.Log("InitializePurchasing: Starting initialization..");
      }
   }

   /// <summary>
   /// Both references are assigned together in OnInitialized, so this is true only after a
   /// successful initialization.
   /// </summary>
   public bool IsInitialized()
   {
      return m_StoreController != null && m_StoreExtensionProvider != null;
   }

   public void PurchaseProduct(PremiumProductType in_Product)
   {
      PurchaseProduct (in_Product.ToString ());
   }

   public void PurchaseProductWSA(string in_ProductId, int in_Amount)
   {
   }

   /// <summary>
   /// Any path that does not reach InitiatePurchase, including an exception, closes all menus and
   /// shows the purchase-failed menu. The result of a started purchase comes later through
   /// ProcessPurchase or OnPurchaseFailed.
   /// </summary>
   private void PurchaseProduct(string productId)
   {
      try
      {
         if (IsInitialized() && !m_PurchaseActive)
         {
            // If Purchasing has been initialized ...
            Product product = m_StoreController.products.WithID (productId);
		
				// If the look-up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase) 
				{
					Debug.Log(String.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product
					// Set before InitiatePurchase so a second call while the store is handling
					// this one is rejected.
					m_PurchaseActive = true;
					m_StoreController.InitiatePurchase(product);
				}
				else 
				{
					Debug.Log ("PurchaseProduct: FAIL. Not purchasing product, either is not found or is not available for purchase");
               Menus.Instance.CloseAll();
               Menus.Instance.Show(MenuType.PurchaseFailed);
				}
			} 
         else 
         {
				// This branch is also taken when a purchase is already in progress.
				Debug.Log("PurchaseProduct: FAIL. Not initialized.");
				Menus.Instance.CloseAll();
				Menus.Instance.Show(MenuType.PurchaseFailed);
			} 
      } 
      catch (Exception e) 
      {
			Debug.Log ("PurchaseProduct: FAIL. Exception during purchase. " + e);
         Menus.Instance.CloseAll();
         Menus.Instance.Show(MenuType.PurchaseFailed);
      }
   }

   /// <summary>
   /// Linear search of the inspector list; returns the first package with that type, or null.
   /// </summary>
   public PremiumCurrencyPackage GetPremiumCurrencyPackage(PremiumProductType in_ProductId)
   {
      for (int i = 0; i < m_Products.Count; ++i) 
      {
         if (m_Products [i].id == in_ProductId) 
            return m_Products [i];
      }
		
      return null;
   }

   /// <summary>
   /// Matches by enum name, which is how ProcessPurchase maps a store catalog ID back to a package.
   /// Returns null for an unknown ID, and a null ID throws.
   /// </summary>
   public PremiumCurrencyPackage GetPremiumCurrencyPackage(string in_ProductId)
   {
      for (int i = 0; i < m_Products.Count; ++i) 
      {
         if (string.Equals(m_Products [i].id.ToString(), in_ProductId.ToString())) 
            return m_Products [i];
      }
		
      return null;
   }

   /// <summary>
   /// Records the reason; IsInitialized stays false afterwards, so every later purchase attempt
   /// shows the failure menu.
   /// </summary>
   public void OnInitializeFailed(InitializationFailureReason error) 
   {
      // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
      m_LastError = error.ToString ();
      Debug.LogError ("OnInitializeFailed InitializationFailureReason:" + error);
   }

   /// <summary>
   /// A known package raises ExtraGelee by its amount (e.g. 120 plus a 500 package gives 620),
   /// saves, refreshes the counter and unlock menu when present, and swaps to the success menu. The
   /// result is Complete whether or not a package matched.
   /// </summary>
   public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
   {
      // A consumable product has been purchased by this user.
      PremiumCurrencyPackage _package = GetPremiumCurrencyPackage (args.purchasedProduct.definition.id);
      if (_package != null) 
      {
         PlayerData.Instance.ExtraGelee += _package.amount;
         // Saves before returning Complete, so the new balance is stored before the store treats
         // the transaction as finished.
         PlayerData.Instance.Save(true);
         Debug.Log ("new balance: " + PlayerData.Instance.ExtraGelee);
         // Each UI refresh is skipped when that singleton is null.
         if (GeleeRoyaleCounter.Instance != null)
            GeleeRoyaleCounter.Instance.UpdateDisplay();
        
         if (UnlockMenu.Instance != null)
            UnlockMenu.Instance.UpdateMenu();

         Menus.Instance.CloseAll();
         Menus.Instance.Show(MenuType.PurchaseSuccess);
         m_PurchaseActive = false;
      }

      // Return a flag indicating whether this product has completely been received, or if the application needs 
      // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
      // saving purchased products to the cloud, and when that save is delayed. 
      return PurchaseProcessingResult.Complete;
   }
	
   /// <summary>
   /// Clears the in-flight flag so a new purchase can start; no menu is changed here.
   /// </summary>
   public void OnPurchaseFailed(Product i, PurchaseFailureReason p) 
   {
      // A purchase failed. Consider informing the user that the purchase did not proceed.
      m_LastError = p.ToString ();
      m_PurchaseActive = false;
   }
	
   /// <summary>
   /// Copies localized store metadata, such as price strings, into each package whose ID is in the
   /// catalog. Packages read through Products carry store prices only after this has run.
   /// </summary>
   public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
   {
      Debug.Log ("OnInitialized: PASS");
      // Purchasing has succeeded initializing. Collect our Purchasing references.
      m_StoreController = controller;
      m_StoreExtensionProvider = extensions;
		
      for (int i = 0; i < m_Products.Count; ++i) 
      {
         PremiumCurrencyPackage _package = m_Products [i];
        
         Product _product = m_StoreController.products.WithID (_package.id.ToString ());
         if (_product != null)
            _package.metaData = _product.metadata;
      }
   }

   /// <summary>
   /// Null until a failure has been reported.
   /// </summary>
   public string lastError
   {
      get { return m_LastError; }
   }

   /// <summary>
   /// Returns the live list, so changes made by callers affect the lookups here.
   /// </summary>
   public List<PremiumCurrencyPackage> Products
   {
      get { return m_Products; }
   }
}
}
