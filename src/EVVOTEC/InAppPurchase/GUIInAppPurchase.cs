using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using SimpleJSON;

namespace EVVOTEC.InAppPurchase
{
/// <summary>
/// intergrate the InAppPurchase to the project.
/// </summary>
    public class GUIInAppPurchase : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// One-shot callback. ProcessPurchase and DoPurchaseProcessSuccessEvent clear it after
        /// invoking it, and OnPurchaseFailed clears it as well.
        /// </summary>
        public System.Action PurchaseProcessSuccessEvent;
        public System.Action PurchaseProcessFailedNotInitializedEvent;

        /// <summary>
        /// Static, so the store connection outlives any single instance. Start only initializes
        /// while this is null.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        public static GUIInAppPurchase THIS;
        public static GUIInAppPurchase Instance
        {
            get
            {
                if (THIS == null)
                {
                    // Needs an active scene object named "Singleton" that carries this component.
                    // Otherwise Find returns null and GetComponent throws.
                    THIS = GameObject.Find("Singleton").GetComponent<GUIInAppPurchase>();
                }
                return THIS;
            }
        }


        private string resultString = string.Empty;
        /// <summary>
        /// Number of extra verification requests after the first one fails, so at most 6 requests
        /// with the value 5.
        /// </summary>
        private int maxReConnectTimes = 5;

        private static string[] kProductIDConsumableArray;

        [SerializeField]
        public string[] iapids;

        Product PurchasedProduct;

        // Use this for initialization
        void Start()
        {
			// Start overwrites any inspector value. The position of each ID is also its index into
			// GUIIAPHandler.iapCoinsNumber and iapRemoveAdFlag, so all three must keep the same
			// order and length.
			iapids = new string[] {"com.word.game.crossword.brain.puzzle.scapes.connect.noad", 


			"com.word.game.crossword.brain.puzzle.scapes.connect.us1", 

            "com.word.game.crossword.brain.puzzle.scapes.connect.us3",


			"com.word.game.crossword.brain.puzzle.scapes.connect.us5", 


			"com.word.game.crossword.brain.puzzle.scapes.connect.us10", 


			"com.word.game.crossword.brain.puzzle.scapes.connect.us20", "com.word.game.crossword.brain.puzzle.scapes.connect.specialus3" };
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }


            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Every ID is registered as Consumable under the same ID for both the Apple and Google
            // stores.
            kProductIDConsumableArray = new string[iapids.Length];
            for (int i = 0; i < iapids.Length; i++)
            {
                kProductIDConsumableArray[i] = iapids[i];
                builder.AddProduct(kProductIDConsumableArray[i], ProductType.Consumable, new IDs
        {
            { kProductIDConsumableArray[i], AppleAppStore.Name },
            { kProductIDConsumableArray[i], GooglePlay.Name },
        });
            }

            // The result arrives asynchronously through OnInitialized or OnInitializeFailed. Until
            // then IsInitialized is false and BuyProductID refuses to buy.
            UnityPurchasing.Initialize(this, builder);
        }

        bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    // Remembered so that the receipt of the product started here can be verified
                    // once ProcessPurchase runs.
                    PurchasedProduct = product;
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
                // Only the not-initialized case raises an event. A missing or unavailable product
                // just logs, and PurchaseProcessSuccessEvent stays subscribed.
                if (PurchaseProcessFailedNotInitializedEvent != null)
                {
                    PurchaseProcessFailedNotInitializedEvent();
                }
            }
        }

        /// <summary>
        /// Restoring is only attempted on Apple platforms. Restored transactions come back through
        /// ProcessPurchase.
        /// </summary>
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            Debug.LogError("Try RestorePurchase");
            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {

                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");
                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Notify the store that we wish to restore purchases. Provide a callback to log the result for debugging.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        // IStoreListener

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;


        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// With a pending callback from BuyItem, that callback grants the reward. Otherwise, for
        /// example for restored transactions, the reward is looked up by the purchased ID's index
        /// in iapids.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.LogError("Process Purchase Success");
            if (PurchaseProcessSuccessEvent != null)
            {
                PurchaseProcessSuccessEvent();
                // Cleared so the reward handler runs at most once per subscription.
                PurchaseProcessSuccessEvent = null;
            }
            else
            {
                try
                {
                    for (int i = 0; i < iapids.Length; i++)
                    {
                        // The index i must line up with GUIIAPHandler's coin and ad tables.
                        if (iapids[i].Equals(args.purchasedProduct.definition.id))
                        {
                            TORVONO.FlurryAnalytics.Instance.LogEvent("PurchaseRestore");
                            SingleInstance<GameData>.Instance.GetCoin(GUIIAPHandler.iapCoinsNumber[i]);
                            SingleInstance<GameData>.Instance.IAPCount += 1;
                            if ((!SingleInstance<AdController>.Instance.DontShowADEveryAgain) && GUIIAPHandler.iapRemoveAdFlag[i])
                            {
                                SingleInstance<AdController>.Instance.DontShowADEveryAgain = true;
                            }
                            TORVONO.FlurryAnalytics.Instance.LogEvent("PurchaseRestoreSuccess");
                            break;
                        }
                    }
                }
                catch (SystemException e)
                {
                    TORVONO.FlurryAnalytics.Instance.LogEvent("PurchaseRestoreFail");
                    Debug.LogError(e);
                }
            }
            // PurchasedProduct is the product this instance last started buying, which need not be
            // args.purchasedProduct.
            if (PurchasedProduct != null)
            {
                try
                {
                    PurchaseVerify(PurchasedProduct.receipt);
                }
                catch (SystemException e)
                {
                    Debug.LogError(e);
                }
            }
            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Lets GUIIAPHandler's test path grant a purchase without going through the store.
        /// </summary>
        public void DoPurchaseProcessSuccessEvent()
        {
            if (PurchaseProcessSuccessEvent != null)
            {
                PurchaseProcessSuccessEvent();
                PurchaseProcessSuccessEvent = null;
            }
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            if (PurchaseProcessSuccessEvent != null)
            {
                // Dropping the callback means a later purchase cannot grant this failed attempt's
                // reward.
                PurchaseProcessSuccessEvent = null;
            }
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }


        /// <summary>
        /// Expects a receipt JSON whose Payload field is itself a JSON string holding json and
        /// signature fields.
        /// </summary>
        private void PurchaseVerify(string receipt)
        {
            Debug.LogError("Purchase-Verify");

            JSONNode node = JSON.Parse(receipt);
            JSONNode PayloadNode = JSON.Parse(node["Payload"]);
            string json = PayloadNode["json"].Value;
            string signature = PayloadNode["signature"].Value;


            byte[] bytes1 = System.Text.Encoding.UTF8.GetBytes(json);
            byte[] bytes2 = System.Text.Encoding.UTF8.GetBytes(signature);
            // Both values are Base64-encoded from their UTF-8 bytes before being placed in the
            // query string.
            string base64EncodedString1 = System.Convert.ToBase64String(bytes1);
            string base64EncodedString2 = System.Convert.ToBase64String(bytes2);

            string queryString = "https://verify.example/IAP_NewWord.php" + "?inapp_purchase_data=" + base64EncodedString1 + "&inapp_data_signature=" + base64EncodedString2;

            StartCoroutine(IGetData(queryString));

        }

        /// <summary>
        /// Sends the verification request, retrying on error, and on a "yes" reply logs purchase
        /// analytics.
        /// </summary>
        IEnumerator IGetData(string queryString)
        {
            WWW www = new WWW(queryString);


            yield return www;

            if (www.error != null)
            {
                int retryCnt = 0;
                // Each retry issues a new request. The loop stops at the first success or after
                // maxReConnectTimes retries.
                while (www.error != null && retryCnt < maxReConnectTimes)
                {
                    retryCnt++;
                    www = new WWW(queryString);
                    yield return www;
                }
                if (www.error != null)
                {
                    resultString = "no";
                }
                yield return null;
            }

            resultString = www.text;
            // Only a response body of exactly "yes" counts as verified.
            if (string.Equals(resultString, "yes"))
            {

                // The analytics item name is the last dot-separated segment of the product ID,
                // e.g. "a.b.c" gives "c".
                string[] a = PurchasedProduct.definition.id.Split('.');
                string itemname = a[a.Length - 1];
                SingleInstance<FlurryManager>.Instance.LogPurchaseItem(itemname);

                // Each first-purchase metric is sent once, guarded by its own flag.
                if (!SingleInstance<GUIStatisticalData>.Instance.didReportFirstPurchaseDay)
                {
                    SingleInstance<FlurryManager>.Instance.LogFirstPurchaseDay(SingleInstance<GUIStatisticalData>.Instance.InstalledDays);
                    SingleInstance<GUIStatisticalData>.Instance.didReportFirstPurchaseDay = true;
                }
                if (!SingleInstance<GUIStatisticalData>.Instance.didReportFirstPurchaseLevel)
                {
                    SingleInstance<FlurryManager>.Instance.LogFirstPurchaseLevel(SingleInstance<GameData>.Instance.UnlockLevel);
                    SingleInstance<GUIStatisticalData>.Instance.didReportFirstPurchaseLevel = true;
                }

                // Counts only purchases confirmed by the verification response, unlike IAPCount,
                // which rises whenever a purchase is processed.
                SingleInstance<GameData>.Instance.RealIAPCount += 1;
            }
        }
    }
}
