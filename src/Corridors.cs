using UnityEngine;

// The corridor the player runs through: stage counter and the per-stage block tables (filled by DataControl.Start
// from MapBalanceData at index level*5 + concept 1..4, so 15 entries for levels 1..3).
public class Corridors : MonoBehaviour
{
	public static Corridors i;

	public int currentStage = 1;
	public int[] stage1S = new int[15];
	public int[] stage2S = new int[15];
	public int[] stage3S = new int[15];
	public int[] stageBlock = new int[15];

	void Awake()
	{
		i = this;
	}

	// Back to stage 1 for the title screen.
	public void Prepare()
	{
		currentStage = 1;
	}
}
