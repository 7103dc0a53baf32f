// Console host doing Unity's part: builds the scenes and prefabs that Unity would load from the scene and prefab
// files (which are not written): objects, components, serialized fields, data assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Builds the scene and prefab trees in two passes. First, components are created and Fill gives
/// their null public fields new objects under the owning component. Then Arrange moves those
/// objects under the parents that MenuLayout names. The made, moves and under tables are shared
/// static state, and Begin resets the first two. One build must therefore reach Arrange before
/// another build starts, or its pending moves are lost.
/// </summary>
public static class Scenes
{
	// Where each UI field's object goes: "parent: child child ...". A child that is an array puts all its elements
	// there; fields not listed go under the object of the component that has them.
	static readonly string[] MenuLayout = {
		"UI Root: titlePanel itemPanel powerUpPanel characterPanel costumePanel socialPanel storyPanel storyDetailPanel coinsPanel playPanel pausePanel overPanel resultPanel optionPanel shopPanel popupPanel noticePanel mailBoxPanel slotPurchasePopup quitPopup askSoulPopup askBloodPopup missionCompletePopup eventRewardPopup pushRewardPopup viewMissionPopup viewMissionRewardPopup",
		"titlePanel: startButton storyButton itemButton powerUpButton characterButton costumeButton socialButton titleStoryMission",
		"titleStoryMission: titleMission1Object titleMission2Object titleMission3Object titleMissionComplete",
		"titleMission1Object: titleMission1Box titleMission1Check titleMission1",
		"titleMission2Object: titleMission2Box titleMission2Check titleMission2",
		"titleMission3Object: titleMission3Box titleMission3Check titleMission3",
		"coinsPanel: soulQty bloodQty mailBox",
		"countRoot: count",
		"storyPanel: daraeToggledObject somiToggledObject kimToggledObject sunToggledObject",
		"daraeToggledObject[0]: daraeStoryIcon daraeStoryMark daraeTitle daraeMission daraeMCheck",
		"somiToggledObject[0]: somiStoryIcon somiStoryMark somiTitle somiMission somiMCheck",
		"kimToggledObject[0]: kimStoryIcon kimStoryMark kimTitle kimMission kimMCheck",
		"sunToggledObject[0]: sunStoryIcon sunStoryMark sunTitle sunMission sunMCheck",
		"daraeToggledObject[1]: daraeComment",
		"somiToggledObject[1]: somiComment",
		"kimToggledObject[1]: kimComment",
		"sunToggledObject[1]: sunComment",
		"storyDetailPanel: storyTitle storyIllust mission1Box mission2Box mission3Box missionStoryBox missionPurchaseAll",
		"mission1Box: mission1Text mission1Price mission1Locked mission1Unlocked mission1PurchaseButton",
		"mission2Box: mission2Text mission2Price mission2Locked mission2Unlocked mission2PurchaseButton",
		"mission3Box: mission3Text mission3Price mission3Locked mission3Unlocked mission3PurchaseButton",
		"missionPurchaseAll: pAllPrice",
		"missionStoryBox: storyScroll storyScrollPanel missionStory storyBox",
		"playPanel: playUIScore playUIDistance playUISoul playUIBlood playUIPause playUIItem soulGauge gaugeA gaugeB gaugeC gaugeD multiplyMark soulMultiply bonusSoul",
		"playUIScore: playScore",
		"playUIDistance: playDistance",
		"playUISoul: playSoul",
		"playUIBlood: playBlood",
		"playUIItem: playSlot1 playSlot2 playSlot3 playItem1 playItem2 playItem3",
		"soulMultiply: soulMultiplyLabel",
		"bonusSoul: bonusSprite",
		"overPanel: resurrectSprite overBloodQty requiredBlood timeGauge",
		"resultPanel: resultScore resultDistance resultSoul dieTexture",
		"itemPanel: slot1 slot2 slot3 slot1Item slot2Item slot3Item selected1 selected2 selected3 selected4 selected5 selected6 itemQty1 itemQty2 itemQty3 itemQty4 itemQty5 itemQty6",
		"powerUpPanel: upgradeButton upgradeComplete upgrade1Price upgrade2Price upgrade3Price upgrade4Price upgrade5Price upgrade6Price upgrade7Price upgradeP1 upgradeP2 upgradeP3 upgradeP4 upgradeP5 upgradeP6 upgradeP7",
		"characterPanel: characterSelected0 characterSelected1 characterSelected2 characterSelected3 somiLock kimLock sunLock characterPurchase characterPurchased sunPurchasePopup",
		"characterPurchase: characterPrice",
		"costumePanel: costumeDarae costumeSomi costumeKim costumeSun costumeDaraeDetail costumeSomiDetail costumeKimDetail costumeSunDetail cosPurchase cosPurchased cosScroll cosPanel leftArrow rightArrow",
		"costumeDarae: cosD1Lock cosD2Lock cosD3Lock cosD4Lock cosD0Selected cosD1Selected cosD2Selected cosD3Selected cosD4Selected",
		"costumeSomi: cosS1Lock cosS2Lock cosS3Lock cosS4Lock cosS0Selected cosS1Selected cosS2Selected cosS3Selected cosS4Selected",
		"costumeKim: cosK1Lock cosK2Lock cosK3Lock cosK4Lock cosK0Selected cosK1Selected cosK2Selected cosK3Selected cosK4Selected",
		"costumeSun: cosY1Lock cosY2Lock cosY3Lock cosY4Lock cosY0Selected cosY1Selected cosY2Selected cosY3Selected cosY4Selected",
		"costumeDaraeDetail: costumeDaraeDetail2",
		"costumeSomiDetail: costumeSomiDetail2",
		"costumeKimDetail: costumeKimDetail2",
		"costumeSunDetail: costumeSunDetail2",
		"cosPurchase: costumePriceSoul costumePriceBlood costumePrice",
		"optionPanel: sensitivitySlider bgmOnSelected bgmOffSelected soundOnSelected soundOffSelected vibOnSelected vibOffSelected tutOnSelected tutOffSelected pushOnSelected pushOffSelected fbLoginLabel btnInputCode userID creditList",
		"btnInputCode: lbInputCode",
		"creditList: creditScroll",
		"shopPanel: shopContents",
		"popupPanel: rewardPopup vodPopup gReviewPopup fBLikePopup dailyRwPopup vodTex vodImage vodImageE",
		"missionCompletePopup: missionCompleteLabel missionPopupTween",
		"eventRewardPopup: eventRewardLabel eventRewardPopupTween",
		"pushRewardPopup: pushSoulIcon pushBloodIcon pushRewardLabel pushRewardPopupTween",
		"viewMissionPopup: viewMission1Box viewMission2 viewMission3Box",
		"viewMission1Box: viewMission1",
		"viewMission3Box: viewMission3",
		"noticePanel: eventNotice noNotice",
		"eventNotice: seolTex",
		"mailBoxPanel: mailBoxContents",
		"socialPanel: loginRoot rankRoot popupPannel",
		"loginRoot: rewardDesc",
		"rankRoot: uiRankGrid",
		"popupPannel: popupRequestFriend",
		"loginPanel: btnGuestLogin btnFBLogin loading",
		"btnGuestLogin: guestLoginLabel",
	};

	// Lengths of the arrays the scene fills, as the menu's code indexes them.
	static readonly Dictionary<string, int> Lengths = new Dictionary<string, int> {
		{"daraeToggledObject", 3}, {"somiToggledObject", 3}, {"kimToggledObject", 3}, {"sunToggledObject", 3},
		{"daraeStoryIcon", 12}, {"somiStoryIcon", 12}, {"kimStoryIcon", 12}, {"sunStoryIcon", 12},
		{"daraeStoryMark", 12}, {"somiStoryMark", 12}, {"kimStoryMark", 12}, {"sunStoryMark", 12},
		{"costumeDaraeDetail2", 5}, {"costumeSomiDetail2", 5}, {"costumeKimDetail2", 5}, {"costumeSunDetail2", 5},
		{"cosScroll", 4}, {"cosPanel", 4},
	};

	// Objects that the scene saves inactive besides popups (names with "opup" or "Pannel").
	static readonly HashSet<string> Inactive = new HashSet<string> {"bonusSoul", "creditList", "shopContents", "mailBoxContents"};

	/// <summary>
	/// Maps each child name to the name of its layout parent. It is parsed from MenuLayout on the
	/// first Begin and kept for every later build. Keys are base names, so "daraeStoryIcon" maps to
	/// "daraeToggledObject[0]", and every element of that array goes there.
	/// </summary>
	static Dictionary<string, string> under;
	/// <summary>
	/// A later object with the same name replaces an earlier one, so a layout parent name resolves
	/// to the last object made under that name.
	/// </summary>
	static Dictionary<string, GameObject> made;   // field objects of the scene or prefab being built, by name
	static List<KeyValuePair<Transform, string>> moves;   // objects to put under a layout parent once all are made
	/// <summary>
	/// Set only by BuildLogin, so LoadMenu can remove the login UI in one Destroy while
	/// DataManager, a separate root, survives.
	/// </summary>
	static GameObject loginRoot;

	/// <summary>
	/// Kept so BuildMenu can give the RankItem prefab to SocialControl.rankItem directly.
	/// </summary>
	public static GameObject rankItemPrefab;

	// A fresh start of the app: empty engine, login scene (its Start runs at the next Engine.Frame).
	public static void Start()
	{
		// Reset drops every registered asset along with the scene, so the prefabs must be
		// registered again afterwards, which is why RegisterPrefabs comes next.
		Engine.Reset();
		RegisterPrefabs();
		Engine.BuildScene(BuildLogin);
	}

	/// <summary>
	/// For example, "coinsPanel: soulQty bloodQty mailBox" yields under["soulQty"],
	/// under["bloodQty"] and under["mailBox"], each set to "coinsPanel".
	/// </summary>
	static void Begin()
	{
		made = new Dictionary<string, GameObject>();
		moves = new List<KeyValuePair<Transform, string>>();
		if (under == null)
		{
			under = new Dictionary<string, string>();
			foreach (string line in MenuLayout)
			{
				// The part before the colon is the parent. RemoveEmptyEntries drops the blank that
				// the space after the colon would give. A child named on two lines keeps the
				// parent from the later line.
				string[] parts = line.Split(':');
				foreach (string child in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
					under[child] = parts[0];
			}
		}
	}

	/// <summary>
	/// BuildPrefab marks each built tree as an asset, so its components never join the running
	/// scene; later loads of the same path return that tree. Order matters: MBItem is registered
	/// before MailBoxContents because that prefab's build loads it.
	/// </summary>
	public static void RegisterPrefabs()
	{
		Engine.BuildPrefab("ShopContents", () => Prefab("ShopContents", typeof(ShopControl)));
		Engine.BuildPrefab("MBItem", () => Prefab("MBItem", typeof(MBItem)));
		Engine.BuildPrefab("MailBoxContents", () =>
		{
			GameObject go = Prefab("MailBoxContents", typeof(MailBoxControl), false);
			MailBoxControl box = go.GetComponent<MailBoxControl>();
			// Set before Fill so the grid object carries a UIGrid. Fill skips fields that are
			// already set, and would otherwise have made a bare object here.
			box.itemsGrid = Child("itemsGrid", go, typeof(UIGrid)).gameObject;
			// This finds the MBItem prefab registered just above. If MailBoxContents were
			// registered first, the load would give null, and Fill would put an empty new object
			// in mbItem instead.
			box.mbItem = Resources.Load("MBItem", typeof(GameObject)) as GameObject;
			Fill(box);
			return go;
		});
		Engine.BuildPrefab("PopupReward", () => Prefab("PopupReward", typeof(PopupReward)));
		Engine.BuildPrefab("PopupVod", () => Link("PopupVod", "https://video.example/", "openedVodURL", "closeVodPopup"));
		Engine.BuildPrefab("PopupGReview", () => Link("PopupGReview", "https://play.google.com/store/apps/details?id=com.example.runner", "openedReviewURL", "closePopupGReview"));
		Engine.BuildPrefab("PopupFBLike", () => Link("PopupFBLike", "https://fanpage.example/", "openedFBLikeURL", "closePopupFBLike"));
		Engine.BuildPrefab("PopupDailyRw", () => Link("PopupDailyRw", "", "receiveDailyRw", "closeDailyPopup"));
		// BuildPrefab returns the root it registered, so the prefab itself is kept here.
		rankItemPrefab = Engine.BuildPrefab("RankItem", () => Prefab("RankItem", typeof(RankItem)));
	}

	/// <summary>
	/// Begin gives each prefab its own made and moves tables. fill = false lets a caller assign
	/// fields first, and its later Fill call then leaves those fields as they are.
	/// </summary>
	static GameObject Prefab(string name, Type script, bool fill = true)
	{
		Begin();
		GameObject go = new GameObject(name);
		Component c = go.AddComponent(script);
		if (fill)
			Fill(c);
		return go;
	}

	static GameObject Link(string name, string url, string open, string close)
	{
		// Prefab has already filled the PopupLink fields by the time url and the message names are
		// set. The image child is an extra object that no field refers to.
		GameObject go = Prefab(name, typeof(PopupLink));
		PopupLink link = go.GetComponent<PopupLink>();
		link.url = url;
		link.openMessage = open;
		link.closeMessage = close;
		Child("image", go, typeof(UITexture));
		return go;
	}

	/// <summary>
	/// The login panel and loader are made with Child, not Make, so they sit directly under UI Root
	/// and are never moved by Arrange. Only the fields filled by Fill(login) can be moved.
	/// </summary>
	static void BuildLogin()
	{
		Begin();
		// Made as its own root, so destroying loginRoot in LoadMenu leaves it in place.
		new GameObject("DataManager").AddComponent<DataManager>();
		loginRoot = new GameObject("UI Root");
		GameObject panel = Child("loginPanel", loginRoot, null).gameObject;
		LoginControl login = panel.AddComponent<LoginControl>();
		login.LoadingControll = Child("LoadingControll", loginRoot, typeof(MenuSceneLoader)).gameObject;
		// Deactivated inside the build, so when BuildScene runs Awake for the live components, its
		// MenuSceneLoader is neither awoken nor started until LoginControl activates it.
		login.LoadingControll.SetActive(false);
		Fill(login);
		Arrange();
	}

	// The hand-over: the login scene goes (DataManager and the plugin singletons stay), the menu scene comes.
	public static void LoadMenu()
	{
		// In Unity, Destroy takes effect at the end of the frame, so for the rest of this frame
		// the old login UI and the new menu both exist.
		if (loginRoot != null)
			UnityEngine.Object.Destroy(loginRoot);
		// LoadMenu is reached from MenuSceneLoader.Start inside Engine.Frame. BuildScene runs
		// Awake and OnEnable for the new menu components, and Frame repeats its Start pass, so
		// their Start methods run in this same frame.
		Engine.BuildScene(BuildMenu);
		Console.WriteLine("[host] menu scene loaded");
	}

	static void BuildMenu()
	{
		Begin();
		// After the login scene, its DataManager is still alive and no second one is made.
		if (DataManager.instance == null)
			new GameObject("DataManager").AddComponent<DataManager>();
		// Creation order is Awake/Start order: DataControl starts before SoundControl (options) and MenuControl.
		DataControl data = Root("DataControl").AddComponent<DataControl>();
		Root("TextControl").AddComponent<TextControl>();
		SoundControl sound = Root("SoundControl").AddComponent<SoundControl>();
		Root("MainControl").AddComponent<MainControl>();
		Root("IABControl").AddComponent<IABControl>();
		Root("Corridors").AddComponent<Corridors>();
		Root("Obstacles").AddComponent<Obstacles>();
		Root("Obstacle").AddComponent<Obstacle>();
		Root("DeadSun").AddComponent<DeadSun>();
		// PlayerCamera sits on the same object as the Camera, which menu.gameCamera receives
		// below.
		Camera camera = Root("PlayerCamera").AddComponent<Camera>();
		camera.gameObject.AddComponent<PlayerCamera>();
		Player player = Root("Player").AddComponent<Player>();
		player.player = Child("player", player.gameObject, typeof(Animation)).gameObject;
		player.cameraTarget = Child("cameraTarget", player.gameObject, null).gameObject;
		Child("EffectShield2", player.player, typeof(ParticleSystem));
		// CharacterAni drives the same Animation that Child added to the player object just above.
		CharacterAni ani = player.player.AddComponent<CharacterAni>();
		ani.ani = player.player.GetComponent<Animation>();

		// Named "UI Root" and registered through Root so that layout lines can use it as a parent.
		GameObject ui = Root("UI Root");
		MenuControl menu = ui.AddComponent<MenuControl>();
		menu.onCompleteHolder = ui;
		menu.gameCamera = camera;
		// These three are made by hand so they carry specific components (MailBox, SocialControl,
		// and BoxCollider plus UISprite). Because they are no longer null, Fill(menu) skips them.
		// They are made through Make so the layout still applies: mailBox goes under coinsPanel
		// and btnInputCode under optionPanel.
		menu.mailBox = Make("mailBox", typeof(MailBox), ui).gameObject;
		menu.socialPanel = Make("socialPanel", null, ui).gameObject;
		SocialControl social = menu.socialPanel.AddComponent<SocialControl>();
		social.rankItem = rankItemPrefab;
		menu.btnInputCode = Make("btnInputCode", typeof(BoxCollider), ui).gameObject;
		menu.btnInputCode.AddComponent<UISprite>();
		Fill(menu);
		// These fields were just filled by Fill(menu), so each is a new UISprite.
		foreach (UISprite slot in new[] {menu.slot1Item, menu.slot2Item, menu.slot3Item, menu.playItem1, menu.playItem2, menu.playItem3})
			slot.spriteName = "blank";   // an empty item slot
		// The MailBox and SocialControl fields are made under their own objects. For example,
		// popupPannel goes under socialPanel, and it starts inactive because its name contains
		// "Pannel".
		Fill(menu.mailBox.GetComponent<MailBox>());
		Fill(social);
		// Fill only handles widget types and leaves int arrays alone, so these get four zeroed
		// entries here unless a value is already present.
		data.selectedCostume = data.selectedCostume ?? new int[4];
		data.selectedLockedCostume = data.selectedLockedCostume ?? new int[4];
		Fill(data);
		Fill(sound);
		// Arrange runs after every Fill so that all layout parents exist. mission1Text, made under
		// UI Root, moves under mission1Box, which itself moves under storyDetailPanel.
		Arrange();
		// Every top-level panel is switched off. When BuildScene then walks the live components,
		// those under these panels stay un-awoken until the menu code activates their panel.
		foreach (Transform panel in ui.transform)
			panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// A top-level object, registered by name so that layout lines can name it as a parent.
	/// </summary>
	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		made[name] = go;
		return go;
	}

	/// <summary>
	/// With no component type, the Transform is returned, so callers always get a Component and can
	/// reach the object through it.
	/// </summary>
	static Component Child(string name, GameObject parent, Type component)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		made[name] = go;
		return component == null ? go.transform : go.AddComponent(component);
	}

	// The object of a field (or array element): under `owner`, moved by Arrange where the layout says.
	static Component Make(string name, Type component, GameObject owner)
	{
		// The index is stripped for the layout lookup: "kimStoryMark[7]" becomes "kimStoryMark",
		// so all elements share the array's parent.
		string key = name.Contains('[') ? name.Substring(0, name.IndexOf('[')) : name;
		string parentName;
		// A GameObject field needs no component. The Transform stands in for it, and Value turns
		// it back into the object.
		Component c = Child(name, owner, component == typeof(GameObject) ? null : component);
		// The move is only recorded here, because the parent may not have been made yet.
		if (under.TryGetValue(key, out parentName))
			moves.Add(new KeyValuePair<Transform, string>(c.transform, parentName));
		// This is a substring test. "popupPanel" and "quitPopup" contain "opup", and "popupPannel"
		// matches both tests, so all of them start inactive. Array elements are checked against
		// Inactive by their full indexed name.
		if (name.Contains("opup") || name.Contains("Pannel") || Inactive.Contains(name))
			c.gameObject.SetActive(false);
		return c;
	}

	/// <summary>
	/// Each recorded object goes under the object that made holds for its parent name. A name with
	/// no made object leaves the child where Make placed it.
	/// </summary>
	static void Arrange()
	{
		GameObject parent;
		foreach (KeyValuePair<Transform, string> move in moves)
		{
			if (made.TryGetValue(move.Value, out parent))
				move.Key.parent = parent.transform;
		}
	}

	// Fills every null public field of a widget type (GameObject or a component) with an object named after it,
	// null elements of such arrays (sized from Lengths when null), and data assets. Receivers are set at run time.
	public static void Fill(Component c)
	{
		// GetFields with these flags also returns public fields inherited from base classes.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			// Any field whose name contains "receiver", in any case, is left untouched.
			if (f.Name.IndexOf("receiver", StringComparison.OrdinalIgnoreCase) >= 0)
				continue;
			// Fields already holding a value are kept, which is what lets callers assign some
			// fields before calling Fill.
			if (t.IsSubclassOf(typeof(ScriptableObject)) && (f.GetValue(c) as UnityEngine.Object) == null)
				f.SetValue(c, Asset(t));
			else if (IsWidget(t) && (f.GetValue(c) as UnityEngine.Object) == null)
				f.SetValue(c, Value(Make(f.Name, t, c.gameObject), t));
			else if (t.IsArray && IsWidget(t.GetElementType()))
			{
				// A null array is created only when Lengths has a size for it. For example,
				// daraeStoryIcon gets 12 elements, named "daraeStoryIcon[0]" to
				// "daraeStoryIcon[11]". An array not in Lengths stays null. An existing array
				// keeps its length, and only its null elements are filled.
				Array a = (Array)f.GetValue(c);
				if (a == null)
				{
					int n;
					if (!Lengths.TryGetValue(f.Name, out n))
						continue;
					f.SetValue(c, a = Array.CreateInstance(t.GetElementType(), n));
				}
				for (int k = 0; k < a.Length; k++)
				{
					if ((a.GetValue(k) as UnityEngine.Object) == null)
						a.SetValue(Value(Make(f.Name + "[" + k + "]", t.GetElementType(), c.gameObject), t.GetElementType()), k);
				}
			}
		}
	}

	/// <summary>
	/// Transform fields count as non-widgets, so Fill leaves them null.
	/// </summary>
	static bool IsWidget(Type t)
	{
		return t == typeof(GameObject) || (t.IsSubclassOf(typeof(Component)) && t != typeof(Transform));
	}

	/// <summary>
	/// For a GameObject field this returns the made object itself; otherwise it returns the
	/// component Make added.
	/// </summary>
	static object Value(Component c, Type t)
	{
		return t == typeof(GameObject) ? (object)c.gameObject : c;
	}

	// A data asset (QuickSheet-style ScriptableObject) from Data/<class>.json next to the program.
	public static ScriptableObject Asset(Type type)
	{
		// The asset is built with the type's parameterless constructor. A missing file, a missing
		// "dataArray" property, or a type without a dataArray field (rows then null) makes this
		// throw.
		ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type);
		asset.name = type.Name;
		FieldInfo rows = type.GetField("dataArray");
		string path = Path.Combine(AppContext.BaseDirectory, "Data", type.Name + ".json");
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
		{
			// IncludeFields lets row classes whose data sits in public fields rather than
			// properties be filled.
			rows.SetValue(asset, doc.RootElement.GetProperty("dataArray").Deserialize(rows.FieldType, new JsonSerializerOptions { IncludeFields = true }));
		}
		return asset;
	}
}

// On the login scene's LoadingControll object: when LoginControl shows it, the menu scene loads.
public class MenuSceneLoader : MonoBehaviour
{
	/// <summary>
	/// This runs during the first Engine.Frame after LoginControl activates the loader object.
	/// </summary>
	void Start()
	{
		Scenes.LoadMenu();
	}
}
