namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Represents the result of an in-app purchase.

	/// </summary>
	public interface IInAppPurchaseResult
	{
		/// <summary>
		/// Finish this purchase.  Lets AdMob systems know that the purchase
		/// processing is complete.
		/// </summary>
		void FinishPurchase();

		/// <summary>
		/// Product that was purchased.
		/// </summary>
		string ProductId { get; }
		}
}
