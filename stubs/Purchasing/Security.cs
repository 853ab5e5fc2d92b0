// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): validators that accept no receipt, and empty tangle keys.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() : base("Receipt validation is not available: the receipt is refused.") { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public GooglePlayReceipt(string productID, string transactionID, DateTime purchaseDate) { this.productID = productID; this.transactionID = transactionID; this.purchaseDate = purchaseDate; }
        public string transactionID { get; }
        public string productID { get; }
        public DateTime purchaseDate { get; }
    }

    public class AppleReceipt { }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
        /// <summary>
        /// Throws for every receipt, whereas Unity IAP's validator returns the parsed receipts of a
        /// valid one.
        /// </summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) => throw new IAPSecurityException();
    }

    public class AppleValidator
    {
        public AppleValidator(byte[] appleRootCertificate) { }
        public AppleReceipt Validate(byte[] receiptData) => throw new IAPSecurityException();
    }

    public static class GooglePlayTangle { public static byte[] Data() => Array.Empty<byte>(); }
    public static class AppleTangle { public static byte[] Data() => Array.Empty<byte>(); }
}
