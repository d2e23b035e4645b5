/*
 * Builds an IProduct from one product's string fields in the Products JSON. Every product is
 * created as purchasable, non-consumable and priced in CNY. IsPurchased stays false until
 * HuaweiPurchaseStorage sets it. ToString lists each property on its own line for logging.
 */
using System.Collections.Generic;
using System.Text;

namespace DRARITEC.IAP
{
    class HuaweiProductWrapper : IProduct
    {
        /// <summary>
        /// Dictionary keys read by the constructor. If any field it reads is missing, the
        /// constructor throws KeyNotFoundException.
        /// </summary>
        private string _productName = "productName";
        private string _productDesc = "productDesc";
        private string _amount = "amount";
        private string _merchantName = "merchantName";
        private string _Id = "Id";
        private string _sdkChannel = "sdkChannel";

        public string Id { get; private set; }
        public bool CanBePurchased { get; private set; }
        public bool IsPurchased { get; set; }
        public string LocalizedTitle { get; private set; }
        public string LocalizedDescription { get; private set; }
        public string LocalizedPrice { get; private set; }
        public string Currency { get; private set; }
        public float Price { get; private set; }
        public string TransactionId { get; private set; }
        public ProductType ProductType { get; private set; }

        public HuaweiProductWrapper(Dictionary<string, string> productsInfo)
        {
            Id = productsInfo[_Id];
            CanBePurchased = true;
            IsPurchased = false;
            LocalizedTitle = productsInfo[_productName];
            LocalizedDescription = productsInfo[_productDesc];
            // The display price prefixes the raw amount string without reformatting it, so "6.00"
            // shows as "¥6.00".
            LocalizedPrice = "¥" + productsInfo[_amount];
            Currency = "CNY";
            // Parsed with the invariant culture, so a dot is always the decimal separator. For
            // example, "6.00" gives 6f, and an amount that is not a number throws FormatException.
            Price = System.Convert.ToSingle(productsInfo[_amount], System.Globalization.CultureInfo.InvariantCulture);
            // The transaction ID is the product ID, not a payment request ID.
            TransactionId = Id;
            // Because the product is NonConsumable, HuaweiPurchaseStorage includes it in the saved
            // list whenever it is purchased.
            ProductType = ProductType.NonConsumable;
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Id: " + Id);
            stringBuilder.AppendLine("Can be purchased: " + CanBePurchased);
            stringBuilder.AppendLine("Is purchased: " + IsPurchased);
            stringBuilder.AppendLine("Localized title: " + LocalizedTitle);
            stringBuilder.AppendLine("Localized description: " + LocalizedDescription);
            stringBuilder.AppendLine("Localized price: " + LocalizedPrice);
            stringBuilder.AppendLine("Currency: " + Currency);
            stringBuilder.AppendLine("Price: " + Price);
            stringBuilder.AppendLine("Transaction id: " + TransactionId);
            stringBuilder.AppendLine("ProductType: " + ProductType);
            return stringBuilder.ToString();
        }
    }
}
