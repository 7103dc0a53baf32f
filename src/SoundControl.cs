using UnityEngine;

// The game's audio sources: background music, menu effects and the characters' story voices (one per story).
public class SoundControl : MonoBehaviour
{
	public static SoundControl i;

	public AudioSource bgmTitle;
	public AudioSource bgmTitleVoice;
	public AudioSource bgmStory;
	public AudioSource bgmNew;
	public AudioSource bgmOld;
	public AudioSource bgmOver;
	public AudioSource bgmEnd;
	public AudioSource bMenu;
	public AudioSource bTap;
	public AudioSource bonusSoul;
	public AudioSource gaugePiece;
	public AudioSource itemBuy;
	public AudioSource useItem;
	public AudioSource[] daraeMent = new AudioSource[12];
	public AudioSource[] somiMent = new AudioSource[12];
	public AudioSource[] kimMent = new AudioSource[12];
	public AudioSource[] sunMent = new AudioSource[12];

	void Awake()
	{
		i = this;
	}

	// The saved options (loaded by DataControl.Start, which must start first) reach the sources.
	void Start()
	{
		MuteBGM(!DataControl.i.bgmOn);
		MuteSound(!DataControl.i.soundOn);
	}

	AudioSource[] Bgms()
	{
		return new AudioSource[] {bgmTitle, bgmTitleVoice, bgmStory, bgmNew, bgmOld, bgmOver, bgmEnd};
	}

	AudioSource[][] Effects()
	{
		return new AudioSource[][] {new AudioSource[] {bMenu, bTap, bonusSoul, gaugePiece, itemBuy, useItem}, daraeMent, somiMent, kimMent, sunMent};
	}

	// Stops the other BGM tracks and plays this one, unless BGM is off in the options.
	public void PlayBGM(AudioSource bgm)
	{
		foreach(AudioSource s in Bgms())
		{
			if(s != null && s != bgm && s.isPlaying)
			{
				s.Stop();
			}
		}
		if(DataControl.i.bgmOn && !bgm.isPlaying)
		{
			bgm.Play();
		}
	}

	public void MuteBGM(bool mute)
	{
		foreach(AudioSource s in Bgms())
		{
			if(s != null)
			{
				s.mute = mute;
			}
		}
	}

	public void MuteSound(bool mute)
	{
		foreach(AudioSource[] group in Effects())
		{
			foreach(AudioSource s in group)
			{
				if(s != null)
				{
					s.mute = mute;
				}
			}
		}
	}

	// Stops the story voices of character 0..3 (Darae, Somi, Kim, Sun).
	public void StopMent(int character)
	{
		foreach(AudioSource s in Effects()[character + 1])
		{
			if(s != null && s.isPlaying)
			{
				s.Stop();
			}
		}
	}

	// Stops the voice source on the child object of that name (e.g. "Breath"), if there is one.
	public void StopVoice(string name)
	{
		Transform voice = transform.FindChild(name);
		if(voice != null && voice.GetComponent<AudioSource>() != null)
		{
			voice.GetComponent<AudioSource>().Stop();
		}
	}
}
