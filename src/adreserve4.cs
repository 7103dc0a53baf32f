using UnityEngine;

// Coupon code table 4 (data asset); MenuControl.checkReserveCode looks codes up in it.
public class adreserve4 : ScriptableObject
{
	public adreserve4Data[] dataArray;
}

[System.Serializable]
public class adreserve4Data
{
	public string CODE { get; set; }
}
