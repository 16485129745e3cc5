/*
 * Registers the fuel products as consumables with Unity IAP at Start and listens for the store's
 * answers. BuyProductId starts a purchase only after OnInitialized has supplied the store
 * controller. The result arrives later through ProcessPurchase or OnPurchaseFailed, and both clear
 * IsProcessing. A processed product adds its fuel to the player and plays the refill sound.
 */
using System.Collections.Generic;
using Data;
using ExUnity;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Managers
{
    /// <summary>
    /// The fuel products of the shop, bought through the store; a completed purchase adds the product's fuel.
    /// </summary>
    public class Purchaser : SingletonUnity<Purchaser>, IStoreListener
    {
        /// <summary>
        /// Maps product ids to the fuel each adds; "afuel2" adds 200. The keys are also the
        /// products registered with the store at Start.
        /// </summary>
        private static readonly Dictionary<string, int> FuelOfProducts = new Dictionary<string, int>
        {
            {"afuel0", 30},
            {"afuel1", 80},
            {"afuel2", 200},
            {"afuel3", 500}
        };

        /// <summary>
        /// Null until OnInitialized runs, and until then BuyProductId only logs and returns.
        /// </summary>
        private IStoreController _storeController;

        /// <summary>
        /// True from a purchase's start until the store answers.
        /// </summary>
        public bool IsProcessing { get; private set; }

        private void Start()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var productId in FuelOfProducts.Keys)
            {
                builder.AddProduct(productId, ProductType.Consumable);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public void BuyProductId(string productId)
        {
            if (_storeController == null)
            {
                Debug.Log("BuyProductId failed: not initialized");
                return;
            }

            var product = _storeController.products.WithID(productId);
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("BuyProductId failed: no product " + productId);
                return;
            }

            IsProcessing = true;
            // The flag is set before the purchase starts, so whichever listener method answers
            // clears it.
            _storeController.InitiatePurchase(product);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Purchasing initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            IsProcessing = false;

            // A product id missing from the table grants nothing but is still marked Complete.
            if (FuelOfProducts.TryGetValue(e.purchasedProduct.definition.id, out var fuel))
            {
                SingletonUnity<Player>.Instance.Fuel += fuel;
                SingletonUnity<AudioManager>.Instance.PlayFuelRefill();
            }

            // Complete tells Unity IAP that the consumable has been delivered, so this purchase is
            // not passed to ProcessPurchase again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            IsProcessing = false;

            // A failed or cancelled purchase changes no fuel; it is only logged.
            Debug.Log($"Purchase of {product.definition.id} failed: {failureReason}");
        }
    }
}
