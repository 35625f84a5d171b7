using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Unity IAP/Demo")]

public class G_IAP : MonoBehaviour
	, IStoreListener
{
	public static G_IAP instance;

	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;
	private IMoolahExtension m_MoolahExtensions;
	private ISamsungAppsExtensions m_SamsungExtensions;
	private IMicrosoftExtensions m_MicrosoftExtensions;

	public bool m_IsGooglePlayStoreSelected;
	private bool m_IsSamsungAppsStoreSelected;
	private bool m_IsCloudMoolahStoreSelected;

	private string m_LastTransationID;
	private string m_LastReceipt;


	private string m_CloudMoolahUserName;
	private bool m_IsLoggedIn;


	private int m_SelectedItemIndex = -1; // -1 == no product

	private bool m_PurchaseInProgress;

	private HashSet<string> m_PendingProducts = new HashSet<string> ();

	private Selectable m_InteractableSelectable;

	//Validator recepiet
	private CrossPlatformValidator validator;


	void Awake()
	{
		// Only the first instance is published. A later instance still runs the rest of Awake and
		// initializes purchasing again.
		if (!instance) {
			instance = this;
		}

		var module = StandardPurchasingModule.Instance ();

		// The FakeStore supports: no-ui (always succeeding), basic ui (purchase pass/fail), and
		// developer ui (initialization, purchase, failure code setting). These correspond to
		// the FakeStoreUIMode Enum values passed into StandardPurchasingModule.useFakeStoreUIMode.
		module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

		var builder = ConfigurationBuilder.Instance(module);

		// This enables the Microsoft IAP simulator for local testing.
		builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;

		// This needs to be set before calling AddProduct()
		builder.Configure<IGooglePlayConfiguration> ().SetPublicKey ("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

		// Validation in ProcessPurchase depends on this flag. It is true only on Android with
		// Google Play as the selected store.
		m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.GooglePlay;

		//Configure moolah
		builder.Configure<IMoolahConfiguration>().appKey = "YOUR_MOOLAH_APP_KEY";
		builder.Configure<IMoolahConfiguration>().hashKey = "YOUR_MOOLAH_HASH_KEY";
		builder.Configure<IMoolahConfiguration>().SetMode(CloudMoolahMode.AlwaysSucceed);
		// Read by on_buy, which warns when this is set but m_IsLoggedIn is false.
		m_IsCloudMoolahStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.CloudMoolah;
		// Define our products.
		// In this case our products have the same identifier across all the App stores,
		// except on the Mac App store where product IDs cannot be reused across both Mac and
		// iOS stores.
		// So on the Mac App store our products have different identifiers,
		// and we tell Unity IAP this by using the IDs class.
		builder.AddProduct ("com.daltatia.larvaaction_300candy", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_300candy", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_1100candy", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_1100candy", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_3750candy", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_3750candy", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_7150candy", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_7150candy", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_14000candy", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_14000candy", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});


		builder.AddProduct ("com.daltatia.larvaaction_3starpackage", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_3starpackage", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_4starpackage", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_4starpackage", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_5starpackage", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_5starpackage", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_6starpackage", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_6starpackage", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_7starpackage", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_7starpackage", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_unlimitedadefense1day", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_unlimitedadefense1day", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_unlimitedaspeed1day", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_unlimitedaspeed1day", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		builder.AddProduct ("com.daltatia.larvaaction_unlimitedaattack1day", ProductType.Consumable, new IDs {
			{ "com.daltatia.larvaaction3_unlimitedaattack1day", MacAppStore.Name },
			{ "000000596586", TizenStore.Name },
			{"com.ff", MoolahAppStore.Name}
		});

		// Write Amazon's JSON description of our products to storage when using Amazon's local sandbox.
		// This should be removed from a production build.
		builder.Configure<IAmazonConfiguration>().WriteSandboxJSON(builder.products);

		// This enables simulated purchase success for Samsung IAP.
		// You would remove this, or set to SamsungAppsMode.Production, before building your release package.
		builder.Configure<ISamsungAppsConfiguration>().SetMode(SamsungAppsMode.AlwaysSucceed);

		// This records whether we are using Samsung IAP. It is useful to test this, as some features are unavailable; e.g.
		// Google receipt validation.
		m_IsSamsungAppsStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.SamsungApps;

		// This selects the group for Tizen Store products that have been defined in Tizen Store.
		// Set this to the group ID you have defined for your products.
		// This example uses Tizen's sandbox group ID, which you would replce.
		builder.Configure<ITizenStoreConfiguration>().SetGroupId ("100000085616");

		// Cross Platform Validator
		string _identifier = Application.identifier;
		validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), _identifier);

		// Now we're ready to initialize Unity IAP.
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		m_Controller = controller;
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
		m_SamsungExtensions = extensions.GetExtension<ISamsungAppsExtensions>();
		m_MoolahExtensions = extensions.GetExtension<IMoolahExtension> ();
		m_MicrosoftExtensions = extensions.GetExtension<IMicrosoftExtensions> ();


		// Deferred purchases are only logged. Approval or rejection later arrives through
		// ProcessPurchase or OnPurchaseFailed.
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

		foreach (var item in controller.products.all)
		{
			if (item.availableToPurchase)
			{
			}
		}

		// Populate the product menu now that we have Products
		if (m_Controller.products.all.Length > 0)
		{
			// Index 0 becomes the default selection once any product exists. With an empty catalog
			// it stays -1.
			m_SelectedItemIndex = 0;
		}

		LogProductDefinitions();
	}

	private void OnTransactionsRestored (bool success)
		{
			Debug.Log ("Transactions restored.");
		}

		/// <summary>
		/// iOS Specific
		/// This is called as part of Apple's 'Ask to buy' functonality,
		/// when a purchase is requested by a minor and referred to a parent
		/// for approval.
		///
		/// When the purchase is approved or rejected, the normal purchase events
		/// will fire.
		/// </summary>
		/// <param name="item">Item.</param>
	private void OnDeferred (Product item)
	{
		Debug.Log ("Purchase deferred: " + item.definition.id);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try {
			Debug.Log(e.purchasedProduct.receipt);


			m_LastTransationID = e.purchasedProduct.transactionID;
			m_LastReceipt = e.purchasedProduct.receipt;
			// Cleared before validation, so the flag resets even when the catch branch runs.
			m_PurchaseInProgress = false;

			// Receipts from Google Play and the Apple stores are checked locally before granting.
			if (m_IsGooglePlayStoreSelected ||
				Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.tvOS) {
				// Validate throws IAPSecurityException on a rejected receipt, which skips every
				// grant below. Purchases on other stores and platforms are granted without this
				// check.
				validator.Validate(e.purchasedProduct.receipt);
			}

			


			int _case = 0;

			// Both the shared ID and the Mac App Store variant map to the same code. The three
			// buff products match only their shared ID. An unmatched ID leaves _case at 0.
			if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_300candy" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_300candy") {
				_case = 101;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_1100candy" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_1100candy") {
				_case = 102;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_3750candy" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_3750candy") {
				_case = 103;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_7150candy" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_7150candy") {
				_case = 104;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_14000candy" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_14000candy") {
				_case = 105;

			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_3starpackage" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_3starpackage") {
				_case = 111;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_4starpackage" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_4starpackage") {
				_case = 112;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_5starpackage" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_5starpackage") {
				_case = 113;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_6starpackage" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_6starpackage") {
				_case = 114;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_7starpackage" || e.purchasedProduct.definition.id == "com.daltatia.larvaaction3_7starpackage") {
				_case = 115;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_unlimitedadefense1day") {
				_case = 116;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_unlimitedaspeed1day") {
				_case = 117;
			} else if (e.purchasedProduct.definition.id == "com.daltatia.larvaaction_unlimitedaattack1day") {
				_case = 118;
			}
				


			//IAP_SUCCESS
			if (_case == 116) {
				G_CLIENT_DATA.instance.getset_buff_def = 1;
				G_TIMER.instance.reset_iap_buff_def ();
				G_TIMER.instance.on_buff (0);
			} else if (_case == 117) {
				G_CLIENT_DATA.instance.getset_buff_speed = 1;
				G_TIMER.instance.reset_iap_buff_speed ();
				G_TIMER.instance.on_buff (1);
			} else if (_case == 118) {
				G_CLIENT_DATA.instance.getset_buff_attack = 1;
				G_TIMER.instance.reset_iap_buff_attack ();
				G_TIMER.instance.on_buff (2);
			} else {
				G_HTTP.instance.buy_Item (_case, 0);
			}

			// The key is created once with 0 and never overwritten here, so an existing value
			// survives later purchases.
			if (!PlayerPrefs.HasKey ("AD_VIEW")) {
				PlayerPrefs.SetInt ("AD_VIEW", 0);
			}
		} catch (IAPSecurityException ex) {
			//Fake receipt discovered!
			Debug.Log("SecurityException"+ex);
			G_POPUP.instance.pop_notice_ok_open("SSORY. PURCHASE CANCLED");
		}

		// Complete is returned on the exception path too, so a receipt that fails validation still
		// finishes the store transaction, with nothing granted.
		return PurchaseProcessingResult.Complete;
	}

	private IEnumerator ConfirmPendingPurchaseAfterDelay (Product p)
	{
		// The set holds each ID once. If the same product is pending twice, the first confirmation
		// removes it while the second is still waiting.
		m_PendingProducts.Add(p.definition.id);

		Debug.Log("Delaying confirmation of " + p.definition.id + " for 5 seconds.");
		yield return new WaitForSeconds(5);

		Debug.Log("Confirming purchase of " + p.definition.id);
		// Needs m_Controller from OnInitialized. Until this call, the purchase stays pending in
		// the store.
		m_Controller.ConfirmPendingPurchase(p);

		m_PendingProducts.Remove(p.definition.id);
	}

	public void OnPurchaseFailed (Product item, PurchaseFailureReason r)
	{
		Debug.Log ("Purchase failed: " + item.definition.id);
		Debug.Log (r);
		m_PurchaseInProgress = false;
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log("Billing failed to initialize!");

		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			G_POPUP.instance.pop_notice_ok_open ("AppNotKnown");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			// Ask the user if billing is disabled in device settings.
			Debug.Log("Billing disabled!");
			G_POPUP.instance.pop_notice_ok_open ("PurchasingUnavailable");
			break;
		// This reason only logs. Reasons not listed here produce only the log line above.
		case InitializationFailureReason.NoProductsAvailable:
			// Developer configuration error; check product metadata.
			Debug.Log("No products available for purchase!");
			break;
		}
	}

	public void on_buy(int a_case)
	{
		// When g_b_oneStore is set, this method does nothing, not even closing the popup.
		if (G_CLIENT_DATA.instance.g_b_oneStore == true) {
			return;
		}

		// Purchase codes 101-105 and 111-118 map to indices 0-12 and are the same codes
		// ProcessPurchase derives from product IDs. For example, 113 selects index 7, the
		// 5starpackage product. Any other code leaves the previous index in place.
		if (a_case == 101) {
			m_SelectedItemIndex = 0;
		} else if (a_case == 102) {
			m_SelectedItemIndex = 1;
		} else if (a_case == 103) {
			m_SelectedItemIndex = 2;
		} else if (a_case == 104) {
			m_SelectedItemIndex = 3;
		} else if (a_case == 105) {
			m_SelectedItemIndex = 4;
		} else if (a_case == 111) {
			m_SelectedItemIndex = 5;
		} else if (a_case == 112) {
			m_SelectedItemIndex = 6;
		} else if (a_case == 113) {
			m_SelectedItemIndex = 7;
		} else if (a_case == 114) {
			m_SelectedItemIndex = 8;
		} else if (a_case == 115) {
			m_SelectedItemIndex = 9;
		} else if (a_case == 116) {
			G_POPUP.instance.close_pop_buff ();

			m_SelectedItemIndex = 10;
		} else if (a_case == 117) {
			G_POPUP.instance.close_pop_buff ();

			m_SelectedItemIndex = 11;
		} else if (a_case == 118) {
			G_POPUP.instance.close_pop_buff ();

			m_SelectedItemIndex = 12;
		}
		// The buff popup is already closed at this point, even when the in-progress check below
		// rejects the request.
		if (m_PurchaseInProgress == true)
		{
			Debug.Log("Please wait, purchasing ...");
			return;
		}

		// Moolah Notification URL format (pseudocode):
		// <server-url>/api/process_cloudmoolah_history?
		//                 transactionId={transactionId}&userId={userId}&productId={productId}&
		//                 amount={amount}&currencyCode={currencyCode}&transactionTime={transactionTime}&
		//                 receiptInfo={receiptInfo}&sign={sign}"
		// Your service code should understand how to parse the Apple/Google signed receipt contained in this URL.
		// When Google receipts are used, you may use the optional developerPayload to identify the originating user name.

		// CloudMoolah does not provide a mechanism for returning purchase receipts, to avoid inadvertent duplicate purchases.
		// However, CloudMoolah does make a good-faith effort to notify the application's "purchaseNotificationURL"
		// whenever an error may have occurred.
		// To guarantee server-to-server notification, do not set the developerPayload.
		if (m_IsCloudMoolahStoreSelected && !m_IsLoggedIn)
		{
			Debug.LogWarning("CloudMoolah purchase notifications will not be forwarded server-to-server. Login incomplete.");
		}

		// Set before InitiatePurchase and cleared only by ProcessPurchase or OnPurchaseFailed, so
		// at most one purchase is in flight at a time.
		m_PurchaseInProgress = true;
		// The index must match the product's position in m_Controller.products.all, in the same
		// order as the table above. Calling this before OnInitialized leaves m_Controller null and
		// the index at -1.
		m_Controller.InitiatePurchase(m_Controller.products.all[m_SelectedItemIndex], "aDemoDeveloperPayload");
	}

	/*
	 * Printing product definitions for debugging
	 */
	private void LogProductDefinitions()
	{
		// Called only after m_Controller is assigned in OnInitialized.
		var products = m_Controller.products.all;
		foreach (var product in products)
		{
			Debug.Log(string.Format("id: {0}\nstore-specific id: {1}\ntype: {2}\nenabled: {3}\n",
				product.definition.id,
				product.definition.storeSpecificId,
				product.definition.type.ToString(),
				product.definition.enabled ? "enabled" : "disabled"));
		}
	}
}
