using UnityEngine;

// Story titles, mission texts and story lines per character. The game's own wording is not available,
// so each entry is a placeholder naming character, kind and index (e.g. "Darae mission 7").
public class TextControl : MonoBehaviour
{
	public static TextControl i;

	public string[] daraeTitle;
	public string[] daraeMission;
	public string[] daraeLines;
	public string[] somiTitle;
	public string[] somiMission;
	public string[] somiLines;
	public string[] kimTitle;
	public string[] kimMission;
	public string[] kimLines;
	public string[] sunTitle;
	public string[] sunMission;
	public string[] sunLines;

	void Awake()
	{
		i = this;
		daraeTitle = Fill("Darae story", 12);
		daraeMission = Fill("Darae mission", 34);
		daraeLines = Fill("Darae story line", 12);
		somiTitle = Fill("Somi story", 12);
		somiMission = Fill("Somi mission", 36);
		somiLines = Fill("Somi story line", 12);
		kimTitle = Fill("Kim story", 12);
		kimMission = Fill("Kim mission", 36);
		kimLines = Fill("Kim story line", 12);
		sunTitle = Fill("Sun story", 12);
		sunMission = Fill("Sun mission", 36);
		sunLines = Fill("Sun story line", 12);
	}

	static string[] Fill(string name, int count)
	{
		string[] texts = new string[count];
		for(int k = 0; k < count; k++)
		{
			texts[k] = name + " " + k;
		}
		return texts;
	}
}
