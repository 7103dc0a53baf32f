using UnityEngine;

// Coupon code table 1 (data asset); MenuControl.checkReserveCode looks codes up in it.
public class adreserve1 : ScriptableObject
{
	public adreserve1Data[] dataArray;
}

[System.Serializable]
public class adreserve1Data
{
	public string CODE { get; set; }
}
