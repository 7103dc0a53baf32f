// The rules, branches and error paths the jobs rest on: start-up failures, daily login days, one-time rewards,
// limits and prices, cloud slots against local data.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through the GameTest harness: it sets environment values and saved data,
/// restarts, taps controls by name and checks the shown screens, the printed log, the saved data
/// and the cloud slot files. Restart reloads the game from what was saved, so each test sets its
/// state before the restart that reads it. Printed collects all output, and a test that reads
/// Printed.Length before a step checks only the output that step added. SetDaysSinceLogin and
/// SlotFile are the only shared helpers, and both work on the files under dir.
/// </summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Names slot n's file under the harness directory, so n = 0 gives cloud_slot0.bin; the cloud
	/// tests edit this file directly.
	/// </summary>
	string SlotFile(int n)
	{
		return Path.Combine(dir, "cloud_slot" + n + ".bin");
	}

	/// <summary>
	/// Writes the last login as today minus days in yyyy-MM-dd and saves it, so the next Restart
	/// sees that gap; 0 means a login earlier the same day.
	/// </summary>
	void SetDaysSinceLogin(int days)
	{
		Data.LastLoginDay = DateTime.Today.AddDays(-days).ToString("yyyy-MM-dd");
		Data.SaveLoginData();
	}

	[Theory]
	[InlineData("SERVICE_MISSING", true)]
	[InlineData("NETWORK_ERROR", false)]
	public void StartScreen_FailedConnection_QuitsOnlyForMissingOrOldService(string code, bool quits)
	{
		// The connection result is taken from this variable at start-up, so it must be set before
		// Restart; clearing it to null lets the next attempt succeed.
		Environment.SetEnvironmentVariable("GAME_GOOGLE_PLAY_RESULT", code);
		Restart();
		Assert.Contains("guestLoginLabel: Google+", Host.Show());
		Assert.False(LoginControl.instance.btnFBLogin.activeSelf);
		// Only SERVICE_MISSING opens the store page and asks the engine to quit; NETWORK_ERROR
		// stays on the login screen.
		Assert.Equal(quits, Printed.Contains("[Application] OpenURL https://play.google.com/store/apps/details?id=com.google.android.gms"));
		Assert.Equal(quits, Engine.quitRequested);
	}

	[Fact]
	public void StartScreen_GuestButtonRetriesConnection()
	{
		Environment.SetEnvironmentVariable("GAME_GOOGLE_PLAY_RESULT", "NETWORK_ERROR");
		Restart();
		// While the variable still holds the error, the tap retries and fails, leaving the login
		// panel up.
		Run("tap LoginControl.requestGuestLogin");
		Assert.Contains("screens: loginPanel", Host.Show());
		Environment.SetEnvironmentVariable("GAME_GOOGLE_PLAY_RESULT", null);
		Run("tap LoginControl.requestGuestLogin");
		Assert.Contains("guestLoginLabel: guest login", Host.Show());
		// A lost connection shows the guest button, which then connects again.
		GooglePlayConnection.instance.dispatch("player_disconnected");
		Assert.Contains("guestLoginLabel: Google+", Host.Show());
		// The first tap reconnects and turns the label back to guest login; only the second tap
		// goes on to the menu.
		Run("tap LoginControl.requestGuestLogin");
		Assert.Contains("guestLoginLabel: guest login", Host.Show());
		Run("tap LoginControl.requestGuestLogin");
		Assert.Contains("[host] menu scene loaded", Printed);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FacebookLoginAtStart_RewardOfferedOnce(bool dailyDue)
	{
		// Setting today as the last login keeps the daily reward from being due, so the sign-in
		// reward popup shows at once.
		if (!dailyDue)
			SetDaysSinceLogin(0);
		Run("tap LoginControl.requestFBLogin");
		Assert.Contains("[host] menu scene loaded", Printed);
		Assert.Equal(!dailyDue, Host.Show().Contains("PopupReward(Clone)"));
		if (dailyDue)
		{
			Restart();   // closed before claiming: the pending reward is kept
			Run("tap PopupLink.open");
		}
		Run("tap PopupReward.receive");
		// Both paths pay the 2000-soul sign-in reward; when the daily reward was due it adds 200
		// more, giving 2200.
		Assert.Equal(dailyDue ? 2200 : 2000, Data.TotalSoul);
		Assert.True(Data.RcvFBLoginCps);
		Restart();   // still signed in: on to the menu by itself
		Assert.True(Menu.titlePanel.activeSelf);
		Assert.DoesNotContain("PopupReward", Host.Show());
	}

	[Theory]
	[InlineData(0, 200)]   // same day: no popup, nothing paid
	[InlineData(3, 400)]   // a longer gap: back to day 0 (200)
	public void DailyLogin_DayRules(int daysSinceLogin, int souls)
	{
		ToTitle();
		SetDaysSinceLogin(daysSinceLogin);
		Restart();
		ToMenu();
		Assert.Equal(daysSinceLogin != 0, Host.Show().Contains("PopupDailyRw(Clone)"));
		if (daysSinceLogin != 0)
			Run("tap PopupLink.open");
		Assert.Equal(souls, Data.TotalSoul);
	}

	[Fact]
	public void DailyLogin_FiveDayCycle_DayFourPaysBloodThenWraps()
	{
		ToTitle();
		for (int day = 1; day <= 5; day++)
		{
			SetDaysSinceLogin(1);
			Restart();
			ToMenu();
			Run("tap PopupLink.open");
		}
		// The expected totals are 4900 souls (200 + 500 + 1000 + 3000 + 200) and 5 blood after
		// five one-day gaps.
		Assert.Equal(200 + 500 + 1000 + 3000 + 200, Data.TotalSoul);
		Assert.Equal(5, Data.TotalBlood);
	}

	[Fact]
	public void Achievement_ReportedTwice_OneMailboxEntry()
	{
		ToTitle();
		// Reporting the same achievement twice unlocks it once and leaves a single mailbox entry.
		Data.reportAchievement(MbPresent.AchieveType.run);
		Data.reportAchievement(MbPresent.AchieveType.run);
		Assert.Single(GooglePlayManager.instance.unlockedAchievements);
		Assert.Single(Data.MbPresents);
		Restart();
		ToMenu();
		// After the restart a further report unlocks nothing new and adds no entry, while the
		// unclaimed entry is still there.
		Data.reportAchievement(MbPresent.AchieveType.run);
		Assert.Empty(GooglePlayManager.instance.unlockedAchievements);
		Assert.Single(Data.MbPresents);
	}

	[Fact]
	public void Mailbox_RowsReindex_ClaimSurvivesRestart()
	{
		ToTitle();
		Data.reportAchievement(MbPresent.AchieveType.soul);           // 500 souls
		Data.reportAchievement(MbPresent.AchieveType.bronze_medal);   // 3 blood
		// The second receive taps the same first row, because the claimed row is removed and the
		// next one moves up; the souls add up as 200 + 500 = 700.
		Run("tap MenuControl.openMailBox", "tap MBItem.receive", "tap MBItem.receive");
		Assert.Equal(700, Data.TotalSoul);
		Assert.Equal(3, Data.TotalBlood);
		Restart();
		ToMenu();
		Assert.Empty(Data.MbPresents);
		Assert.Equal(700, Data.TotalSoul);
		Assert.Equal(3, Data.TotalBlood);
	}

	[Fact]
	public void CouponCode_WrongFails_RightPaysOnce()
	{
		ToTitle();
		// The lower-case code fails and offers no reward, so the check goes by letter case.
		Run("tap MenuControl.ToOptionPanel", "tap MenuControl.checkReserveCode runner-h1");
		Assert.Contains("[AndroidNative] message: 코드 인증 실패", Printed);
		Assert.DoesNotContain("PopupReward", Host.Show());
		Run("tap MenuControl.checkReserveCode RUNNER-H1", "tap PopupReward.receive");
		Assert.Equal(10, Data.TotalBlood);
		// Marks where the output stands, so the next check covers only the second code's attempt,
		// which prints no message.
		int from = Printed.Length;
		Run("tap MenuControl.checkReserveCode RUNNER-A2");
		Assert.DoesNotContain("[AndroidNative]", Printed.Substring(from));
		Restart();
		ToMenu();
		Run("tap MenuControl.ToOptionPanel");
		Assert.False(Menu.btnInputCode.GetComponent<BoxCollider>().enabled);
		Assert.Equal(10, Data.TotalBlood);
	}

	[Fact]
	public void Shop_TradeNeedsBlood_BloodOnlyWhenPaid()
	{
		ToTitle();
		Data.TotalBlood = 49;
		// With 49 blood neither shop item changes blood or souls; blood is bought only once
		// billing answers paid.
		Run("tap MenuControl.ToShopPanel_Soul", "tap ShopControl.buySoul50", "tap ShopControl.buyBlood50");
		Assert.Equal(49, Data.TotalBlood);
		Assert.Equal(200, Data.TotalSoul);
		StoreBilling.AnswerPaidForTest(true);   // the base resets it
		int from = Printed.Length;
		// A paid answer adds 50 (49 to 99), updates the label and saves cloud slot 0.
		Run("tap ShopControl.buyBlood50");
		Assert.Equal(99, Data.TotalBlood);
		Assert.Equal("99", Menu.bloodQty.text);
		Assert.Contains("[GooglePlay] cloud slot 0 saved", Printed.Substring(from));
	}

	[Fact]
	public void Items_LimitTen_TooFewSoulsAsksShop()
	{
		ToTitle();
		// Item 2 is at its limit of 10, so buying it changes nothing and asks for no souls.
		Data.Item2 = 10;
		Data.TotalSoul = 3999;
		Run("tap MenuControl.ToItemPanel", "tap DataControl.PurchaseItem 2");
		Assert.Equal(10, Data.Item2);
		Assert.False(Menu.askSoulPopup.activeSelf);
		// 3999 souls are too few for item 5, so nothing is bought and the soul popup opens, which
		// the shop button then replaces.
		Run("tap DataControl.PurchaseItem 5");
		Assert.Equal(0, Data.Item5);
		Assert.Equal(3999, Data.TotalSoul);
		Assert.True(Menu.askSoulPopup.activeSelf);
		Run("tap MenuControl.ToShopPanel_Soul");
		Assert.False(Menu.askSoulPopup.activeSelf);
		Assert.True(Menu.shopPanel.activeSelf);
	}

	[Fact]
	public void Items_EquipFillsUnlockedSlotsInOrder()
	{
		ToTitle();
		Data.Item3 = 3;
		Data.Slot3Unlock = true;
		// Slot 2 stays empty, so the item goes to slots 1 and 3; four presses leave two equipped
		// and the count at 3 - 2 = 1.
		Run("tap MenuControl.ToItemPanel", "tap MenuControl.PressItem 3", "tap MenuControl.PressItem 3", "tap MenuControl.PressItem 3", "tap MenuControl.PressItem 3");
		Assert.Equal("Item3", Menu.slot1Item.spriteName);
		Assert.False(Game.slot2Item);
		Assert.Equal("Item3", Menu.slot3Item.spriteName);
		Assert.Equal(1, Data.Item3);
	}

	[Fact]
	public void PowerUp_LevelFiveLast_TooFewSoulsAsksShop()
	{
		ToTitle();
		// Level 5 is the last, so buying again leaves the level at 5 and shows it as complete
		// instead of asking for souls.
		Data.Upgrade1[0] = 5;
		Data.TotalSoul = 499;
		Run("tap MenuControl.ToPowerUpPanel", "tap DataControl.SelectUpgrade 1", "tap DataControl.PurchaseUpgrade");
		Assert.Equal(5, Data.Upgrade1[0]);
		Assert.True(Menu.upgradeComplete.enabled);
		Assert.False(Menu.askSoulPopup.activeSelf);
		Run("tap DataControl.SelectUpgrade 2", "tap DataControl.PurchaseUpgrade");
		Assert.Equal(0, Data.Upgrade2[0]);
		Assert.Equal(499, Data.TotalSoul);
		Assert.True(Menu.askSoulPopup.activeSelf);
	}

	[Fact]
	public void Characters_SunNeedsConditions_LeavingRestoresSelected()
	{
		ToTitle();
		// At first the purchase only shows the condition popup; meeting the unlocks and stories,
		// then leaving the panel, resets the selection to character 0.
		Data.TotalSoul = 150000;
		Run("tap MenuControl.ToCharacterPanel", "tap Player.SelectCharacter 3", "tap DataControl.PurchaseCharacter");
		Assert.True(Menu.sunPurchasePopup.activeSelf);
		Assert.False(Data.SunUnlocked);
		Data.SomiUnlocked = Data.KimUnlocked = true;
		Array.Fill(Data.DaraeM, true);
		Array.Fill(Data.SomiM, true);
		Data.KimM[33] = Data.KimM[34] = true;
		Run("tap MenuControl.ToTitlePanel");   // leaving checks the stories too
		Assert.Equal(0, Game.selectedCharacter);
		Assert.True(Menu.characterSelected0.enabled);
		Run("tap MenuControl.ToCharacterPanel", "tap Player.SelectCharacter 3", "tap DataControl.PurchaseCharacter");
		Assert.True(Data.SunUnlocked);
		Assert.Equal(3, Game.selectedCharacter);
		// The second purchase unlocks character 3, selects it and spends all 150000 souls.
		Assert.Equal(0, Data.TotalSoul);
	}

	[Fact]
	public void Story_LockedDoesNotOpen_BackKeyToList()
	{
		ToTitle();
		// After the menu character changes, story 0 no longer opens and the list stays up.
		Run("tap MenuControl.ToStoryPanel", "tap MenuControl.ToStoryDetailPanel 1", "tap MenuControl.SetMenuCharacter 1", "tap MenuControl.ToStoryDetailPanel 0");
		Assert.True(Menu.storyPanel.activeSelf);
		Assert.False(Menu.storyDetailPanel.activeSelf);
		Run("tap MenuControl.SetMenuCharacter 0", "tap MenuControl.ToStoryDetailPanel 0", "key escape");
		Assert.True(Menu.storyPanel.activeSelf);
		Assert.False(Menu.storyDetailPanel.activeSelf);
	}

	[Fact]
	public void GameOver_BackKeyAndSkipShortenCountdown()
	{
		ToTitle();
		// The back key and the first skip leave the over panel up; only the second skip reaches
		// the result panel.
		Run("tap MainControl.StartGame", "tap MenuControl.ToOverPanel", "key escape", "tap MenuControl.PassWaitTime");
		Assert.True(Menu.overPanel.activeSelf);
		Run("tap MenuControl.PassWaitTime");
		Assert.True(Menu.resultPanel.activeSelf);
	}

	[Fact]
	public void ResultAfterGhost_ReviewThenFacebookLike()
	{
		ToTitle();
		// Having faced the ghost makes the first result offer the review link, whose reward is 3
		// blood.
		Game.facedGhost = true;
		Run("tap MainControl.StartGame", "tap MenuControl.ToResultPanel", "tap PopupLink.open");
		Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/details?id=com.example.runner", Printed);
		Run("tap PopupReward.receive");
		Assert.True(Data.RcvReviewCps);
		Assert.Equal(3, Data.TotalBlood);
		// The next result offers the like popup instead; closing it with the back key pays nothing
		// and keeps the result panel.
		Run("key escape", "tap MainControl.StartGame", "tap MenuControl.ToResultPanel");
		Assert.Contains("PopupFBLike(Clone)", Host.Show());
		Run("key escape");
		Assert.DoesNotContain("PopupFBLike", Host.Show());
		Assert.True(Menu.resultPanel.activeSelf);
		Assert.False(Data.RcvFBLikeCps);
	}

	[Fact]
	public void Options_CreditsFacebookMailAndLinks()
	{
		ToTitle();
		Run("tap MenuControl.ToOptionPanel", "tap MenuControl.ToCreditList", "key escape");
		Assert.False(Menu.creditList.activeSelf);
		Assert.True(Menu.optionPanel.activeSelf);
		Run("tap MenuControl.requestLoginOut", "tap MenuControl.ToSocialPanel");
		Assert.True(SPFacebook.instance.IsLoggedIn);
		// Exactly one reward popup is shown, and receiving it brings souls from 200 to 2200.
		Assert.Single(Regex.Matches(Host.Show(), "PopupReward"));   // the social screen's own sign-in offers none
		Run("tap PopupReward.receive");
		Assert.Equal(2200, Data.TotalSoul);
		Run("tap MenuControl.requestLoginOut");
		Assert.False(SPFacebook.instance.IsLoggedIn);
		Assert.Equal("facebook\nLogin", Menu.fbLoginLabel.text);
		// Signing in again after signing out offers no second reward.
		Run("tap MenuControl.requestLoginOut");
		Assert.DoesNotContain("PopupReward", Host.Show());
		Run("tap MenuControl.SendEmail", "tap MenuControl.OpenEventURL");
		Assert.Contains("[Application] OpenURL mailto:support@studio.example?subject=User report", Printed);
		Assert.Contains("[Application] OpenURL https://fanpage.example/", Printed);
	}

	[Fact]
	public void CloudSlot_TakenUnlessChangedHere()
	{
		ToTitle();
		// The start-up upload creates slot 0's file, which the test then edits to 999.
		Restart();   // the changed slots are uploaded at start
		File.WriteAllText(SlotFile(0), File.ReadAllText(SlotFile(0)).Replace("\"totalsoul\":200", "\"totalsoul\":999"));
		Restart();
		// With no local change since the upload, the cloud value is taken.
		Assert.Equal(999, Data.TotalSoul);
		ToMenu();
		Data.TotalSoul = 5;
		Data.SaveSoulData();
		File.WriteAllText(SlotFile(0), File.ReadAllText(SlotFile(0)).Replace("\"totalsoul\":999", "\"totalsoul\":777"));
		Restart();
		// A saved local change wins over the edited cloud value and is uploaded back to the slot.
		Assert.Equal(5, Data.TotalSoul);
		Assert.Contains("\"totalsoul\":5", File.ReadAllText(SlotFile(0)));
	}
}
