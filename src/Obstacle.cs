using UnityEngine;

// Initial probability of an obstacle's second appear type, per stage row and obstacle (filled from ObstacleBalanceData).
public class Obstacle : MonoBehaviour
{
	public static Obstacle i;

	public int[,] type2Prob = new int[14, 9];

	void Awake()
	{
		i = this;
	}
}
