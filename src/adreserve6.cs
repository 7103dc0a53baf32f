using UnityEngine;

// Coupon code table 6 (data asset); MenuControl.checkReserveCode looks codes up in it.
public class adreserve6 : ScriptableObject
{
	public adreserve6Data[] dataArray;
}

[System.Serializable]
public class adreserve6Data
{
	public string CODE { get; set; }
}
