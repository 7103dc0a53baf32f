using UnityEngine;
using System.Collections;

// The player: run flags, item effects, and the character/costume choice of the menus.
public class Player : MonoBehaviour
{
	public static Player i;

	public GameObject player;
	public GameObject cameraTarget;
	public bool enableControl;
	public bool invincible;
	public bool pDied;
	public bool usingShield;
	public bool usingBooster;
	public bool usingMagnet;
	public bool usingSlow;
	public bool usingSoulPlus;
	public bool usingScorePlus;
	public bool usingSoulShield;

	const float itemTime = 5f;	// seconds an item lasts

	void Awake()
	{
		i = this;
	}

	// Previews character n; an owned one also becomes the selected one and is saved.
	public void SelectCharacter(int n)
	{
		DataControl d = DataControl.i;
		DataManager m = DataManager.instance;
		bool owned = n == 0 || (n == 1 && m.SomiUnlocked) || (n == 2 && m.KimUnlocked) || (n == 3 && m.SunUnlocked);

		d.selectedLockedCharacter = n;
		if(owned)
		{
			d.selectedCharacter = n;
			d.SaveSelectedCharacterData();
		}

		MenuControl ui = MenuControl.i;
		ui.characterSelected0.enabled = n == 0;
		ui.characterSelected1.enabled = n == 1;
		ui.characterSelected2.enabled = n == 2;
		ui.characterSelected3.enabled = n == 3;
		ui.characterPurchase.SetActive(!owned);
		ui.characterPurchased.SetActive(owned);
		ui.characterPrice.text = d.characterPrice[n].ToString();
	}

	// Previews costume n of the selected character; an owned one is also selected and saved.
	public void SelectCostume(int n)
	{
		DataControl d = DataControl.i;
		DataManager m = DataManager.instance;
		bool[,] owned = {
			{true, m.DaraeCostume1, m.DaraeCostume2, m.DaraeCostume3, m.DaraeCostume4},
			{true, m.SomiCostume1, m.SomiCostume2, m.SomiCostume3, m.SomiCostume4},
			{true, m.KimCostume1, m.KimCostume2, m.KimCostume3, m.KimCostume4},
			{true, m.SunCostume1, m.SunCostume2, m.SunCostume3, m.SunCostume4}};
		int c = d.selectedCharacter;

		d.selectedLockedCostume[c] = n;
		if(owned[c, n])
		{
			d.selectedCostume[c] = n;
			d.SaveSelectedCharacterData();
		}

		MenuControl ui = MenuControl.i;
		UISprite[] marks = new UISprite[][] {
			new UISprite[] {ui.cosD0Selected, ui.cosD1Selected, ui.cosD2Selected, ui.cosD3Selected, ui.cosD4Selected},
			new UISprite[] {ui.cosS0Selected, ui.cosS1Selected, ui.cosS2Selected, ui.cosS3Selected, ui.cosS4Selected},
			new UISprite[] {ui.cosK0Selected, ui.cosK1Selected, ui.cosK2Selected, ui.cosK3Selected, ui.cosK4Selected},
			new UISprite[] {ui.cosY0Selected, ui.cosY1Selected, ui.cosY2Selected, ui.cosY3Selected, ui.cosY4Selected}}[c];
		for(int k = 0; k < marks.Length; k++)
		{
			marks[k].enabled = k == n;
		}
		MenuControl.i.CostumeDetail();
		MenuControl.i.SetCostumePurchaseButton();
	}

	public void UseItem1()
	{
		StartCoroutine(ItemTime(on => usingShield = on));
	}

	public void UseItem2()
	{
		StartCoroutine(ItemTime(on => usingBooster = on));
	}

	public void UseItem3()
	{
		StartCoroutine(ItemTime(on => usingMagnet = on));
	}

	public void UseItem4()
	{
		StartCoroutine(ItemTime(on => usingSlow = on));
	}

	public void UseItem5()
	{
		StartCoroutine(ItemTime(on => usingSoulPlus = on));
	}

	public void UseItem6()
	{
		StartCoroutine(ItemTime(on => usingScorePlus = on));
	}

	// Item effect: on for itemTime seconds of game time, then off.
	IEnumerator ItemTime(System.Action<bool> flag)
	{
		flag(true);
		yield return new WaitForSeconds(itemTime);
		flag(false);
	}

	// Full soul gauge: shield on, with the "EffectShield2" particles under the player model.
	public void SoulGaugeShield()
	{
		usingSoulShield = true;
		Transform effect = player.transform.FindChild("EffectShield2");
		if(effect != null)
		{
			effect.GetComponent<ParticleSystem>().Play();
		}
	}
}
