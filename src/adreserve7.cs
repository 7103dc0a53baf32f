using UnityEngine;

// Coupon code table 7 (data asset); MenuControl.checkReserveCode looks codes up in it.
public class adreserve7 : ScriptableObject
{
	public adreserve7Data[] dataArray;
}

[System.Serializable]
public class adreserve7Data
{
	public string CODE { get; set; }
}
