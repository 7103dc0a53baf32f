// Stand-in for the store's in-app billing plugin: no store here, so a purchase answers unpaid unless a test says otherwise.
using System;

public static class StoreBilling
{
	private static bool answerPaid;

	public static void Purchase(string productId, Action<string, bool> onResult)
	{
		Console.WriteLine("[Billing] purchase " + productId + ": " + (answerPaid ? "paid (test)" : "unpaid (no store)"));
		onResult(productId, answerPaid);
	}

	// Only tests call this, to try the paid path.
	public static void AnswerPaidForTest(bool paid)
	{
		answerPaid = paid;
	}
}
