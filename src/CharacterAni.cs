using UnityEngine;

// The player model's animations ("Wait", "Wait2", "Run").
public class CharacterAni : MonoBehaviour
{
	public static CharacterAni i;

	public Animation ani;

	void Awake()
	{
		i = this;
	}
}
