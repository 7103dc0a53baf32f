using UnityEngine;

// Small shared helpers.
public static class DcUtil
{
	// Detaches and destroys every child of parent.
	public static void removeAllChild(GameObject parent)
	{
		for(int k = parent.transform.childCount - 1; k >= 0; k--)
		{
			Transform child = parent.transform.GetChild(k);
			child.parent = null;
			GameObject.Destroy(child.gameObject);
		}
	}

	// Submits a run's score to the leaderboard.
	public static void uploadeUserScore(int score)
	{
		Singleton<GooglePlayManager>.instance.submitScoreById(DataManager.LEADERBOARD_ID, score);
	}
}
