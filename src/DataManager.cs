using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// The player's saved data. Every value is kept locally through ES2 ("Userdata.txt?tag=…") and in
/// the four Google Play cloud save slots ("GGC"): slot 0 = souls, blood, upgrades, items, item
/// slots and characters; slot 1 = missions; slot 2 = achievements and reward flags; slot 3 = the
/// mailbox and the daily login. Also forwards the Facebook plugin's results to FBEventReceiver,
/// keeps the daily login count and turns achievements into mailbox presents.
/// The object lives on from the login screen into the menu.
/// </summary>
public class DataManager : MonoBehaviour
{
	public static DataManager instance;

	public const string LEADERBOARD_ID = "leaderboard_best_score";
	const string FILE = "Userdata.txt";
	const int SLOT_COUNT = 4;
	const int DAILY_REWARD_DAYS = 5;		// MenuControl.receiveDailyRw pays day 0..4
	const int MAX_SLOT0_RETRY = 3;			// nested updateGCCSlot0Failed → SaveGGCSlot0 retries

	public enum DAILY_LOGIN_TYPE
	{
		DAILY_NONE,				// already logged in today: no reward
		DAILY_CONTINUE_FIRST,	// first login, or the first after a gap: the count restarts at day 0
		DAILY_CONTINUE			// the day after the last login: the count goes on
	}

	// Groups of values, one Save… method each; SlotOf gives each group's cloud slot.
	enum Group
	{
		Soul, Upgrade, Item, Slot, Character,					// slot 0
		Mission,												// slot 1
		Achievement, FBLoginCps, FBLikeCps, ReviewCps, VodCps, ReserveCps,	// slot 2
		Mailbox, Login											// slot 3
	}

	#region Data
	public int TotalSoul { get; set; }
	public int TotalBlood { get; set; }

	// Upgrade level 0..5 per character (0 Darae, 1 Somi, 2 Kim, 3 Sun).
	public int[] Upgrade1 { get; } = new int[4];
	public int[] Upgrade2 { get; } = new int[4];
	public int[] Upgrade3 { get; } = new int[4];
	public int[] Upgrade4 { get; } = new int[4];
	public int[] Upgrade5 { get; } = new int[4];
	public int[] Upgrade6 { get; } = new int[4];
	public int[] Upgrade7 { get; } = new int[4];

	public int Item1 { get; set; }
	public int Item2 { get; set; }
	public int Item3 { get; set; }
	public int Item4 { get; set; }
	public int Item5 { get; set; }
	public int Item6 { get; set; }

	public bool Slot1Unlock { get; set; }
	public bool Slot2Unlock { get; set; }
	public bool Slot3Unlock { get; set; }

	public bool SomiUnlocked { get; set; }
	public bool KimUnlocked { get; set; }
	public bool SunUnlocked { get; set; }

	public bool DaraeCostume1 { get; set; }
	public bool DaraeCostume2 { get; set; }
	public bool DaraeCostume3 { get; set; }
	public bool DaraeCostume4 { get; set; }
	public bool SomiCostume1 { get; set; }
	public bool SomiCostume2 { get; set; }
	public bool SomiCostume3 { get; set; }
	public bool SomiCostume4 { get; set; }
	public bool KimCostume1 { get; set; }
	public bool KimCostume2 { get; set; }
	public bool KimCostume3 { get; set; }
	public bool KimCostume4 { get; set; }
	public bool SunCostume1 { get; set; }
	public bool SunCostume2 { get; set; }
	public bool SunCostume3 { get; set; }
	public bool SunCostume4 { get; set; }

	// Story mission flags: 12 stories x 3 (Darae's first story has one mission).
	public bool[] DaraeM { get; } = new bool[34];
	public bool[] SomiM { get; } = new bool[36];
	public bool[] KimM { get; } = new bool[36];
	public bool[] SunM { get; } = new bool[36];
	public bool TutorialPassed { get; set; }

	// One flag per achievement (index = (int)MbPresent.AchieveType, NONE excluded).
	public bool[] GAchReceived { get; } = new bool[(int)MbPresent.AchieveType.NONE];

	public List<MbPresent> MbPresents { get; } = new List<MbPresent>();

	// Rewards claimed once ("Cps") or pending (RcvFBLoginPresent).
	public bool RcvFBLoginCps { get; set; }
	// Set by LoginControl after a Facebook login; saved at once so a pending reward survives a restart.
	public bool RcvFBLoginPresent
	{
		get { return rcvFBLoginPresent; }
		set { rcvFBLoginPresent = value; SaveFBLoginCps(); }
	}
	bool rcvFBLoginPresent;
	public bool RcvFBLikeCps { get; set; }
	public bool RcvReviewCps { get; set; }
	public bool RcvVodCps { get; set; }
	public bool RcvReservedPresent { get; set; }

	// Reward amounts: Facebook login pays souls; video, review, like and coupon pay blood.
	public int FbLoginRwVale { get { return 2000; } }
	public int VodRwValue { get { return 3; } }
	public int ReservedRwValue { get { return 10; } }

	// Daily login: the last day recorded ("yyyy-MM-dd", "" = never) and the next reward index.
	public string LastLoginDay { get; set; }
	int loginDayCnt;
	#endregion

	// Receivers of the cloud and Facebook answers (sent by name; no handler is fine).
	public GameObject GGcEventReceiver { get; set; }
	public GameObject FBEventReceiver { get; set; }
	public bool ReceiveGGCSlot0Failed { get; set; }

	// Cloud bookkeeping: slots changed locally since their last upload (saved), the upload batch
	// in progress and the message that ends it.
	readonly bool[] ggcDirty = new bool[SLOT_COUNT];
	readonly bool[] inBatch = new bool[SLOT_COUNT];
	int batchLeft;
	string batchMsg;
	bool loadingSlots;
	int slot0FailDepth;

	// Facebook plugin event → receiver method.
	static readonly string[,] FB_EVENTS =
	{
		{ "facebook_init", "OnInit" },
		{ "facebook_auth", "OnAuth" },
		{ "facebook_auth_failed", "OnAuthFail" },
		{ "facebook_user_data_loaded", "OnUserDataLoaded" },
		{ "facebook_user_data_failed", "OnUserDataLoadFailed" },
		{ "facebook_friends_loaded", "OnFriendsDataLoaded" },
		{ "facebook_friends_failed", "OnFriendDataLoadFailed" },
		{ "facebook_post", "OnPost" },
		{ "facebook_post_failed", "OnPostFailed" }
	};

	// Achievement rewards, row = (int)AchieveType: present type (0 soul, 1 blood), amount.
	static readonly int[,] ACH_REWARDS =
	{
		{ 0, 500 },		// do_you_understand_the_game
		{ 0, 500 },		// soul
		{ 0, 500 },		// novice_runner
		{ 0, 1000 },	// soul_shards
		{ 0, 1000 },	// run
		{ 0, 2000 },	// souls_are_a_good_thing
		{ 0, 3000 },	// athlete
		{ 1, 3 },		// bronze_medal
		{ 0, 1000 },	// basic_power
		{ 1, 10 },		// super_power
		{ 0, 1000 },	// resurrection
		{ 0, 2000 },	// two_times_resurrection
		{ 0, 2000 },	// item_power
		{ 0, 2000 },	// steady_run
		{ 0, 3000 },	// seonyeong_is_weird
		{ 1, 3 },		// you_became_the_demon
		{ 1, 3 },		// i_am_fearless
		{ 1, 3 },		// playing_doctor
		{ 1, 3 },		// i_also_used_to_be_a_student
		{ 1, 5 },		// silver_medal
		{ 1, 10 },		// gold_medal
		{ 0, 5000 },	// novice_in_escape
		{ 1, 5 },		// beginning_expert
		{ 1, 10 },		// accepted_expert
		{ 1, 20 }		// accepted_legend
	};

	void Awake()
	{
		instance = this;
		foreach (Entry e in Entries)
		{
			e.reset();
		}

		SPFacebook fb = Singleton<SPFacebook>.instance;
		for (int i = 0; i < FB_EVENTS.GetLength(0); i++)
		{
			string method = FB_EVENTS[i, 1];
			fb.addEventListener(FB_EVENTS[i, 0], () => ToFB(method));
		}

		GoogleCloudManager cloud = Singleton<GoogleCloudManager>.instance;
		cloud.addEventListener("all_states_loaded", OnAllStatesLoaded);
		cloud.addEventListener("state_updated", OnStateUpdated);
		cloud.addEventListener("state_update_failed", OnStateUpdateFailed);
	}

	#region Saved values
	// One saved value (or the mailbox): its default, its ES2 save/load and its part of a cloud slot.
	class Entry
	{
		public string key;
		public Group group;
		public Action reset, save, load;
		public Func<JsonNode> toJson;
		public Action<JsonNode> fromJson;
	}

	List<Entry> entries;
	List<Entry> Entries
	{
		get
		{
			if (entries == null)
			{
				entries = new List<Entry>();
				Bind();
			}
			return entries;
		}
	}

	// The table of every saved value: group, ES2 tag, accessors and new-player default.
	void Bind()
	{
		Value(Group.Soul, "totalsoul", () => TotalSoul, v => TotalSoul = v, 0);
		Value(Group.Soul, "totalblood", () => TotalBlood, v => TotalBlood = v, 0);

		int[][] upgrades = { Upgrade1, Upgrade2, Upgrade3, Upgrade4, Upgrade5, Upgrade6, Upgrade7 };
		for (int i = 0; i < upgrades.Length; i++)
		{
			Values(Group.Upgrade, "upgrade" + (i + 1), upgrades[i]);
		}

		Value(Group.Item, "item1", () => Item1, v => Item1 = v, 0);
		Value(Group.Item, "item2", () => Item2, v => Item2 = v, 0);
		Value(Group.Item, "item3", () => Item3, v => Item3 = v, 0);
		Value(Group.Item, "item4", () => Item4, v => Item4 = v, 0);
		Value(Group.Item, "item5", () => Item5, v => Item5 = v, 0);
		Value(Group.Item, "item6", () => Item6, v => Item6 = v, 0);

		// The first item slot is free; slots 2 and 3 are bought.
		Value(Group.Slot, "slot1unlock", () => Slot1Unlock, v => Slot1Unlock = v, true);
		Value(Group.Slot, "slot2unlock", () => Slot2Unlock, v => Slot2Unlock = v, false);
		Value(Group.Slot, "slot3unlock", () => Slot3Unlock, v => Slot3Unlock = v, false);

		Value(Group.Character, "somiunlocked", () => SomiUnlocked, v => SomiUnlocked = v, false);
		Value(Group.Character, "kimunlocked", () => KimUnlocked, v => KimUnlocked = v, false);
		Value(Group.Character, "sununlocked", () => SunUnlocked, v => SunUnlocked = v, false);
		Value(Group.Character, "daraecostume1", () => DaraeCostume1, v => DaraeCostume1 = v, false);
		Value(Group.Character, "daraecostume2", () => DaraeCostume2, v => DaraeCostume2 = v, false);
		Value(Group.Character, "daraecostume3", () => DaraeCostume3, v => DaraeCostume3 = v, false);
		Value(Group.Character, "daraecostume4", () => DaraeCostume4, v => DaraeCostume4 = v, false);
		Value(Group.Character, "somicostume1", () => SomiCostume1, v => SomiCostume1 = v, false);
		Value(Group.Character, "somicostume2", () => SomiCostume2, v => SomiCostume2 = v, false);
		Value(Group.Character, "somicostume3", () => SomiCostume3, v => SomiCostume3 = v, false);
		Value(Group.Character, "somicostume4", () => SomiCostume4, v => SomiCostume4 = v, false);
		Value(Group.Character, "kimcostume1", () => KimCostume1, v => KimCostume1 = v, false);
		Value(Group.Character, "kimcostume2", () => KimCostume2, v => KimCostume2 = v, false);
		Value(Group.Character, "kimcostume3", () => KimCostume3, v => KimCostume3 = v, false);
		Value(Group.Character, "kimcostume4", () => KimCostume4, v => KimCostume4 = v, false);
		Value(Group.Character, "suncostume1", () => SunCostume1, v => SunCostume1 = v, false);
		Value(Group.Character, "suncostume2", () => SunCostume2, v => SunCostume2 = v, false);
		Value(Group.Character, "suncostume3", () => SunCostume3, v => SunCostume3 = v, false);
		Value(Group.Character, "suncostume4", () => SunCostume4, v => SunCostume4 = v, false);

		Values(Group.Mission, "daraem", DaraeM);
		Values(Group.Mission, "somim", SomiM);
		Values(Group.Mission, "kimm", KimM);
		Values(Group.Mission, "sunm", SunM);
		// DataControl saves this one itself under Gamedata.txt, so it is read from there too.
		Value(Group.Mission, "tutorialpassed", () => TutorialPassed, v => TutorialPassed = v, false, "Gamedata.txt");

		Values(Group.Achievement, "gachreceived", GAchReceived);
		Value(Group.FBLoginCps, "rcvfblogincps", () => RcvFBLoginCps, v => RcvFBLoginCps = v, false);
		Value(Group.FBLoginCps, "rcvfbloginpresent", () => rcvFBLoginPresent, v => rcvFBLoginPresent = v, false);
		Value(Group.FBLikeCps, "rcvfblikecps", () => RcvFBLikeCps, v => RcvFBLikeCps = v, false);
		Value(Group.ReviewCps, "rcvreviewcps", () => RcvReviewCps, v => RcvReviewCps = v, false);
		Value(Group.VodCps, "rcvvodcps", () => RcvVodCps, v => RcvVodCps = v, false);
		Value(Group.ReserveCps, "rcvreservedpresent", () => RcvReservedPresent, v => RcvReservedPresent = v, false);

		entries.Add(new Entry
		{
			key = "mbpresents", group = Group.Mailbox,
			reset = () => MbPresents.Clear(),
			save = SaveMbLocal, load = LoadMbLocal, toJson = MbToJson, fromJson = MbFromJson
		});
		Value(Group.Login, "lastloginday", () => LastLoginDay, v => LastLoginDay = v ?? "", "");
		Value(Group.Login, "logindaycnt", () => loginDayCnt, v => loginDayCnt = v, 0);
	}

	static string Id(string tag, string file = FILE)
	{
		return file + "?tag=" + tag;
	}

	void Value<T>(Group g, string tag, Func<T> get, Action<T> set, T def, string file = FILE)
	{
		string id = Id(tag, file);
		entries.Add(new Entry
		{
			key = tag, group = g,
			reset = () => set(def),
			save = () => ES2.Save<T>(get(), id),
			load = () => { if (ES2.Exists(id)) set(ES2.Load<T>(id)); },
			toJson = () => JsonSerializer.SerializeToNode(get()),
			fromJson = n => set(JsonSerializer.Deserialize<T>(n))
		});
	}

	// Fixed-length arrays: loaded values are copied in, so the lengths never change.
	void Values<T>(Group g, string tag, T[] arr)
	{
		string id = Id(tag);
		entries.Add(new Entry
		{
			key = tag, group = g,
			reset = () => System.Array.Clear(arr, 0, arr.Length),
			save = () => ES2.Save<T>(arr, id),
			load = () => { if (ES2.Exists(id)) CopyInto(ES2.LoadArray<T>(id), arr); },
			toJson = () => JsonSerializer.SerializeToNode(arr),
			fromJson = n => CopyInto(JsonSerializer.Deserialize<T[]>(n), arr)
		});
	}

	static void CopyInto<T>(T[] src, T[] dst)
	{
		if (src != null)
		{
			System.Array.Copy(src, dst, src.Length);
		}
	}

	static int SlotOf(Group g)
	{
		if (g <= Group.Character) return 0;
		if (g == Group.Mission) return 1;
		if (g <= Group.ReserveCps) return 2;
		return 3;
	}

	// Writes a group locally and marks its cloud slot as changed.
	void SaveGroup(Group g)
	{
		foreach (Entry e in Entries)
		{
			if (e.group == g) e.save();
		}
		SetDirty(SlotOf(g), true);
	}
	#endregion

	#region Mailbox rows (parallel arrays: achieve id, item type, present type, value, title, desc)
	static readonly string[] MB_INT_TAGS = { "mbids", "mbitemtypes", "mbpresenttypes", "mbvalues" };
	static readonly string[] MB_STR_TAGS = { "mbtitles", "mbdescs" };

	int[][] MbInts()
	{
		int n = MbPresents.Count;
		int[][] a = { new int[n], new int[n], new int[n], new int[n] };
		for (int i = 0; i < n; i++)
		{
			MbPresent p = MbPresents[i];
			a[0][i] = (int)p.mAchieveType;
			a[1][i] = (int)p.mMbItemType;
			a[2][i] = (int)p.mPresentType;
			a[3][i] = p.RwValue;
		}
		return a;
	}

	string[][] MbStrs()
	{
		int n = MbPresents.Count;
		string[][] a = { new string[n], new string[n] };
		for (int i = 0; i < n; i++)
		{
			a[0][i] = MbPresents[i].StrTitle ?? "";
			a[1][i] = MbPresents[i].StrDesc ?? "";
		}
		return a;
	}

	void MbRebuild(int[][] ints, string[][] strs)
	{
		MbPresents.Clear();
		for (int i = 0; i < ints[0].Length; i++)
		{
			MbPresent p = new MbPresent(ints[0][i], (MbPresent.MBItemType)ints[1][i], (MbPresent.PresentType)ints[2][i], ints[3][i], strs[0][i], strs[1][i]);
			// The constructor builds the title again; keep the saved one.
			p.StrTitle = strs[0][i];
			MbPresents.Add(p);
		}
	}

	void SaveMbLocal()
	{
		int[][] ints = MbInts();
		string[][] strs = MbStrs();
		for (int k = 0; k < ints.Length; k++) ES2.Save<int>(ints[k], Id(MB_INT_TAGS[k]));
		for (int k = 0; k < strs.Length; k++) ES2.Save<string>(strs[k], Id(MB_STR_TAGS[k]));
	}

	void LoadMbLocal()
	{
		if (!ES2.Exists(Id(MB_INT_TAGS[0])))
		{
			return;
		}
		int[][] ints = new int[MB_INT_TAGS.Length][];
		string[][] strs = new string[MB_STR_TAGS.Length][];
		for (int k = 0; k < ints.Length; k++) ints[k] = ES2.Exists(Id(MB_INT_TAGS[k])) ? ES2.LoadArray<int>(Id(MB_INT_TAGS[k])) : null;
		for (int k = 0; k < strs.Length; k++) strs[k] = ES2.Exists(Id(MB_STR_TAGS[k])) ? ES2.LoadArray<string>(Id(MB_STR_TAGS[k])) : null;
		MbRebuild(ints, strs);
	}

	JsonNode MbToJson()
	{
		JsonObject o = new JsonObject();
		int[][] ints = MbInts();
		string[][] strs = MbStrs();
		for (int k = 0; k < ints.Length; k++) o[MB_INT_TAGS[k]] = JsonSerializer.SerializeToNode(ints[k]);
		for (int k = 0; k < strs.Length; k++) o[MB_STR_TAGS[k]] = JsonSerializer.SerializeToNode(strs[k]);
		return o;
	}

	void MbFromJson(JsonNode n)
	{
		int[][] ints = new int[MB_INT_TAGS.Length][];
		string[][] strs = new string[MB_STR_TAGS.Length][];
		for (int k = 0; k < ints.Length; k++) ints[k] = JsonSerializer.Deserialize<int[]>(n[MB_INT_TAGS[k]]);
		for (int k = 0; k < strs.Length; k++) strs[k] = JsonSerializer.Deserialize<string[]>(n[MB_STR_TAGS[k]]);
		MbRebuild(ints, strs);
	}
	#endregion

	#region Local save
	public void SaveSoulData() { SaveGroup(Group.Soul); }
	public void SaveUpgradeData() { SaveGroup(Group.Upgrade); }
	public void SaveItemData() { SaveGroup(Group.Item); }
	public void SaveSlotData() { SaveGroup(Group.Slot); }
	public void SaveCharacterData() { SaveGroup(Group.Character); }
	public void SaveMissionData() { SaveGroup(Group.Mission); }
	public void SaveAchievementData() { SaveGroup(Group.Achievement); }
	public void SaveFBLoginCps() { SaveGroup(Group.FBLoginCps); }
	public void SaveFBLikeCps() { SaveGroup(Group.FBLikeCps); }
	public void SaveReviewCps() { SaveGroup(Group.ReviewCps); }
	public void SaveVodCps() { SaveGroup(Group.VodCps); }
	public void SaveReserveCps() { SaveGroup(Group.ReserveCps); }
	// MailBoxControl pays a present into the totals, then saves only the mailbox: save both.
	public void SaveMbPresents() { SaveGroup(Group.Mailbox); SaveGroup(Group.Soul); }
	public void SaveLoginData() { SaveGroup(Group.Login); }

	public void SaveDataInLocal()
	{
		foreach (Group g in Enum.GetValues(typeof(Group)))
		{
			SaveGroup(g);
		}
	}

	/// <summary>
	/// Reads every group back (new-player defaults where nothing is saved), then loads the cloud
	/// slots; OnAllStatesLoaded ends the sequence with one message to GGcEventReceiver.
	/// </summary>
	public void LoadLocalSavedData()
	{
		foreach (Entry e in Entries)
		{
			e.reset();
			e.load();
		}

		System.Array.Clear(ggcDirty, 0, SLOT_COUNT);
		if (ES2.Exists(Id("ggcdirty")))
		{
			CopyInto(ES2.LoadArray<bool>(Id("ggcdirty")), ggcDirty);
		}

		loadingSlots = true;
		Singleton<GoogleCloudManager>.instance.loadAllStates();
	}
	#endregion

	#region Cloud slots
	void SetDirty(int slot, bool dirty)
	{
		if (ggcDirty[slot] != dirty)
		{
			ggcDirty[slot] = dirty;
			ES2.Save<bool>(ggcDirty, Id("ggcdirty"));
		}
	}

	byte[] SlotBytes(int slot)
	{
		JsonObject o = new JsonObject();
		foreach (Entry e in Entries)
		{
			if (SlotOf(e.group) == slot) o[e.key] = e.toJson();
		}
		return Encoding.UTF8.GetBytes(o.ToJsonString());
	}

	// Takes a slot's values from the cloud and writes them locally.
	void ApplySlot(int slot, byte[] data)
	{
		JsonObject o = JsonNode.Parse(Encoding.UTF8.GetString(data)).AsObject();
		foreach (Entry e in Entries)
		{
			JsonNode n;
			if (SlotOf(e.group) != slot || !o.TryGetPropertyValue(e.key, out n) || n == null)
			{
				continue;
			}
			e.fromJson(n);
			e.save();
		}
	}

	/// <summary>
	/// After the local load. A slot that differs from the cloud's copy keeps the local data when
	/// it was changed locally since its last upload, else takes the cloud's copy. Then:
	/// empty cloud → upload all → ggcDataInitialized; nothing to upload → ggcDataAllLoaded;
	/// only slot 3 to upload → updatedGGCSlot3; otherwise upload all → ggcDataUploadedAll.
	/// </summary>
	void OnAllStatesLoaded()
	{
		if (!loadingSlots)
		{
			return;
		}
		loadingSlots = false;

		GoogleCloudManager cloud = Singleton<GoogleCloudManager>.instance;
		bool cloudHasData = false;
		List<int> toUpload = new List<int>();
		for (int slot = 0; slot < SLOT_COUNT; slot++)
		{
			byte[] data = cloud.GetStateData(slot);
			cloudHasData |= data != null;
			if (data != null && data.AsSpan().SequenceEqual(SlotBytes(slot)))
			{
				SetDirty(slot, false);		// already the same on both sides
			}
			else if (ggcDirty[slot] || data == null)
			{
				toUpload.Add(slot);
			}
			else
			{
				ApplySlot(slot, data);
			}
		}

		if (!cloudHasData)
		{
			UploadSlots(AllSlots(), "ggcDataInitialized");
		}
		else if (toUpload.Count == 0)
		{
			Answer("ggcDataAllLoaded");
		}
		else if (toUpload.Count == 1 && toUpload[0] == 3)
		{
			UploadSlots(new int[] { 3 }, "updatedGGCSlot3");
		}
		else
		{
			UploadSlots(AllSlots(), "ggcDataUploadedAll");
		}
	}

	static int[] AllSlots()
	{
		return new int[] { 0, 1, 2, 3 };
	}

	// Uploads slots as one batch; doneMsg goes out when all of them have answered.
	void UploadSlots(int[] slots, string doneMsg)
	{
		batchMsg = doneMsg;
		batchLeft = slots.Length;
		foreach (int s in slots) inBatch[s] = true;

		GoogleCloudManager cloud = Singleton<GoogleCloudManager>.instance;
		foreach (int s in slots)
		{
			cloud.updateState(s, SlotBytes(s));
		}
	}

	/// <summary>Uploads all four slots; answers ggcDataUploadedAll (MenuControl.QuitYes waits for it).</summary>
	public void uploadAllGGCData()
	{
		UploadSlots(AllSlots(), "ggcDataUploadedAll");
	}

	/// <summary>Uploads slot 0; answers updatedGGCSlot0, or updateGCCSlot0Failed when ReceiveGGCSlot0Failed is set.</summary>
	public void SaveGGCSlot0()
	{
		Singleton<GoogleCloudManager>.instance.updateState(0, SlotBytes(0));
	}

	void OnStateUpdated(CEvent e)
	{
		int slot = (int)e.data;
		SetDirty(slot, false);
		SlotAnswered(slot, true);
	}

	void OnStateUpdateFailed(CEvent e)
	{
		int slot = (int)e.data;
		Debug.LogWarning("[DataManager] cloud slot " + slot + " upload failed");
		SlotAnswered(slot, false);
	}

	void SlotAnswered(int slot, bool ok)
	{
		// Part of a batch: the batch's message once every slot has answered (failed slots stay
		// marked as changed, so the next start uploads them again).
		if (inBatch[slot])
		{
			inBatch[slot] = false;
			if (--batchLeft == 0)
			{
				Answer(batchMsg);
			}
			return;
		}

		if (slot != 0)
		{
			return;
		}
		if (ok)
		{
			Answer("updatedGGCSlot0");
		}
		else if (ReceiveGGCSlot0Failed)
		{
			// The receiver retries by calling SaveGGCSlot0 again; a cloud that answers at once
			// would recurse without end, so nested retries stop after a few.
			if (slot0FailDepth >= MAX_SLOT0_RETRY)
			{
				return;
			}
			slot0FailDepth++;
			Answer("updateGCCSlot0Failed");
			slot0FailDepth--;
		}
	}

	void Answer(string msg)
	{
		if (GGcEventReceiver != null)
		{
			GGcEventReceiver.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

	#region Facebook
	void ToFB(string method)
	{
		if (FBEventReceiver != null)
		{
			FBEventReceiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

	#region Daily login
	static string DayString(DateTime day)
	{
		return day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
	}

	// Days from the last recorded login to today; -1 when there is none.
	int DaysSinceLogin()
	{
		DateTime last;
		if (!DateTime.TryParseExact(LastLoginDay, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out last))
		{
			return -1;
		}
		return (int)(DateTime.Today - last.Date).TotalDays;
	}

	/// <summary>
	/// Same day: no reward. Next day: DAILY_CONTINUE. First login, a longer gap or a clock set
	/// back: DAILY_CONTINUE_FIRST, the count restarts at day 0.
	/// </summary>
	public DAILY_LOGIN_TYPE canReceiveDailyRw()
	{
		int days = DaysSinceLogin();
		if (days == 0)
		{
			return DAILY_LOGIN_TYPE.DAILY_NONE;
		}
		return days == 1 ? DAILY_LOGIN_TYPE.DAILY_CONTINUE : DAILY_LOGIN_TYPE.DAILY_CONTINUE_FIRST;
	}

	/// <summary>The reward day MenuControl.receiveDailyRw pays now: 0..4 (0 when the count restarts).</summary>
	public int LoginDayCnt
	{
		get { return canReceiveDailyRw() == DAILY_LOGIN_TYPE.DAILY_CONTINUE_FIRST ? 0 : loginDayCnt; }
	}

	/// <summary>
	/// Sent by name once today's login is settled. The first time each day it records today and
	/// moves the count to the next reward day: a 5-day cycle, day 4 wraps to 0. Later the same
	/// day it changes nothing. Saves the login day and the soul/blood totals.
	/// </summary>
	public void setLoginToDay()
	{
		if (DaysSinceLogin() == 0)
		{
			return;
		}
		loginDayCnt = (LoginDayCnt + 1) % DAILY_REWARD_DAYS;
		LastLoginDay = DayString(DateTime.Today);
		SaveLoginData();
		// receiveDailyRw pays the day's souls or blood just before this and saves nothing itself.
		SaveSoulData();
	}
	#endregion

	#region Achievements
	/// <summary>
	/// Reports an achievement once: unlocks it on Google Play, marks it and puts its reward into
	/// the mailbox. A second report changes nothing.
	/// </summary>
	public void reportAchievement(MbPresent.AchieveType type)
	{
		int t = (int)type;
		if (GAchReceived[t])
		{
			return;
		}

		Singleton<GooglePlayManager>.instance.unlockAchievementById(type.ToString());
		GAchReceived[t] = true;

		MbPresent.PresentType kind = (MbPresent.PresentType)ACH_REWARDS[t, 0];
		string name = type.ToString().Replace('_', ' ');
		string desc = char.ToUpperInvariant(name[0]) + name.Substring(1);
		MbPresents.Add(new MbPresent(t, MbPresent.MBItemType.ACHIEVEMENT, kind, ACH_REWARDS[t, 1], null, desc));

		SaveAchievementData();
		SaveMbPresents();
		if (MenuControl.i != null)
		{
			MenuControl.i.setCountMailBox();
		}
	}
	#endregion
}
