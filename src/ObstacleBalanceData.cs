using UnityEngine;

// Obstacle balance sheet (data asset): one row per level, map concept, obstacle and appear type.
public class ObstacleBalanceData : ScriptableObject
{
	public ObstacleBalanceDataData[] dataArray;
}

// One sheet row; every column is a string.
[System.Serializable]
public class ObstacleBalanceDataData
{
	public string Level { get; set; }
	public string Mapconcept { get; set; }
	public string Obstype { get; set; }
	public string Obsappearpbb { get; set; }
	public string Appeartype { get; set; }
	public string Appeartypepbb { get; set; }
}
