using UnityEngine;

// Coupon code table 8 (data asset); MenuControl.checkReserveCode looks codes up in it.
public class adreserve8 : ScriptableObject
{
	public adreserve8Data[] dataArray;
}

[System.Serializable]
public class adreserve8Data
{
	public string CODE { get; set; }
}
