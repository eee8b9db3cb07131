// Stand-in for the billing asset (Microtransactions): a store that answers unpaid. Every purchase
// reports failure and product data requests fail; only a test's own call (AnswerPaid) makes it answer paid.
using System;
using System.Collections.Generic;

public class ProductData
{
    public string ProductId { get; set; }
    public string FormattedPrice { get; set; }
}

namespace Microtransactions
{
    public class BuyProductResult
    {
        public bool success;
        public string productId;
    }

    public class ProductDataResult
    {
        public bool success;
        public List<ProductData> result = new List<ProductData>();
    }

    public interface IMicrotransactions
    {
        void BuyProduct(string productId, Action<BuyProductResult> onResult);
        void BuyProduct(string productId, bool autoConsume, Action<BuyProductResult> onResult);
        string GetProductName(string productId);
        void RequestProductData(string[] productIds, Action<ProductDataResult> onResult);
    }

    /// <summary>The store as this machine has it: no billing service, so nothing is ever paid.</summary>
    public class UnpaidStore : IMicrotransactions
    {
        /// <summary>Purchases asked for, in order.</summary>
        public readonly List<string> requested = new List<string>();
        private bool paid;

        /// <summary>For a test's own call only: the purchases after it are answered paid, as a billing service would.</summary>
        public void AnswerPaid() => paid = true;

        public void BuyProduct(string productId, Action<BuyProductResult> onResult) => BuyProduct(productId, true, onResult);

        public void BuyProduct(string productId, bool autoConsume, Action<BuyProductResult> onResult)
        {
            requested.Add(productId);
            onResult?.Invoke(new BuyProductResult { success = paid, productId = productId });
        }

        public string GetProductName(string productId) => productId;

        public void RequestProductData(string[] productIds, Action<ProductDataResult> onResult) =>
            onResult?.Invoke(new ProductDataResult { success = false });
    }
}
