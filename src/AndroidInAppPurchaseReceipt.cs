/*
 * One store purchase record: the purchase time, the product id, and the subscription's start,
 * expiry and cancellation times, all filled in by the one constructor.
 */
using System;

public class AndroidInAppPurchaseReceipt
{
	public DateTime purchaseDate;
	public string productID;
	public DateTime subscriptionStartDate;
	public DateTime subscriptionExpirationDate;
	public DateTime cancellationDate;

	public AndroidInAppPurchaseReceipt(DateTime inPurchaseDate, string inProductID, DateTime inStartDate, DateTime inExpirationDate, DateTime inCancellationDate)
	{
		purchaseDate = inPurchaseDate;
		productID = inProductID;
		subscriptionStartDate = inStartDate;
		subscriptionExpirationDate = inExpirationDate;
		cancellationDate = inCancellationDate;
	}
}
