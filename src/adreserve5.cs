using UnityEngine;

// Coupon code table 5 (data asset); MenuControl.checkReserveCode looks codes up in it.
public class adreserve5 : ScriptableObject
{
	public adreserve5Data[] dataArray;
}

[System.Serializable]
public class adreserve5Data
{
	public string CODE { get; set; }
}
