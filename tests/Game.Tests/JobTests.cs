// One test per job the game offers (start, title, daily reward, items ... saved data, titles), done with the host's typed commands as a player would.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
	[Fact]
	public void StartScreen_GuestLogin()
	{
		Assert.Contains("screens: loginPanel", Host.Show());
		Assert.Contains("guestLoginLabel: guest login", Host.Show());
		Assert.True(LoginControl.instance.btnFBLogin.activeSelf);
		ToMenu();
		Assert.Contains("[host] menu scene loaded", Printed);
		Assert.True(Menu.titlePanel.activeInHierarchy);
	}

	[Fact]
	public void TitleScreen_Opens()
	{
		ToMenu();
		string shown = Host.Show();
		Assert.Contains("screens: titlePanel, coinsPanel, popupPanel, PopupDailyRw(Clone)", shown);
		Assert.Contains("titleMission1: Darae mission 0", shown);
		Assert.Contains("soulQty: 0", shown);
		Assert.True(SoundControl.i.bgmTitleVoice.isPlaying);
		Assert.Equal(0f, Menu.mailBox.GetComponent<MailBox>().countRoot.alpha);
	}

	[Fact]
	public void DailyReward_PaidAndRecorded()
	{
		ToMenu();
		Run("tap PopupLink.open");
		Assert.Equal(200, Data.TotalSoul);
		Assert.Equal("200", Menu.soulQty.text);
		Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Data.LastLoginDay);
		Assert.DoesNotContain("PopupDailyRw", Host.Show());
	}

	[Fact]
	public void Items_BuyEquipUnequipSlot()
	{
		ToTitle();
		Data.TotalSoul = 20000;
		Run("tap MenuControl.ToItemPanel", "tap DataControl.PurchaseItem 1");
		Assert.Equal(1, Data.Item1);
		Assert.Equal(18000, Data.TotalSoul);
		Assert.Equal("1", Menu.itemQty1.text);
		Run("tap MenuControl.PressItem 1");
		Assert.True(Game.slot1Item);
		Assert.Equal("Item1", Menu.slot1Item.spriteName);
		Assert.Equal(0, Data.Item1);
		Run("tap MenuControl.PressItemSlot 1");
		Assert.False(Game.slot1Item);
		Assert.Equal(1, Data.Item1);
		Run("tap MenuControl.PressItemSlot 2");
		Assert.True(Menu.slotPurchasePopup.activeSelf);
		Run("tap MenuControl.PurchaseSlot");
		Assert.True(Data.Slot2Unlock);
		Assert.Equal(3000, Data.TotalSoul);
		Assert.True(Menu.itemPanel.activeSelf);
	}

	[Fact]
	public void PowerUps_BuyNextLevel()
	{
		ToTitle();
		Data.TotalSoul = 1000;
		Run("tap MenuControl.ToPowerUpPanel", "tap DataControl.SelectUpgrade 3", "tap DataControl.PurchaseUpgrade");
		Assert.Equal(1, Data.Upgrade3[0]);
		Assert.Equal(500, Data.TotalSoul);
		Assert.Equal("pointO", Menu.upgradeP3[0].spriteName);
		Assert.Equal("1000", Menu.upgrade3Price.text);
	}

	[Fact]
	public void Characters_PreviewAndBuy()
	{
		ToTitle();
		Data.TotalSoul = 75000;
		Run("tap MenuControl.ToCharacterPanel", "tap Player.SelectCharacter 1");
		Assert.True(Menu.characterPurchase.activeSelf);
		Assert.Equal("75000", Menu.characterPrice.text);
		Assert.Equal(0, Game.selectedCharacter);
		Run("tap DataControl.PurchaseCharacter");
		Assert.True(Data.SomiUnlocked);
		Assert.Equal(1, Game.selectedCharacter);
		Assert.Equal(0, Data.TotalSoul);
		Assert.False(Menu.somiLock.activeSelf);
	}

	[Fact]
	public void Costumes_BuyAndSelect()
	{
		ToTitle();
		Data.TotalSoul = 75000;
		Data.TotalBlood = 200;
		Run("tap MenuControl.ToCostumePanel", "tap Player.SelectCostume 1");
		Assert.True(Menu.cosPurchase.activeSelf);
		Assert.Equal("75000", Menu.costumePrice.text);
		Run("tap DataControl.PurchaseCostume");
		Assert.True(Data.DaraeCostume1);
		Assert.Equal(0, Data.TotalSoul);
		Run("tap Player.SelectCostume 2", "tap DataControl.PurchaseCostume");
		Assert.True(Data.DaraeCostume2);
		Assert.Equal(0, Data.TotalBlood);
		Assert.Equal(2, Game.selectedCostume[0]);
		Run("tap Player.SelectCostume 1");
		Assert.Equal(1, Game.selectedCostume[0]);
		Assert.True(Menu.costumeDaraeDetail2[1].activeSelf);
		Assert.Equal(new[] {false, true, false, false, false}, new[] {Menu.cosD0Selected.enabled, Menu.cosD1Selected.enabled, Menu.cosD2Selected.enabled, Menu.cosD3Selected.enabled, Menu.cosD4Selected.enabled});
	}

	[Fact]
	public void Story_DetailAndBuyMissions()
	{
		ToTitle();
		Data.DaraeM[0] = true;
		Data.TotalSoul = 28000;
		Run("tap MenuControl.ToStoryPanel");
		Assert.True(Menu.daraeToggledObject[0].activeSelf);
		Assert.Equal("d02", Menu.daraeStoryIcon[1].spriteName);
		Assert.Equal("locked", Menu.daraeStoryIcon[2].spriteName);
		Run("tap MenuControl.ToStoryDetailPanel 1");
		Assert.Equal("Darae story 1", Menu.storyTitle.text);
		Assert.Equal("Darae mission 1", Menu.mission1Text.text);
		Assert.Equal("27000", Menu.pAllPrice.text);
		Run("tap MenuControl.PurchaseMission 2");
		Assert.True(Data.DaraeM[2]);
		Assert.Equal(18000, Data.TotalSoul);
		Assert.Equal("18000", Menu.pAllPrice.text);
		Run("tap MenuControl.PurchaseAllMission");
		Assert.True(Game.daraeM12[1]);
		Assert.Equal(0, Data.TotalSoul);
		Assert.Equal("\nDarae story line 1", Menu.missionStory.text);
		Assert.True(Menu.viewMissionRewardPopup.activeSelf);
	}

	[Fact]
	public void Missions_AndAchievements()
	{
		ToTitle();
		Data.TutorialPassed = true;   // the run's tutorial, as the running game sets it
		Run("tap MainControl.StartGame");
		Assert.True(Data.DaraeM[0]);
		Assert.True(Menu.missionCompletePopup.activeSelf);
		Assert.Equal("Darae mission 0", Menu.missionCompleteLabel.text);
		Assert.Contains("do_you_understand_the_game", GooglePlayManager.instance.unlockedAchievements);
		Assert.Equal("Reward - 500 Souls", Assert.Single(Data.MbPresents).StrTitle);
		Run("tap MenuControl.ToResultPanel");
		Assert.True(Menu.viewMissionPopup.activeSelf);
		Assert.Equal("Darae mission 0", Menu.viewMission2.text);
		// A later check for a character with no story done opens no story popup.
		Data.SomiUnlocked = true;
		Run("tap MenuControl.CloseViewMission true", "tap MenuControl.CloseViewMissionReward", "tap Player.SelectCharacter 1", "tap MenuControl.ToResultPanel");
		Assert.False(Menu.viewMissionPopup.activeSelf);
		Restart();
		ToMenu();
		Assert.True(Data.DaraeM[0]);
	}

	[Fact]
	public void Run_HudItemPause()
	{
		ToTitle();
		Data.Item1 = 1;
		Run("tap MenuControl.ToItemPanel", "tap MenuControl.PressItem 1", "tap MainControl.StartGame");
		Assert.True(Menu.playPanel.activeSelf);
		Assert.Equal("Item1", Menu.playItem1.spriteName);
		Assert.Equal(1, Game.itemsEquipped);
		Run("tap MenuControl.PressPlayItem playItem2 2");
		Assert.DoesNotContain("achievement unlocked", Printed);
		Game.distance = 42;
		Game.gainedSoul = 350;
		Game.tempSoul = 250;
		Corridors.i.currentStage = 7;
		Run("wait 0.1");
		Assert.Equal("42", Menu.playDistance.text);
		Assert.Equal("350", Menu.playSoul.text);
		Assert.Equal(0.75f, Menu.soulGauge.value, 3);
		Assert.True(Menu.gaugeA.enabled);
		Assert.Equal("X2", Menu.soulMultiplyLabel.text);
		Run("tap MenuControl.PressPlayItem playItem1 1");
		Assert.True(Player.i.usingShield);
		Assert.Equal("blank", Menu.playItem1.spriteName);
		Run("key escape");
		Assert.True(Menu.pausePanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Run("key escape");
		Assert.False(Menu.pausePanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void GameOver_ToResult()
	{
		ToTitle();
		Run("tap MainControl.StartGame");
		Game.usedBlood = 2;
		Game.gainedSoul = 120;
		Game.distance = 30;
		Run("tap MenuControl.ToOverPanel");
		Assert.True(Menu.overPanel.activeSelf);
		Assert.Equal("4 Blood", Menu.requiredBlood.text);
		Run("wait 5");
		Assert.True(Menu.resultPanel.activeSelf);
		Assert.Equal(320, Data.TotalSoul);
		Assert.Equal("4200", Menu.resultScore.text);
		Assert.Equal("30", Menu.resultDistance.text);
		Assert.Contains(DataManager.LEADERBOARD_ID + ":4200", GooglePlayManager.instance.submittedScores);
		Run("key escape");
		Assert.True(Menu.titlePanel.activeSelf);
		Assert.False(MainControl.i.playing);
	}

	[Fact]
	public void Options_SavedOnLeaving()
	{
		ToTitle();
		Run("tap MenuControl.ToOptionPanel");
		Assert.Equal("facebook\nLogin", Menu.fbLoginLabel.text);
		Assert.True(Menu.bgmOnSelected.activeSelf);
		Run("tap MenuControl.SetOptions 2", "tap MenuControl.SetOptions 10");
		Assert.True(Menu.bgmOffSelected.activeSelf);
		Assert.True(SoundControl.i.bgmTitle.mute);
		Menu.sensitivitySlider.value = 0.8f;   // dragged: the options screen reads it each frame
		Run("wait 0.1", "tap MenuControl.ToTitlePanel");
		Restart();
		ToMenu();
		Assert.False(Game.bgmOn);
		Assert.False(Game.pushOn);
		Assert.True(Game.soundOn);
		Assert.Equal(0.8f, Game.tiltSensitivity);
	}

	[Fact]
	public void CouponCode_Pays()
	{
		ToTitle();
		Run("tap MenuControl.ToOptionPanel", "tap MenuControl.checkReserveCode RUNNER-A1");
		Assert.Contains("PopupReward(Clone)", Host.Show());
		Run("tap PopupReward.receive");
		Assert.Equal(10, Data.TotalBlood);
		Assert.True(Data.RcvReservedPresent);
		Assert.False(Menu.btnInputCode.GetComponent<BoxCollider>().enabled);
		Assert.Equal("보상완료", Menu.lbInputCode.text);
	}

	[Fact]
	public void Shop_TradeAndBuy()
	{
		ToTitle();
		Data.TotalBlood = 5;
		Run("tap MenuControl.ToShopPanel_Soul");
		Assert.Contains("ShopContents(Clone), soulStoreRoot", Host.Show());
		Run("tap ShopControl.buySoul5");
		Assert.Equal(0, Data.TotalBlood);
		Assert.Equal(5200, Data.TotalSoul);
		Assert.Equal("5200", Menu.soulQty.text);
		Run("tap ShopControl.setBloodStore", "tap ShopControl.buyBlood5");
		Assert.Contains("bloodStoreRoot", Host.Show());
		Assert.Contains("[Billing] purchase blood_5: unpaid", Printed);
		Assert.Equal(0, Data.TotalBlood);
		Run("tap ShopControl.close");
		Assert.False(Menu.shopPanel.activeSelf);
	}

	[Fact]
	public void Mailbox_Receive()
	{
		ToTitle();
		Data.reportAchievement(MbPresent.AchieveType.soul);           // 500 souls
		Data.reportAchievement(MbPresent.AchieveType.bronze_medal);   // 3 blood
		MailBox badge = Menu.mailBox.GetComponent<MailBox>();
		Assert.Equal("2", badge.count.text);
		Run("tap MenuControl.openMailBox");
		Assert.Equal(2, Menu.mailBoxContents.GetComponent<MailBoxControl>().itemsGrid.transform.childCount);
		Run("tap MBItem.receive");
		Assert.Equal(700, Data.TotalSoul);
		Assert.Single(Data.MbPresents);
		Run("tap MailBoxControl.allReceive");
		Assert.Equal(3, Data.TotalBlood);
		Assert.Empty(Data.MbPresents);
		Run("tap MailBoxControl.close");
		Assert.False(Menu.mailBoxPanel.activeSelf);
		Assert.Equal("0", badge.count.text);
	}

	[Fact]
	public void RewardPopups_VideoOnce()
	{
		ToTitle();
		Run("tap MenuControl.showVodPopup", "tap PopupLink.open");
		Assert.Contains("[Application] OpenURL https://video.example/", Printed);
		Run("tap PopupReward.receive");
		Assert.Equal(3, Data.TotalBlood);
		Assert.True(Data.RcvVodCps);
		Run("tap MenuControl.showVodPopup", "tap PopupLink.open");
		Assert.DoesNotContain("PopupReward", Host.Show());
		Assert.Equal(3, Data.TotalBlood);
	}

	[Fact]
	public void Social_LoginRankingInvite()
	{
		string friends = Path.Combine(dir, "friends.json");
		File.WriteAllText(friends, "[{\"id\":\"1\",\"name\":\"Ann\",\"rank\":1,\"score\":1200},{\"id\":\"2\",\"name\":\"Bo\",\"rank\":2,\"score\":900}]");
		Environment.SetEnvironmentVariable("GAME_FACEBOOK_FRIENDS", friends);
		ToTitle();
		Run("tap MenuControl.ToSocialPanel");
		SocialControl social = SocialControl.instance;
		Assert.True(social.loginRoot.activeSelf);
		Assert.True(social.rewardDesc.activeSelf);
		Run("tap SocialControl.requestFBLogin");
		Assert.True(social.rankRoot.activeSelf);
		Assert.Equal(2, social.uiRankGrid.transform.childCount);
		Assert.Contains("nameLabel: Ann", Host.Show());
		Run("tap PopupReward.receive");
		Assert.Equal(2200, Data.TotalSoul);
		Assert.True(Data.RcvFBLoginCps);
		Run("tap SocialControl.showPopupRequestFriend", "tap SocialControl.requestToFriends", "tap SocialControl.showLeaderBoard", "tap SocialControl.showAchivmentsUI");
		Assert.Contains("[Facebook] app request", Printed);
		Assert.Contains("[GooglePlay] leaderboard screen " + DataManager.LEADERBOARD_ID, Printed);
		Assert.Contains("[GooglePlay] achievements screen", Printed);
	}

	[Fact]
	public void Quit_AsksSavesQuits()
	{
		ToTitle();
		Run("key escape");
		Assert.True(Menu.quitPopup.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Run("tap MenuControl.QuitNo");
		Assert.False(Menu.quitPopup.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Run("key escape");
		int from = Printed.Length;
		Run("tap MenuControl.QuitYes");
		string said = Printed.Substring(from);
		Assert.True(said.IndexOf("cloud slot 3 saved") < said.IndexOf("[Application] Quit"));
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void PushAndNotice()
	{
		ToTitle();
		Run("push soul 300");
		Assert.Equal(500, Data.TotalSoul);
		Assert.True(Menu.pushRewardPopup.activeSelf);
		Assert.Equal("You received 300Souls.", Menu.pushRewardLabel.text);
		Run("wait 4");
		Assert.False(Menu.pushRewardPopup.activeSelf);
		Run("push blood 2");
		Assert.Equal(2, Data.TotalBlood);
		Assert.Equal("You received 2Bloods.", Menu.pushRewardLabel.text);
		Run("tap MenuControl.ShowNotice");
		Assert.True(Menu.noNotice.activeInHierarchy);
		Run("tap MenuControl.CloseNotice");
		Assert.False(Menu.noticePanel.activeSelf);
	}

	[Fact]
	public void BalanceData_Loaded()
	{
		ToMenu();
		Assert.Equal(6, Corridors.i.stage1S[1]);
		Assert.Equal(3, Corridors.i.stage3S[1]);
		Assert.Equal(6 + 2 * 4 + 3 * 3, Corridors.i.stageBlock[1]);
		Assert.Equal(30, Obstacles.i.newProb[0, 1]);
		Assert.Equal(30, Obstacle.i.type2Prob[0, 0]);
		Assert.Equal(3, ((System.Collections.ArrayList)((System.Collections.ArrayList)Game.SpBlockDatas[0])[2]).Count);   // level 1's s3 row: three spawn slots
	}

	[Fact]
	public void SavedData_SurvivesRestart()
	{
		ToTitle();
		Data.SomiUnlocked = true;
		Data.SomiCostume1 = true;
		Data.reportAchievement(MbPresent.AchieveType.soul);
		Run("tap MenuControl.ToCharacterPanel", "tap Player.SelectCharacter 1", "tap MenuControl.ToCostumePanel", "tap Player.SelectCostume 1", "tap MainControl.StartGame");
		Game.gUsedShield[1] = 3;
		Game.gainedSoul = 100;
		Run("tap MenuControl.ToResultPanel", "key escape");
		Restart();
		ToMenu();
		Assert.Equal(300, Data.TotalSoul);
		Assert.True(Data.SomiUnlocked);
		Assert.Equal(1, Game.selectedCharacter);
		Assert.Equal(1, Game.selectedCostume[1]);
		Assert.Equal(3, Game.gUsedShield[1]);
		Assert.Equal("Reward - 500 Souls", Assert.Single(Data.MbPresents).StrTitle);
	}

	[Fact]
	public void MbPresentTitles_AdDebug()
	{
		ToTitle();
		Application.systemLanguage = SystemLanguage.Korean;
		Data.reportAchievement(MbPresent.AchieveType.soul);
		Application.systemLanguage = SystemLanguage.English;
		Data.reportAchievement(MbPresent.AchieveType.bronze_medal);
		Data.MbPresents.Add(new MbPresent(0, MbPresent.MBItemType.SOULFROMFRIEND, MbPresent.PresentType.Soul, 10, "Ann", "a gift"));
		Run("tap MenuControl.openMailBox");
		string shown = Host.Show();
		Assert.Contains("titleLabel: 업적보상 - 500 소울", shown);
		Assert.Contains("titleLabel: Reward - 3 Blood", shown);
		Assert.Contains("titleLabel: Ann님이", shown);
		AdDebug.Log("ad shown");
		AdDebug.LogWarning("ad slow");
#if DEBUG
		Assert.Contains("ad shown\n", Printed);
		Assert.Contains("[Warning] ad slow", Printed);
#else
		Assert.DoesNotContain("ad shown", Printed);
#endif
	}
}
