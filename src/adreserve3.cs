using UnityEngine;

// Coupon code table 3 (data asset); MenuControl.checkReserveCode looks codes up in it.
public class adreserve3 : ScriptableObject
{
	public adreserve3Data[] dataArray;
}

[System.Serializable]
public class adreserve3Data
{
	public string CODE { get; set; }
}
