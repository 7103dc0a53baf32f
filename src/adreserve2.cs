using UnityEngine;

// Coupon code table 2 (data asset); MenuControl.checkReserveCode looks codes up in it.
public class adreserve2 : ScriptableObject
{
	public adreserve2Data[] dataArray;
}

[System.Serializable]
public class adreserve2Data
{
	public string CODE { get; set; }
}
