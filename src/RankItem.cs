using UnityEngine;

// Friend ranking row on the social screen.
public class RankItem : MonoBehaviour
{
	public GameObject EventReceiver;
	public UILabel nameLabel;
	public UILabel rankLabel;
	public UILabel scoreLabel;
	public UITexture picture;
	public string pictureUrl;

	public void setName(string name)
	{
		nameLabel.text = name;
	}

	public void setRank(int rank)
	{
		rankLabel.text = rank.ToString();
	}

	public void setScore(int score)
	{
		scoreLabel.text = score.ToString();
	}

	// Only the URL is kept: the profile picture can't be downloaded here, so picture keeps its texture.
	public void setPicture(string url)
	{
		pictureUrl = url;
	}
}
