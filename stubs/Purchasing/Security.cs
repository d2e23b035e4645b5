// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security; the plug-in is not available
// here): no key is held, so no receipt ever validates: Validate always throws IAPSecurityException.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("Receipt not validated: " + (unityIAPReceipt ?? "no receipt"));
		}
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	public interface IPurchaseReceipt
	{
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		private GooglePlayReceipt()
		{
		}

		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public GooglePurchaseState purchaseState { get; private set; }
	}

	public enum GooglePurchaseState
	{
		Purchased,
		Cancelled,
		Refunded
	}
}
