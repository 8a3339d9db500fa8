/*
 * Connects the shared IAPManager flow to a Java store object on Android through static events
 * raised by AndroidStoreInterface. The constructor creates the Java object and a persistent
 * message GameObject and subscribes the callbacks; Init then starts the Java side and attaches the
 * interface component. Billing-support callbacks set two flags that gate product queries,
 * purchases and restores. The first successful product-info reply triggers one automatic restore,
 * and restored or new purchases pass through optional signature verification, with consumables
 * consumed on the Java side before a transaction is reported finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelriLor.Store.IAP
{
    public class IAPManager_AndroidNative : IAPManager
    {
        public IAPManager_AndroidNative(ProductCatalogue products, string androidStoreKey) : base(products)
        {
            // The static GameObject makes setup happen once per process; a later instance returns
            // here before storeKey, m_storeObject or any event subscription is assigned.
            if (s_storeInterfaceGameObject != null)
                return;

            storeKey = androidStoreKey;

            // 1) Fetch store object
            m_storeObject = new AndroidJavaObject("com.melrilor.AndroidStore");

            // 2) Create a game object with the specific script types
            s_storeInterfaceGameObject = new GameObject(AndroidStoreMessageObjectName);
            GameObject.DontDestroyOnLoad(s_storeInterfaceGameObject);

            // 3) Set up callbacks
            AndroidStoreInterface.iapSupportedEvent += OnBillingSupported;
            AndroidStoreInterface.iapNotSupportedEvent += OnBillingNotSupported;
            AndroidStoreInterface.subsSupportedEvent += OnSubsBillingSupported;
            AndroidStoreInterface.subsNotSupportedEvent += OnSubsBillingNotSupported;
            AndroidStoreInterface.purchaseIapSuccess += OnPurchaseSucceeded;
            AndroidStoreInterface.purchaseIapFailed += OnPurchaseFailed;
            AndroidStoreInterface.consumeSuccess += OnConsumePurchaseSucceeded;
            AndroidStoreInterface.consumeFailed += OnConsumePurchaseFailed;
            AndroidStoreInterface.queryIapSuccess += OnProductInfoReceived;
            AndroidStoreInterface.queryIapFail += OnProductInfoRequestFailed;
            AndroidStoreInterface.queryPurchaseSuccess += OnIapPurchaseInfoReceived;
            AndroidStoreInterface.queryPurchaseFailed += OnIapPurchaseInfoFailed;
        }

        public override bool StoreReady {
            get {
                // Both flags start false, so this stays false until the Java side reports at least
                // one kind of billing as supported.
                return m_iapBillingSupported || m_subsBillingSupported;
            }
        }

        public override StoreType Store {
            get {
                return StoreType.GooglePlay;
            }
        }

        public override void Init()
        {
            bool forceRefresh = false;

            // The same name used for the message GameObject is handed to Java, tying the two
            // together.
            m_storeObject.Call("Init", forceRefresh, AndroidStoreMessageObjectName);


            AndroidStoreInterface storeInterface = s_storeInterfaceGameObject.AddComponent<AndroidStoreInterface>();
            storeInterface.SetStoreObject(m_storeObject);
        }

        public override void RequestInfoForProducts()
        {
            // Product identifiers are split by whether the owning product is a subscription; one
            // product can contribute several identifiers through ProductPurchasing.
            if (StoreReady) {
                var productList = new List<string>();
                var subList = new List<string>();
                foreach (var product in Catalogue.Products) {
                    if (product.Subscription) {
                        subList.AddRange(product.ProductPurchasing.ConvertAll((x) => x.ProductIdentifier));
                    } else {
                        productList.AddRange(product.ProductPurchasing.ConvertAll((x) => x.ProductIdentifier));
                    }
                }
                m_storeObject.Call("RequestProductInfo", productList.ToArray(), subList.ToArray());
            } else {
                OnProductInformationRequestFailed("Store is currently unavailable.");
            }
        }

        public override bool PurchaseProduct(StoreProduct product, Purchasing purchasing)
        {
            // Each purchase kind is gated by its own flag; a null purchasing falls back to the
            // product's default PurchaseInformation identifier.
            if ((m_iapBillingSupported && !product.Subscription) || (m_subsBillingSupported && product.Subscription)) {
                if (purchasing == null) {
                    m_storeObject.Call("Purchase", product.PurchaseInformation.ProductIdentifier, product.Subscription);
                } else {
                    m_storeObject.Call("Purchase", purchasing.ProductIdentifier, product.Subscription);
                }
            } else {
                OnPurchaseFailed("Store is currently unavailable.");
            }
            // Returns StoreReady, which reflects either flag, not which branch ran above.
            return StoreReady;
        }

        public override void RestorePurchases()
        {
            if (StoreReady) {
                // Clearing m_shouldRestorePurchases stops the next product-info reply from
                // starting another restore.
                m_restoringPurchases = true;
                m_shouldRestorePurchases = false;
                m_storeObject.Call("QueryPurchases");
            } else {
                OnRestorePurchasesFailed("Store is currently unavailable.");
            }
        }

        public override void FinishTransaction(Transaction transaction)
        {
            var androidTransaction = transaction as AndroidTransaction;
            if (androidTransaction != null) {
                // Consumables are not finished here: the Java Consume call reports back through
                // OnConsumePurchaseSucceeded, which then finishes the transaction.
                if (androidTransaction.Product.Consumable) {
                    if (androidTransaction.Product.PurchaseInformation != null) {
                        m_storeObject.Call("Consume", androidTransaction.PurchaseToken, transaction.ProductIdentifier, transaction.TransactionId);
                    }
                }
                else {
                    OnPurchaseFinished (transaction);
                }
            } else {
                OnPurchaseFinished (transaction);
            }
        }

        private void OnBillingSupported() {
            m_iapBillingSupported = true;
        }

        private void OnBillingNotSupported() {
            m_iapBillingSupported = false;
        }

        private void OnSubsBillingSupported() {
            m_subsBillingSupported = true;
        }

        private void OnSubsBillingNotSupported() {
            m_subsBillingSupported = false;
        }

        private void OnProductInfoReceived(IList<AndroidSkuInfo> skus)
        {
            foreach (var sku in skus) {
                // Copied into a local so the FindAll lambda captures this iteration's value.
                var skuInfo = sku;

                // Every catalogue Purchasing entry sharing the identifier receives the same
                // pricing object.
                List<Purchasing> purchasings = Catalogue.StoreIdentifiers.FindAll(s => s.ProductIdentifier == skuInfo.ProductId);

                foreach (var purchasing in purchasings) {
                    purchasing.Pricing = skuInfo;
                }
            }

            OnProductInformationRequestSucceeded();

            // True from construction until the first RestorePurchases call, so only the first
            // product-info reply restores automatically.
            if (m_shouldRestorePurchases) {
                RestorePurchases();
            }
        }

        private void OnIapPurchaseInfoReceived(IList<AndroidPurchase> purchases)
        {
            foreach (var purchase in purchases)
            {
                // Purchases whose identifier maps to no catalogue product are skipped; the rest go
                // through the same verification path as new purchases.
                var product = Catalogue.GetProductFromPurchaseProductIdentifier(purchase.ProductId);

                //Only process purchases which can be restored
                if(product != null)
                    OnPurchaseSucceeded(purchase);
            }

            // Reported finished after the whole list is processed, even if some purchases failed
            // verification.
            m_restoringPurchases = false;
            OnRestorePurchasesFinished();
        }

        private void OnProductInfoRequestFailed(string error)
        {
            OnProductInformationRequestFailed(error);
        }

        private void OnPurchaseSucceeded(AndroidPurchase purchase)
        {
            var transaction = TransactionForAndroidPurchase(purchase);
            if(transaction.Product != null)
            {
                if (Catalogue.VerifyPurchases)
                {
                    // Verification happens on the Java side using the raw purchase JSON, its
                    // signature and the key passed to the constructor.
                    var verified = m_storeObject.Call<bool>("Verify", purchase.Json, purchase.Signature, storeKey);
                    if (verified)
                    {
                        OnPurchaseSucceeded(transaction);
                    }
                    else
                    {
                        OnPurchaseFailed("Purchase failed to verify");
                        // A purchase that fails verification is still finished, so for a
                        // consumable it is consumed without being reported as succeeded.
                        FinishTransaction(transaction);
                    }
                }
                else
                {
                    OnPurchaseSucceeded(transaction);
                }
            }
            else
            {
                MelriLor.Core.Log.Error ("IAPManager: Purchase succeeded but product " + purchase.ProductId + " not found in dictionary!");
                OnPurchaseFailed ("Purchase succeeded but product " + purchase.ProductId + " not found in dictionary!");
                FinishTransaction (transaction);
            }
        }

        private void OnConsumePurchaseSucceeded(Transaction transaction)
        {
            OnPurchaseFinished(transaction);
        }

        private void OnConsumePurchaseFailed(string error)
        {
            // Only logged; the transaction is not finished on this path.
            MelriLor.Core.Log.Error ("IAPManager: Consume purchase Failed! error: " + error);
        }

        private void OnPurchaseAwaitingVerification(string purchaseData, string signature)
        {
            MelriLor.Core.Log.Debug ("MelriLor Store: Purchase awaiting verification for purchase " + purchaseData);
        }

        private void OnIapPurchaseInfoFailed(string message)
        {
            OnRestorePurchasesFailed(message);
        }

        private Transaction TransactionForAndroidPurchase(AndroidPurchase purchase) {
            // The raw purchase JSON serves as both purchase data and receipt, and the order id
            // becomes the transaction id.
            var transaction = new AndroidTransaction.AndroidBuilder()
                .SetSignature(purchase.Signature)
                .SetPurchaseData(purchase.Json)
                .SetPurchaseToken (purchase.PurchaseToken)
                .SetProduct(Catalogue.GetProductFromPurchaseProductIdentifier(purchase.ProductId))
                .SetTransactionId(purchase.OrderId)
                .SetReceipt(purchase.Json)
                .SetProductIdentifier(purchase.ProductId)
                .SetBundleName(Catalogue.GetBundleNameFromPurchaseProductIdentifier(purchase.ProductId))
                .Build();

            return transaction;
        }


        #region Declarations

        /// <summary>
        /// Key passed to the Java Verify call for each purchase signature check.
        /// </summary>
        private string storeKey;
        const string AndroidStoreMessageObjectName = "AndroidStoreMessageObject";

        private AndroidJavaObject m_storeObject;

        bool m_iapBillingSupported = false;
        bool m_subsBillingSupported = false;
        bool m_shouldRestorePurchases = true;

        /// <summary>
        /// Static and kept across scene loads by DontDestroyOnLoad, so it also serves as the
        /// one-time setup guard in the constructor.
        /// </summary>
        static GameObject s_storeInterfaceGameObject = null;

        #endregion
    }
}
