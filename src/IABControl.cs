using UnityEngine;

// In-app purchase of blood packs 1..4 (5, 50, 150, 500 blood) through the store's billing.
public class IABControl : MonoBehaviour
{
	public static IABControl i;

	static readonly string[] products = {"blood_5", "blood_50", "blood_150", "blood_500"};

	void Awake()
	{
		i = this;
	}

	public void Purchase(int n)
	{
		StoreBilling.Purchase(products[n - 1], (productId, paid) =>
		{
			if(paid)
			{
				DataControl.i.Purchased(n);
			}
		});
	}
}
