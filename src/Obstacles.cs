using UnityEngine;

// Obstacle appear probabilities per stage row (level*5 + concept) and obstacle, filled from ObstacleBalanceData.
public class Obstacles : MonoBehaviour
{
	public static Obstacles i;

	public int[,] newProb = new int[11, 5];
	public int[,] overProb = new int[14, 6];
	public int[,] oldProb = new int[13, 6];
	public int[,] fallProb = new int[14, 3];	// hole types 1..3 (Appeartype)

	void Awake()
	{
		i = this;
	}
}
