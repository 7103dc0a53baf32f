using UnityEngine;

// Map balance sheet (data asset): one row per level, map concept and map type; DataControl.Start reads it.
public class MapBalanceData : ScriptableObject
{
	public MapBalanceDataData[] dataArray;
}

// One sheet row; every column is a string.
[System.Serializable]
public class MapBalanceDataData
{
	public string Level { get; set; }
	public string Mapconcept { get; set; }
	public string Maptype { get; set; }
	public string Mapappearcnt { get; set; }
	public string Obsappearpbb1 { get; set; }
	public string Obsposition1 { get; set; }
	public string Obsappearpbb2 { get; set; }
	public string Obsposition2 { get; set; }
	public string Obsappearpbb3 { get; set; }
	public string Obsposition3 { get; set; }
}
