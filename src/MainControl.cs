using UnityEngine;

// Run state: start, pause, resume, reset and end of a run.
public class MainControl : MonoBehaviour
{
	public static MainControl i;

	public bool playing;

	void Awake()
	{
		i = this;
	}

	// Start button: a new run.
	public void StartGame()
	{
		playing = true;
		MenuControl.i.ToPlayPanel();
	}

	public void PauseGame()
	{
		MenuControl.i.ToPausePanel();
	}

	public void ResumeGame()
	{
		MenuControl.i.pausePanel.SetActive(false);
		Time.timeScale = 1;
	}

	// Ends the run's state: nothing running, play data cleared, the player back in the title pose.
	public void ResetGame()
	{
		playing = false;
		DataControl.i.ResetPlayData();
		Player p = Player.i;
		p.pDied = false;
		p.invincible = false;
		p.enableControl = false;
		p.usingShield = p.usingBooster = p.usingMagnet = p.usingSlow = p.usingSoulPlus = p.usingScorePlus = p.usingSoulShield = false;
		CharacterAni.i.ani.Play("Wait");
		Time.timeScale = 1;
	}

	// Result screen to the title.
	public void EndGame()
	{
		ResetGame();
		MenuControl.i.ToTitlePanel();
	}
}
