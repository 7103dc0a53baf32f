// Obstacle spawn slot of a map block: position in the block and its appear probability (from MapBalanceData).
public class SpawnBlockData
{
	public int pos;
	public int prob;

	public SpawnBlockData(int pos, int prob)
	{
		this.pos = pos;
		this.prob = prob;
	}
}
