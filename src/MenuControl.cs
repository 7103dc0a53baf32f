/*
 * Drives the menus and in-game overlays of a Unity/NGUI runner game from one MonoBehaviour that
 * other scripts reach through the static field i. Each To...Panel method switches screens by
 * calling SetActive on the panel GameObjects. It then refreshes the labels and sprites it owns
 * from DataControl.i (session state) and DataManager.instance (saved totals, unlocks and mission
 * flags). Update polls the Escape key, the game-over countdown, the live run labels, the soul
 * gauge and the stage multiplier on every frame. Purchases write to DataManager and then re-run
 * the matching Apply or Open method, so the screen reflects the new state. Popups loaded from
 * Resources report back through SendMessage callbacks such as receivedSoul, closeDailyPopup and
 * ggcDataUploadedAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds Inspector references to the NGUI panels, labels, sprites and buttons of the menu. Nearly
/// every public field is a scene link filled in the editor, and a missing link only shows up as a
/// null reference the first time a method that touches it runs.
/// </summary>
public class MenuControl : MonoBehaviour {
	
	/// <summary>
	/// Singleton handle set in Awake. Other scripts and several methods here, such as
	/// PurchaseMission through i.AskSoulPopup, reach the menu through it, so a scene should hold
	/// only one MenuControl because a later Awake would overwrite it.
	/// </summary>
	public static MenuControl i;
	/// <summary>
	/// Game-over countdown. While countdownToOver is set, Update lowers it by 0.2 per scaled second
	/// and copies it into timeGauge.fillAmount, so a full 1.0 runs out after about 5 seconds.
	/// Escape and PassWaitTime take 0.3 off, and ToResultPanel and AskBloodPopup set it back to 1.
	/// </summary>
	public float timeCount = 1.0f;

	//game objects
	public GameObject titlePanel;
	/// <summary>
	/// Top-level screens switched by the To...Panel methods. The item, power-up, character and
	/// costume screens never touch titlePanel, so it stays active under them, and BackButton relies
	/// on that.
	/// </summary>
	public GameObject itemPanel;
	public GameObject powerUpPanel;
	public GameObject characterPanel;
	public GameObject costumePanel;
	public GameObject socialPanel;
	public GameObject storyPanel;
	public GameObject storyDetailPanel;
	public GameObject coinsPanel;
	public GameObject playPanel;
	public GameObject pausePanel;
	public GameObject overPanel;
	public GameObject resultPanel;
	public GameObject optionPanel;
	public GameObject shopPanel;
	/// <summary>
	/// Instance of the ShopContents prefab created by ToShopPanel_Soul or ToShopPanel_Blood and
	/// destroyed by closeShop. Only the latest instance is referenced.
	/// </summary>
	public GameObject shopContents;
	/// <summary>
	/// Hidden on the item, power-up, character and costume screens and while the quit popup is up,
	/// so taps behind those layers cannot start a run.
	/// </summary>
	public GameObject startButton;
	public GameObject storyButton;
	
	//UIButtons
	public UIButton itemButton;
	/// <summary>
	/// The sub-screen methods and SlotPurchasePopup disable these buttons, and only ToTitlePanel
	/// enables them again.
	/// </summary>
	public UIButton powerUpButton;
	public UIButton characterButton;
	public UIButton costumeButton;
	public UIButton socialButton;

	//Labels
	public UILabel soulQty;
	public UILabel bloodQty;
	/// <summary>
	/// Blood total shown on the game-over panel. ToOverPanel writes it once, when that panel opens.
	/// </summary>
	public UILabel overBloodQty;

	//TItle mission Flag

	public GameObject titleStoryMission;
	/// <summary>
	/// The three mission rows on the title screen. SetTitleMission fills them with the first
	/// unfinished story of the played character and ticks the missions already done.
	/// </summary>
	public UISprite titleMission1Box;
	public UISprite titleMission2Box;
	public UISprite titleMission3Box;
	public UISprite titleMission1Check;
	public UISprite titleMission2Check;
	public UISprite titleMission3Check;
	public UILabel titleMission1;
	public UILabel titleMission2;
	public UILabel titleMission3;

	/// <summary>
	/// Row containers that SetTitleMission hides once the character's last story (index 11) is
	/// complete, showing titleMissionComplete in their place.
	/// </summary>
	public GameObject titleMission1Object;
	public GameObject titleMission2Object;
	public GameObject titleMission3Object;
	public GameObject titleMissionComplete;


	public int menuCharacter;
	/// <summary>
	/// Each of these arrays needs at least three objects. SetMenuCharacter hides indices 0 to 2 of
	/// all four arrays and then shows the three that belong to menuCharacter.
	/// </summary>
	public GameObject [] daraeToggledObject;		//darae status panler
	public GameObject [] somiToggledObject;			//somi status panel
	public GameObject [] kimToggledObject;			//kim status panel
	public GameObject [] sunToggledObject;			//sun status panel

	//story panel
	public UISprite [] daraeStoryIcon;
	/// <summary>
	/// Story icon and mark arrays indexed by story 0 to 11. ApplyStoryIcon lights icon k when story
	/// k-1 is complete and mark k when story k is complete, so each array needs twelve entries.
	/// </summary>
	public UISprite [] somiStoryIcon;
	public UISprite [] kimStoryIcon;
	public UISprite [] sunStoryIcon;
	public UISprite [] daraeStoryMark;
	public UISprite [] somiStoryMark;
	public UISprite [] kimStoryMark;
	public UISprite [] sunStoryMark;

	/// <summary>
	/// Comment sprites whose width and height ToStoryPanel sets separately for Korean and for every
	/// other system language.
	/// </summary>
	public UISprite	daraeComment;
	public UISprite	somiComment;
	public UISprite	kimComment;
	public UISprite	sunComment;

	//story detail panel
	public int selectedStory;
	public UILabel storyTitle;
	public UITexture storyIllust;
	public GameObject mission1Box;
	public GameObject mission2Box;
	public GameObject mission3Box;
	public UILabel mission1Text;
	public UILabel mission2Text;
	public UILabel mission3Text;
	public UILabel mission1Price;
	public UILabel mission2Price;
	public UILabel mission3Price;
	/// <summary>
	/// Purchase-all price that OpenStoryDetail works out at its end. PurchaseAllMission charges it
	/// after truncating it to an int.
	/// </summary>
	public float totalPrice;
	/// <summary>
	/// Each Locked/Unlocked pair mirrors one mission flag. OpenStoryDetail reads their
	/// activeInHierarchy afterwards to price the purchase-all button, so these objects also serve
	/// as state.
	/// </summary>
	public GameObject mission1Locked;
	public GameObject mission2Locked;
	public GameObject mission3Locked;
	public GameObject mission1Unlocked;
	public GameObject mission2Unlocked;
	public GameObject mission3Unlocked;
	public UILabel missionStory;
	public GameObject missionStoryBox;
	public GameObject mission1PurchaseButton;
	public GameObject mission2PurchaseButton;
	public GameObject mission3PurchaseButton;
	public GameObject missionPurchaseAll;
	public UILabel pAllPrice;
	/// <summary>
	/// Read on every frame by AutoStoryScroll. OpenStoryDetail sets it for a completed story, and
	/// StopAutoStoryScroll clears it.
	/// </summary>
	public bool autoStoryScroll;
	public UIScrollView storyScroll;
	public UIPanel storyScrollPanel;
	/// <summary>
	/// Local y of the story scroll panel right after ResetPosition. AutoStoryScroll measures the
	/// distance travelled from this value.
	/// </summary>
	public float storyInitPos;
	/// <summary>
	/// The size.y of this collider bounds the auto scroll. Scrolling stops after size.y - 544 units
	/// of travel.
	/// </summary>
	public BoxCollider storyBox;

	//play panel
	public UIProgressBar soulGauge;
	/// <summary>
	/// Four gauge pieces lit as tempSoul passes 200, 400, 600 and 800. Start hides all four.
	/// </summary>
	public UISprite gaugeA;
	public UISprite gaugeB;
	public UISprite gaugeC;
	public UISprite gaugeD;
	/// <summary>
	/// Its fillAmount mirrors timeCount during the game-over countdown.
	/// </summary>
	public UISprite timeGauge;
	/// <summary>
	/// Set by ToOverPanel and cleared by ToResultPanel. While it is true, Update runs the
	/// countdown.
	/// </summary>
	public bool countdownToOver;

	//over panel
	public UISprite resurrectSprite;

	//result  panel
	public UILabel playScore;
	public UILabel playDistance;
	public UILabel playSoul;
	public UILabel playBlood;
	/// <summary>
	/// Shown only while Player.i.usingScorePlus is true during a run. Update toggles it.
	/// </summary>
	public GameObject multiplyMark;
	/// <summary>
	/// Badge shown from stage 6 onward, with soulMultiplyLabel reading X2 or X3.
	/// </summary>
	public GameObject soulMultiply;
	public UILabel soulMultiplyLabel;
	
	/// <summary>
	/// Passed to iTween as the oncompletetarget of the bonus float. When the move ends, it receives
	/// the ResetBonusSoulEffect call, so it must be an object that has that method.
	/// </summary>
	public Object onCompleteHolder;
	public GameObject bonusSoul;
	public UISprite bonusSprite;
	/// <summary>
	/// Camera used to project the player into screen space for the bonus sprite.
	/// </summary>
	public Camera gameCamera;
	public Vector3 uiPosition;
	public Vector3 targetPosition;

	//result panel
	public UILabel resultScore;
	public UILabel resultDistance;
	public UILabel resultSoul;
	/// <summary>
	/// Continue cost label filled by ToOverPanel.
	/// </summary>
	public UILabel requiredBlood;

	//UI_item
	public UISprite slot1;
	public UISprite slot2;
	public UISprite slot3;
	/// <summary>
	/// These sprites show the equipped item by sprite name: Item1 to Item6, or blank. The sprite
	/// name is the only record here of which item a slot holds, and UnequipItem, SetPlayItem and
	/// PressPlayItem read it back.
	/// </summary>
	public UISprite slot1Item;
	public UISprite slot2Item;
	public UISprite slot3Item;

	//UI_slot_purchase
	public GameObject slotPurchasePopup;

	//UI_item_info
	public GameObject selected1;
	/// <summary>
	/// Selection markers for items 1 to 6. PressItem only reads their active state and never
	/// toggles them.
	/// </summary>
	public GameObject selected2;
	public GameObject selected3;
	public GameObject selected4;
	public GameObject selected5;
	public GameObject selected6;
	/// <summary>
	/// Item number (1 to 6) last selected in the item panel. PressItem equips an item only when the
	/// tapped item already equals this value.
	/// </summary>
	public int selectedItem = 1;

	//UI_item_qty
	public UILabel itemQty1;
	/// <summary>
	/// Quantity labels for items 1 to 6, rewritten from the saved counts by ApplyItemData.
	/// </summary>
	public UILabel itemQty2;
	public UILabel itemQty3;
	public UILabel itemQty4;
	public UILabel itemQty5;
	public UILabel itemQty6;

	//UI_play
	public UISprite playSlot1;
	public UISprite playSlot2;
	public UISprite playSlot3;
	/// <summary>
	/// HUD copies of the slot sprites. SetPlayItem fills them, and PressPlayItem receives one of
	/// them and blanks it after use.
	/// </summary>
	public UISprite playItem1;
	public UISprite playItem2;
	public UISprite playItem3;

	//UI_powerup
	public GameObject upgradeButton;
	/// <summary>
	/// All seven upgrade rows share this label and upgradeButton, so the last ApplyUpgradeData call
	/// decides their state.
	/// </summary>
	public UILabel upgradeComplete;
	public UILabel upgrade1Price;
	public UILabel upgrade2Price;
	public UILabel upgrade3Price;
	public UILabel upgrade4Price;
	public UILabel upgrade5Price;
	public UILabel upgrade6Price;
	public UILabel upgrade7Price;
	/// <summary>
	/// Five pip sprites per upgrade row. ApplyUpgradeData lights pip k when the level is above k.
	/// </summary>
	public UISprite[] upgradeP1 = new UISprite[5];
	public UISprite[] upgradeP2 = new UISprite[5];
	public UISprite[] upgradeP3 = new UISprite[5];
	public UISprite[] upgradeP4 = new UISprite[5];
	public UISprite[] upgradeP5 = new UISprite[5];
	public UISprite[] upgradeP6 = new UISprite[5];
	public UISprite[] upgradeP7 = new UISprite[5];

	//UI_character
	public UISprite characterSelected0;
	public UISprite characterSelected1;
	public UISprite characterSelected2;
	public UISprite characterSelected3;
	/// <summary>
	/// Lock overlays that ApplyCharacterData hides once the matching character is unlocked. Nothing
	/// in this class shows them again.
	/// </summary>
	public GameObject somiLock;
	public GameObject kimLock;
	public GameObject sunLock;
	public GameObject characterPurchase;
	public GameObject characterPurchased;
	public UILabel characterPrice;
	/// <summary>
	/// Scratch copy of DataControl.i.selectedLockedCharacter, used by ToTitlePanel and
	/// ToStoryPanel.
	/// </summary>
	public int tempSelectedCharacter;

	//UI_sun_purchase_popup
	public GameObject sunPurchasePopup;

	//UI_costume
	public GameObject costumeDarae;
	public GameObject costumeSomi;
	public GameObject costumeKim;
	public GameObject costumeSun;
	public GameObject costumeDaraeDetail;
	public GameObject costumeSomiDetail;
	public GameObject costumeKimDetail;
	public GameObject costumeSunDetail;
	/// <summary>
	/// Five detail objects per character, one for each costume index 0 to 4. CostumeList and
	/// CostumeDetail loop over indices 0 to 4, so each array needs five entries.
	/// </summary>
	public GameObject[] costumeDaraeDetail2;
	public GameObject[] costumeSomiDetail2;
	public GameObject[] costumeKimDetail2;
	public GameObject[] costumeSunDetail2;
	public GameObject cosPurchase;
	public GameObject cosPurchased;
	public UISprite costumePriceSoul;
	public UISprite costumePriceBlood;
	public UILabel costumePrice;
	/// <summary>
	/// Lock sprites for costumes 1 to 4 of each character, with D, S, K and Y standing for
	/// character indices 0 to 3. Costume 0 has no lock sprite because it always counts as owned.
	/// </summary>
	public UISprite cosD1Lock;
	public UISprite cosD2Lock;
	public UISprite cosD3Lock;
	public UISprite cosD4Lock;
	public UISprite cosS1Lock;
	public UISprite cosS2Lock;
	public UISprite cosS3Lock;
	public UISprite cosS4Lock;
	public UISprite cosK1Lock;
	public UISprite cosK2Lock;
	public UISprite cosK3Lock;
	public UISprite cosK4Lock;
	public UISprite cosY1Lock;
	public UISprite cosY2Lock;
	public UISprite cosY3Lock;
	public UISprite cosY4Lock;
	public UISprite cosD0Selected;
	public UISprite cosD1Selected;
	public UISprite cosD2Selected;
	public UISprite cosD3Selected;
	public UISprite cosD4Selected;
	public UISprite cosS0Selected;
	public UISprite cosS1Selected;
	public UISprite cosS2Selected;
	public UISprite cosS3Selected;
	public UISprite cosS4Selected;
	public UISprite cosK0Selected;
	public UISprite cosK1Selected;
	public UISprite cosK2Selected;
	public UISprite cosK3Selected;
	public UISprite cosK4Selected;
	public UISprite cosY0Selected;
	public UISprite cosY1Selected;
	public UISprite cosY2Selected;
	public UISprite cosY3Selected;
	public UISprite cosY4Selected;
	/// <summary>
	/// Indexed by DataControl.i.selectedCharacter in CostumeArrowControl, so both arrays need four
	/// entries.
	/// </summary>
	public UIScrollView[] cosScroll;
	public UIPanel[] cosPanel;
	public UISprite leftArrow;
	public UISprite rightArrow;
	/// <summary>
	/// One entry per character index 0 to 3, used as scratch by ToTitlePanel and ToStoryPanel.
	/// </summary>
	public int[] tempSelectedCostume = new int[]{0,0,0,0};

	//UI_play
	public GameObject playUISoul;
	public GameObject playUIScore;
	public GameObject playUIBlood;
	public GameObject playUIDistance;
	public GameObject playUIPause;
	public GameObject playUIItem;

	//UI_option
	public UISlider sensitivitySlider;
	/// <summary>
	/// On/Off marker pairs that ApplyOptions keeps mutually exclusive, one pair for each toggle.
	/// </summary>
	public GameObject bgmOnSelected;
	public GameObject bgmOffSelected;
	public GameObject soundOnSelected;
	public GameObject soundOffSelected;
	public GameObject vibOnSelected;
	public GameObject vibOffSelected;
	public GameObject tutOnSelected;
	public GameObject tutOffSelected;
	public GameObject pushOnSelected;
	public GameObject pushOffSelected;
	/// <summary>
	/// Two-line Facebook button label. ToOptionPanel sets it from the session state, and fbLogout
	/// resets it.
	/// </summary>
	public UILabel fbLoginLabel;

	//UI_code_input
	public GameObject btnInputCode;
	/// <summary>
	/// Label on the code-entry button. receivedRewardReserve rewrites it after a code is redeemed.
	/// </summary>
	public UILabel lbInputCode;
	
	//UI_option_credit
	public GameObject creditList;
	public UIScrollView creditScroll;
	
	//Label
	public UILabel userID;
	/// <summary>
	/// Player ID that IdsAvailable stores after ToOptionPanel asks the push service for it. It
	/// stays empty until then and is inserted into the Korean support mail body.
	/// </summary>
	public string userIDS;
	
	//UI_popups
	public GameObject popupPanel;
	/// <summary>
	/// The reward, video, review, like and daily popups are prefab instances created under
	/// popupPanel. Each field holds only the latest instance, which the matching close or receive
	/// method destroys.
	/// </summary>
	public GameObject rewardPopup;	
	public GameObject vodPopup;
	public UITexture vodTex;
	public UITexture vodImage;	
	public UITexture vodImageE;	
	public GameObject gReviewPopup;
	public GameObject fBLikePopup;
	public GameObject dailyRwPopup;	
	public GameObject quitPopup;

	/// <summary>
	/// Purchase prompts shown when a soul or blood purchase cannot be paid. CloseAskPopup hides
	/// both.
	/// </summary>
	public GameObject askSoulPopup;	
	public GameObject askBloodPopup;
	
	//UI_popup_1
	public GameObject missionCompletePopup;
	public UILabel missionCompleteLabel;
	/// <summary>
	/// Highest completed story index of the played character, recorded before and after
	/// CheckStoryMission in CheckViewMission. A value of -1 means no story is complete.
	/// </summary>
	public int pastM12 = -1;
	public int presentM12 = -1;
	/// <summary>
	/// Rewound after the popup closes so its slide plays from the start the next time.
	/// </summary>
	public TweenPosition missionPopupTween;

	//UI_popup_2
	public GameObject eventRewardPopup;
	public UILabel eventRewardLabel;
	public TweenPosition eventRewardPopupTween;

	//UI_popup_3
	public GameObject pushRewardPopup;
	public UISprite pushSoulIcon;
	public UISprite pushBloodIcon;
	public UILabel pushRewardLabel;
	public TweenPosition pushRewardPopupTween;
	//UI_popup_4
	public GameObject viewMissionPopup;
	public GameObject viewMissionRewardPopup;
	public UILabel viewMission1;
	public UILabel viewMission2;
	public UILabel viewMission3;
	public GameObject viewMission1Box;
	public GameObject viewMission3Box;
	
	public bool closeYes = true;
	public bool closeNo;

	//UI dieTexture
	public UITexture		dieTexture;
	/// <summary>
	/// Appended after the character index to build the death image path in LoadDieImage.
	/// </summary>
	public int		 		dieType = 1;

	//UI_popup_notice
	public GameObject noticePanel;
	public GameObject eventNotice;
	public GameObject noNotice;
	public UITexture seolTex;
	/// <summary>
	/// Set by CloseNotice. ToTitlePanel opens the event notice on its own only while this is false.
	/// </summary>
	public bool noticeSeolShowed;
	
	//UI_popup_mail

	public GameObject		mailBoxPanel;
	/// <summary>
	/// Instance of the MailBoxContents prefab created by openMailBox and destroyed by closeMailBox.
	/// </summary>
	public GameObject		mailBoxContents;
	public GameObject		mailBox;
	
	//쿠폰코드 리워드 검색 자료
	public adreserve1		_adreserve1;
	/// <summary>
	/// Eight code tables searched in order by searchRsvCode. They are cleared once the code reward
	/// is claimed, and checkReserveCode returns before any search in that state.
	/// </summary>
	public adreserve2		_adreserve2;
	public adreserve3		_adreserve3;
	public adreserve4		_adreserve4;
	public adreserve5		_adreserve5;
	public adreserve6		_adreserve6;
	public adreserve7		_adreserve7;
	public adreserve8		_adreserve8;
	/// <summary>
	/// Set by any searchRsvCode step that finds a match. It makes the later steps skip their
	/// tables, and it decides whether endSearchRsvCode reports failure.
	/// </summary>
	private bool 			searchedCode;

	/// <summary>
	/// Runs before any Start in the scene, so scripts that read MenuControl.i in their own Start
	/// already find it set.
	/// </summary>
	void Awake()
	{
		//Instance
		i = this;
	}
	
	/// <summary>
	/// Puts the UI into its title state through ToTitlePanel, zeroes the run labels and gauge,
	/// refreshes the mail counter and then decides which login popup to show.
	/// </summary>
	void Start()
	{
		//Set bonusEffect
		iTween.Init(bonusSoul);
		
		//Set Last panel "MenuControl.ToTitlePanel"
		ToTitlePanel();
		
		//Set result data
		playSoul.text = "0";
		// Result labels start at zero. Update overwrites them only while MainControl.i.playing is
		// true.
		playBlood.text = "0";
		playDistance.text = "0";
		
		//Set Soul Gauge
		gaugeA.enabled = false;
		// Gauge pieces start hidden. SoulGaugeControl lights them as soul is gained.
		gaugeB.enabled = false;
		gaugeC.enabled = false;
		gaugeD.enabled = false;
		soulGauge.value = 0;
		
		// 메일박스 카운트.
		mailBox.SendMessage("setCount");
		
		// 리워드팝업 처리. 출석리워드 팝업 소환.
		DataManager.DAILY_LOGIN_TYPE ret = DataManager.instance.canReceiveDailyRw();
		// On these two results a daily reward is due, so the attendance popup opens, and any
		// pending Facebook login reward waits until closeDailyPopup. On any other result the day
		// is recorded at once and the pending login reward is offered straight away.
		if(ret == DataManager.DAILY_LOGIN_TYPE.DAILY_CONTINUE || ret == DataManager.DAILY_LOGIN_TYPE.DAILY_CONTINUE_FIRST) {
			showDailyPopup();
		} else {
			DataManager.instance.SendMessage ("setLoginToDay");
			
			// Offered only while the reward is pending and not yet claimed. receivedRewardFBLogin
			// flips both flags once it is taken.
			if (!DataManager.instance.RcvFBLoginCps && DataManager.instance.RcvFBLoginPresent) {
				showRewardPopup(null, PopupReward.RewardType.Reward_FBLogin_Soul, DataManager.instance.FbLoginRwVale, "소울 보상", "bonussoul", DataManager.instance.FbLoginRwVale +" 소울", "soulbuttin", "보상받기");
			}
		}
		
		// A code reward was already claimed, so the code tables are dropped. checkReserveCode
		// refuses new searches in this state.
		if (DataManager.instance.RcvReservedPresent) {
			_adreserve1 = null;	
			_adreserve2 = null;
			_adreserve3 = null;
			_adreserve4 = null;
			_adreserve5 = null;
			_adreserve6 = null;
			_adreserve7 = null;		
		}
		
	}

	/// <summary>
	/// Per-frame driver. It handles Escape first, then the game-over countdown, the live run
	/// labels, option and costume polling and the story scroll. The soul gauge and multiplier run
	/// last, on every frame, whatever panel is open.
	/// </summary>
	void Update()
	{
		//Set BackButton
		BackButton();
		
		//Countdown to gameover
		if(countdownToOver)
		{
			// Time.deltaTime is scaled, so when AskBloodPopup or a pause sets Time.timeScale to 0,
			// this countdown freezes. At 0.2 per second a full gauge lasts 5 seconds.
			timeCount -= 0.2f * Time.deltaTime;
			timeGauge.fillAmount = timeCount;
			// When the gauge empties the run ends. ToResultPanel clears countdownToOver and sets
			// timeCount back to 1, so this does not fire again.
			if(timeGauge.fillAmount <= 0)
			{
				ToResultPanel();
			}
		}

		//Set Play Result
		if(MainControl.i.playing)
		{
			// Refreshed on every frame of a run. Score, distance and gained soul come from the
			// session object, and blood comes from the saved total.
			playScore.text = DataControl.i.Score().ToString();
			playDistance.text = DataControl.i.distance.ToString();
			playSoul.text = DataControl.i.gainedSoul.ToString();
			playBlood.text = DataManager.instance.TotalBlood.ToString();

			// Keeps the score multiplier mark in step with the score-plus effect, calling
			// SetActive only when the state actually changes.
			if(Player.i.usingScorePlus)
			{
				if(!multiplyMark.activeInHierarchy)
				{
					multiplyMark.SetActive(true);

				}
			}
			else
			{
				if(multiplyMark.activeInHierarchy)
				{
					multiplyMark.SetActive(false);

				}
			}

		}

		//Set Tilt Sensitibe
		if(optionPanel.activeInHierarchy)
		{
			// While the option panel is open, the slider writes straight into the session
			// sensitivity. ApplyOptions copies the stored value back into the slider when the
			// panel opens.
			DataControl.i.tiltSensitivity = sensitivitySlider.value;
			// A slider at zero is replaced by 0.01, so tilt input is never scaled down to nothing.
			if(sensitivitySlider.value == 0)
			{
				DataControl.i.tiltSensitivity = 0.01f;
			}
		}

		//Costume Arrow Control
		if(costumePanel.activeInHierarchy)
		{
			// Polled only while the costume panel is open, because it indexes the costume scroll
			// arrays by the selected character.
			CostumeArrowControl();
		}
		
		if(storyDetailPanel.activeInHierarchy)
		{
			// The story text scrolls only while the detail page is showing. Leaving the page
			// through ToStoryPanel also stops the flag.
			AutoStoryScroll();
		}
		
		// These two run on every frame, even in menus, so Corridors.i, Player.i, DataControl.i and
		// SoundControl.i are dereferenced at all times.
		SoulGaugeControl();
		SoulMultiply();
	}

	/// <summary>
	/// Shows the scroll arrows from the clip offset of the current character's costume panel. Both
	/// arrows hide while dragging. Below -320 the left arrow hides, above 72 the right arrow hides,
	/// and in between both show. For example, an offset of -400 hides only the left arrow.
	/// </summary>
	public void CostumeArrowControl()
	{
		if(cosScroll[DataControl.i.selectedCharacter].isDragging)
		{
			leftArrow.enabled = false;
			rightArrow.enabled = false;
			return;
		}
		else if(cosPanel[DataControl.i.selectedCharacter].clipOffset.x < -320)
		{
			leftArrow.enabled = false;
			rightArrow.enabled = true;
		}
		else if(cosPanel[DataControl.i.selectedCharacter].clipOffset.x > 72)
		{
			leftArrow.enabled = true;
			rightArrow.enabled = false;
		}
		else
		{
			leftArrow.enabled = true;
			rightArrow.enabled = true;
		}
	}

	/// <summary>
	/// Draws the soul bar and gauge pieces. Once the fourth piece is lit, it starts the soul shield
	/// or keeps the shield's particle effect running.
	/// </summary>
	public void SoulGaugeControl()
	{
		// The bar fills once per 200 soul gained, since 0.005 is 1/200. For example, 350 soul
		// gives (350 % 200) * 0.005 = 0.75, and at 400 the bar wraps back to 0.
		soulGauge.value = ((int)DataControl.i.gainedSoul %200) * (0.005f);

		// The pieces follow tempSoul, not gainedSoul. Each range also lights every lower piece and
		// plays the piece sound once, because the enabled check stops it repeating on later
		// frames. For example, a tempSoul of 450 lights pieces A and B.
		if((int)DataControl.i.tempSoul >= 200 && (int)DataControl.i.tempSoul < 400 && gaugeA.enabled == false)
		{
			gaugeA.enabled = true;
			SoundControl.i.gaugePiece.Play ();
		}

		if((int)DataControl.i.tempSoul >= 400 && (int)DataControl.i.tempSoul < 600 && gaugeB.enabled == false)
		{
			gaugeA.enabled = true;
			gaugeB.enabled = true;
			SoundControl.i.gaugePiece.Play ();
		}

		if((int)DataControl.i.tempSoul >= 600 && (int)DataControl.i.tempSoul < 800 && gaugeC.enabled == false)
		{
			gaugeA.enabled = true;
			gaugeB.enabled = true;
			gaugeC.enabled = true;
			SoundControl.i.gaugePiece.Play ();
		}

		// At 800 or more, all four pieces light and the soul shield starts. While the shield is
		// active, this branch restarts the player's EffectShield2 particle child whenever it has
		// stopped playing, so that child has to exist.
		if((int)DataControl.i.tempSoul >= 800)
		{
			if(gaugeD.enabled == false)
			{
				gaugeA.enabled = true;
				gaugeB.enabled = true;
				gaugeC.enabled = true;
				gaugeD.enabled = true;
				SoundControl.i.gaugePiece.Play ();
			}
			
			// SoulGaugeShield is called on every frame until Player reports usingSoulShield, and
			// after that only the particle check runs.
			if(!Player.i.usingSoulShield)
			{
				Player.i.SoulGaugeShield();
			}
			else
			{
				if(!Player.i.player.transform.FindChild("EffectShield2").GetComponent<ParticleSystem>().isPlaying)
				{
					Player.i.player.transform.FindChild("EffectShield2").GetComponent<ParticleSystem>().Play();
				}
			}
		}
	}

	/// <summary>
	/// Picks the soul multiplier from the current corridor stage and writes it to DataControl on
	/// every frame, so soul pickups always read the value for the current stage.
	/// </summary>
	public void SoulMultiply()
	{
		// Stages 0 to 5 give x1 and hide the badge, stages 6 to 10 give x2, and stage 11 and above
		// give x3.
		if(Corridors.i.currentStage > 5)
		{
			if(!soulMultiply.activeInHierarchy)
			{
				soulMultiply.SetActive(true);
			}
			
			if(Corridors.i.currentStage < 11)
			{
				soulMultiplyLabel.text = "X2";
				DataControl.i.soulMultiply = 2;
			}
			else
			{
				soulMultiplyLabel.text = "X3";
				DataControl.i.soulMultiply = 3;
			}
		}
		else
		{
			if(soulMultiply.activeInHierarchy)
			{
				soulMultiply.SetActive(false);
			}
			
			DataControl.i.soulMultiply = 1;
		}
	}

	/// <summary>
	/// Shows the bonus sprite named by souls at the player's screen position and floats it up 0.1
	/// units over one second. iTween then calls ResetBonusSoulEffect on onCompleteHolder to hide
	/// it.
	/// </summary>
	public void BonusSoulEffect(string souls)
	{
		bonusSprite.spriteName = souls;
		// Screen-space position of the player, used below to place the sprite over the player on
		// the UI.
		uiPosition = gameCamera.WorldToScreenPoint(Player.i.player.transform.position);
		bonusSoul.SetActive(true);
		// The x term maps screen pixels to the range -aspect to +aspect, where aspect is
		// width/height. On a 1280x720 screen (aspect 1.78), a player at x = 640 lands at 0. The y
		// term is a fixed offset plus 0 to 2 from the vertical screen fraction.
		bonusSoul.transform.position = new Vector3(((float)-1 * Screen.width /Screen.height) + 2 * ((float)Screen.width/Screen.height) * (uiPosition.x/Screen.width),
		                                           39.55f + (2 * (uiPosition.y / Screen.height)),
		                                           0);
		Vector3 target = new Vector3(bonusSoul.transform.position.x, bonusSoul.transform.position.y + 0.1f, 0);
		// Each call starts a new MoveTo from the freshly placed position, which reuses the same
		// bonusSoul object.
		iTween.MoveTo(bonusSoul, iTween.Hash("position", target, "time", 1.0f, "oncompletetarget", onCompleteHolder, "oncomplete", "ResetBonusSoulEffect"));
	}

	/// <summary>
	/// The check keeps a repeated completion call from doing anything once the sprite is already
	/// hidden.
	/// </summary>
	public void ResetBonusSoulEffect()
	{
		if(bonusSoul.activeInHierarchy)
		{
			bonusSoul.SetActive(false);
		}
	}

	////////////////////// Main Power set
	
	public void ToTitlePanel()
	{
		// Returns to the title screen from any state. It restores the close menu camera, commits
		// or rolls back choices made on the panel being left, saves soul and mission data, resets
		// panels, music and the camera target, and may open the event notice. The
		// activeInHierarchy checks below must stay above the SetActive block, because they read
		// which panel is being left.
		PlayerCamera.i.heightDamping = 1.0f;
		PlayerCamera.i.rotationDamping = 2.0f;
		PlayerCamera.i.distance = 2.2f;
		PlayerCamera.i.height = 0.6f;

		// Leaving the option panel saves its settings.
		if(optionPanel.activeInHierarchy)
		{
			DataControl.i.SaveOptionData();
		}

		// Leaving a run, for example from pause, checks for newly finished stories and stops the
		// character's voice line.
		if(playPanel.activeInHierarchy)
		{
			CheckViewMission();
			SoundControl.i.StopMent(DataControl.i.selectedCharacter);
		}

		// When the character or option panel is being left and selectedCharacter differs from
		// selectedLockedCharacter, the player model is switched back to selectedCharacter.
		if(characterPanel.activeInHierarchy || optionPanel.activeInHierarchy)
		{
			tempSelectedCharacter = DataControl.i.selectedLockedCharacter;

			if(DataControl.i.selectedCharacter != DataControl.i.selectedLockedCharacter)
			{
				Player.i.SelectCharacter(DataControl.i.selectedCharacter);
			}
			
			DataControl.i.selectedLockedCharacter = tempSelectedCharacter;
			
		}

		// Same rule for the current character's costume: the model returns to selectedCostume when
		// it differs from the locked index.
		if(costumePanel.activeInHierarchy || optionPanel.activeInHierarchy)
		{
			tempSelectedCostume[DataControl.i.selectedCharacter] = DataControl.i.selectedLockedCostume[DataControl.i.selectedCharacter];
			
			if(DataControl.i.selectedCostume[DataControl.i.selectedCharacter] != DataControl.i.selectedLockedCostume[DataControl.i.selectedCharacter])
			{
				Player.i.SelectCostume(DataControl.i.selectedCostume[DataControl.i.selectedCharacter]);
			}
			
			DataControl.i.selectedLockedCostume[DataControl.i.selectedCharacter] = tempSelectedCostume[DataControl.i.selectedCharacter];
		}

		// Soul data is saved on every return to the title, so totals changed on the sub-screens
		// are persisted here.
		DataManager.instance.SaveSoulData();

		// titlePanel, the mission rows, the start button and coinsPanel stay on, and every other
		// top panel is hidden.
		titlePanel.SetActive(true);
		titleStoryMission.SetActive(true);
		startButton.SetActive (true);
		itemPanel.SetActive (false);
		powerUpPanel.SetActive (false);
		characterPanel.SetActive (false);
		costumePanel.SetActive (false);
		socialPanel.SetActive (false);
		storyPanel.SetActive (false);
		storyDetailPanel.SetActive (false);
		coinsPanel.SetActive(true);
		playPanel.SetActive (false);
		pausePanel.SetActive (false);
		overPanel.SetActive (false);
		resultPanel.SetActive (false);
		optionPanel.SetActive(false);
		shopPanel.SetActive(false);
		
		// Re-enables the sub-screen buttons that the sub-screens disabled.
		itemButton.enabled = true;
		powerUpButton.enabled = true;
		characterButton.enabled = true;
		costumeButton.enabled = true;
		socialButton.enabled = true;
		// The chasing object exists only during runs. ToPlayPanel turns it back on.
		DeadSun.i.gameObject.SetActive(false);

		// Order matters here. Menu missions are awarded and saved before CheckStoryMission
		// recomputes story completion, and the title rows and coin labels are then drawn from that
		// result.
		DataControl.i.AchieveMenuMission();
		DataManager.instance.SaveMissionData();
		DataControl.i.CheckStoryMission();
		SetTitleMission();
		ApplySoulData();

		// Restarts the idle animation only if it is not already playing, so it does not jump back
		// to its first frame.
		if(!CharacterAni.i.ani.IsPlaying("Wait"))
		{
			CharacterAni.i.ani.Play("Wait");
		}
		
		// Every run, ending and story track is stopped before the title music starts.
		if(SoundControl.i.bgmNew.isPlaying)
		{
			SoundControl.i.bgmNew.Stop();
		}
		
		if(SoundControl.i.bgmOver.isPlaying)
		{
			SoundControl.i.bgmOver.Stop();
		}

		if(SoundControl.i.bgmOld.isPlaying)
		{
			SoundControl.i.bgmOld.Stop();
		}

		if(SoundControl.i.bgmEnd.isPlaying)
		{
			SoundControl.i.bgmEnd.Stop();
		}

		if(SoundControl.i.bgmStory.isPlaying)
		{
			SoundControl.i.bgmStory.Stop();
		}
		
		// Starts the voiced title track only when neither title track is playing. The check after
		// it starts the plain title track whenever the voiced track is not playing.
		if(!SoundControl.i.bgmTitleVoice.isPlaying && !SoundControl.i.bgmTitle.isPlaying)
		{
			SoundControl.i.PlayBGM(SoundControl.i.bgmTitleVoice);
		}
		
		if(!SoundControl.i.bgmTitleVoice.isPlaying)
		{
			SoundControl.i.PlayBGM(SoundControl.i.bgmTitle);
		}
		
		// Resets the level for the next run. The camera target is then placed 1.5 above the player
		// and 0.8 ahead in z, turned to 140 degrees for the title view.
		Corridors.i.Prepare();
		
		Player.i.cameraTarget.transform.position = new Vector3(Player.i.player.transform.position.x,
		                                                       Player.i.player.transform.position.y + 1.5f,
		                                                       Player.i.player.transform.position.z + 0.8f);
		
		Player.i.cameraTarget.transform.eulerAngles = new Vector3(0, 140.0f, 0);
		// Undoes any pause, prompt or quit popup that set the time scale to 0.
		Time.timeScale = 1;

		// The notice opens on its own only for the Seol event and only while noticeSeolShowed is
		// false. CloseNotice sets that flag.
		if(DataControl.i.CheckEvent() != "Nothing") 
		{
			if(DataControl.i.CheckEvent() == "Seol")
			{
				if(!noticeSeolShowed) 
				{
					ShowNotice();
				}
			}		
		}
	}

	/// <summary>
	/// Opens the item loadout over the title screen, leaving titlePanel active, and refreshes the
	/// item counts and slot frames.
	/// </summary>
	public void ToItemPanel()
	{
		startButton.SetActive (false);
		itemPanel.SetActive (true);
		powerUpPanel.SetActive (false);
		characterPanel.SetActive (false);
		costumePanel.SetActive (false);
		socialPanel.SetActive (false);
		storyPanel.SetActive (false);
		storyDetailPanel.SetActive (false);
		coinsPanel.SetActive(true);
		pausePanel.SetActive (false);
		overPanel.SetActive (false);
		resultPanel.SetActive (false);
		optionPanel.SetActive(false);
		// This method also closes the slot purchase popup, so PurchaseSlot and the Escape key both
		// come back through here.
		slotPurchasePopup.SetActive(false);

		SoundControl.i.bMenu.Play();

		itemButton.enabled = false;
		powerUpButton.enabled = false;
		characterButton.enabled = false;
		costumeButton.enabled = false;
		socialButton.enabled = false;

		ApplyItemData ();
		ApplySlotData ();
	}

	/// <summary>
	/// Opens the power-up screen and draws all seven upgrade rows for the selected character.
	/// </summary>
	public void ToPowerUpPanel()
	{
		startButton.SetActive (false);
		itemPanel.SetActive (false);
		powerUpPanel.SetActive (true);
		characterPanel.SetActive (false);
		costumePanel.SetActive (false);
		socialPanel.SetActive (false);
		storyPanel.SetActive (false);
		storyDetailPanel.SetActive (false);
		coinsPanel.SetActive(true);
		playPanel.SetActive (false);
		pausePanel.SetActive (false);
		overPanel.SetActive (false);
		resultPanel.SetActive (false);
		optionPanel.SetActive(false);
		
		SoundControl.i.bMenu.Play();

		itemButton.enabled = false;
		powerUpButton.enabled = false;
		characterButton.enabled = false;
		costumeButton.enabled = false;
		socialButton.enabled = false;

		// Each call draws one row's pips and price, but upgradeButton and upgradeComplete are
		// shared. The extra call for selectedUpgrade therefore comes last, leaving them matching
		// the selected row.
		ApplyUpgradeData (1);
		ApplyUpgradeData (2);
		ApplyUpgradeData (3);
		ApplyUpgradeData (4);
		ApplyUpgradeData (5);
		ApplyUpgradeData (6);
		ApplyUpgradeData (7);
		ApplyUpgradeData (DataControl.i.selectedUpgrade);
	}

	/// <summary>
	/// Opens character selection, switches the stand to the second idle animation and shows the
	/// played character.
	/// </summary>
	public void ToCharacterPanel()
	{
		startButton.SetActive (false);
		itemPanel.SetActive (false);
		powerUpPanel.SetActive (false);
		characterPanel.SetActive (true);
		costumePanel.SetActive (false);
		socialPanel.SetActive (false);
		storyPanel.SetActive (false);
		storyDetailPanel.SetActive (false);
		coinsPanel.SetActive(true);
		playPanel.SetActive (false);
		pausePanel.SetActive (false);
		overPanel.SetActive (false);
		resultPanel.SetActive (false);
		optionPanel.SetActive(false);
		
		SoundControl.i.bMenu.Play();

		itemButton.enabled = false;
		powerUpButton.enabled = false;
		characterButton.enabled = false;
		costumeButton.enabled = false;
		socialButton.enabled = false;

		// Lock overlays are hidden for unlocked characters before the model is shown.
		ApplyCharacterData ();
		CharacterAni.i.ani.Play ("Wait2");
		Player.i.SelectCharacter (DataControl.i.selectedCharacter);
	}

	/// <summary>
	/// Opens the costume screen for the played character, draws locks and the purchase button, and
	/// shows the current costume on the model and in the detail list.
	/// </summary>
	public void ToCostumePanel()
	{
		// Unlike the other sub-screens, this one also hides the title mission rows. ToTitlePanel
		// turns them back on.
		titleStoryMission.SetActive(false);
		startButton.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(true);
		socialPanel.SetActive(false);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(true);
		playPanel.SetActive(false);
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		resultPanel.SetActive(false);
		optionPanel.SetActive(false);
		
		// Lock sprites and the purchase button are set from saved ownership before the model and
		// detail list switch to the selected costume.
		ApplyCostumeData();
		SetCostumePurchaseButton();
		
		SoundControl.i.bMenu.Play();
		
		itemButton.enabled = false;
		powerUpButton.enabled = false;
		characterButton.enabled = false;
		costumeButton.enabled = false;
		socialButton.enabled = false;

		Player.i.SelectCostume(DataControl.i.selectedCostume[DataControl.i.selectedCharacter]);
		CostumeList();
	}

	/// <summary>
	/// Replaces the title screen entirely, hiding titlePanel and the coin bar, so BackButton
	/// handles it in the story, option and social branch.
	/// </summary>
	public void ToSocialPanel()
	{
		titlePanel.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(true);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(false);
		playPanel.SetActive(false);
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		resultPanel.SetActive(false);
		optionPanel.SetActive(false);
		
		SoundControl.i.bMenu.Play();
		
		itemButton.enabled = false;
		powerUpButton.enabled = false;
		characterButton.enabled = false;
		costumeButton.enabled = false;
		socialButton.enabled = false;
	}

	/// <summary>
	/// Opens the character story list. Like ToTitlePanel, it rolls back unsaved character or
	/// costume choices. It then picks which character's list to show, switches to the story music
	/// and sizes the comment sprites for the language.
	/// </summary>
	public void ToStoryPanel()
	{
		if(characterPanel.activeInHierarchy)
		{
			tempSelectedCharacter = DataControl.i.selectedLockedCharacter;
			
			if(DataControl.i.selectedCharacter != DataControl.i.selectedLockedCharacter)
			{
				Player.i.SelectCharacter(DataControl.i.selectedCharacter);
			}
			DataControl.i.selectedLockedCharacter = tempSelectedCharacter;
		}
		
		if(costumePanel.activeInHierarchy)
		{
			tempSelectedCostume[DataControl.i.selectedCharacter] = DataControl.i.selectedLockedCostume[DataControl.i.selectedCharacter];
			
			if(DataControl.i.selectedCostume[DataControl.i.selectedCharacter] != DataControl.i.selectedLockedCostume[DataControl.i.selectedCharacter])
			{
				Player.i.SelectCostume(DataControl.i.selectedCostume[DataControl.i.selectedCharacter]);
			}
			
			DataControl.i.selectedLockedCostume[DataControl.i.selectedCharacter] = tempSelectedCostume[DataControl.i.selectedCharacter];
		}

		// From the title, the list opens on the played character. Coming back from a detail page,
		// it keeps menuCharacter and stops the auto scroll. Both checks run before the panels are
		// switched.
		if(titlePanel.activeInHierarchy)
		{
			SetMenuCharacter(DataControl.i.selectedCharacter);
		}

		if(storyDetailPanel.activeInHierarchy)
		{
			StopAutoStoryScroll();
			SetMenuCharacter(menuCharacter);
		}

		titlePanel.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(false);
		storyPanel.SetActive(true);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(false);
		playPanel.SetActive(false);
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		resultPanel.SetActive(false);
		optionPanel.SetActive(false);
		slotPurchasePopup.SetActive(false);
		
		SoundControl.i.bMenu.Play();
		
		// The story track replaces both title tracks.
		if(!SoundControl.i.bgmStory.isPlaying)
		{
			SoundControl.i.PlayBGM(SoundControl.i.bgmStory);
		}

		if(SoundControl.i.bgmTitle.isPlaying)
		{
			SoundControl.i.bgmTitle.Stop();
		}
		
		if(SoundControl.i.bgmTitleVoice.isPlaying)
		{
			SoundControl.i.bgmTitleVoice.Stop();
		}

		// Completion flags and mission texts are refreshed before ApplyStoryIcon reads them.
		DataControl.i.CheckStoryMission();
		DataControl.i.ApplyMissionTexts();
		ApplyStoryIcon();
		// The comment sprites use one set of sizes for Korean and another for every other system
		// language.
		if (Application.systemLanguage.ToString () == "Korean") {
			daraeComment.width = 476;
			daraeComment.height = 42;
			somiComment.width = 382;
			somiComment.height = 102;
			kimComment.width = 366;
			kimComment.height = 102;
			sunComment.width = 372;
			sunComment.height = 104;
		} else{
			daraeComment.width = 720;
			daraeComment.height = 63;
			somiComment.width = 560;
			somiComment.height = 150;
			kimComment.width = 560;
			kimComment.height = 156;
			sunComment.width = 520;
			sunComment.height = 145;
		}
	}

	/// <summary>
	/// Opens story page n of menuCharacter if it is reachable and otherwise returns without
	/// changing panels. Coming from the result screen, the finished run is reset and the mission
	/// view popup closed first.
	/// </summary>
	public void ToStoryDetailPanel(int n)
	{
		if(resultPanel.activeInHierarchy)
		{
			MainControl.i.ResetGame();
			viewMissionPopup.SetActive(false);
		}

		if(titlePanel.activeInHierarchy)
		{
			viewMissionPopup.SetActive(false);
		}

		// Story 0 of character 0 is always open. Story n > 0 needs story n-1 complete, so n = 3
		// opens only when daraeM12[2] is true.
		if(menuCharacter == 0)
		{
			if(n > 0 && !DataControl.i.daraeM12[n-1]) return;
		}

		if(menuCharacter == 1)
		{
			// For characters 1 to 3, story 0 needs the character to be unlocked, and later stories
			// follow the same n-1 rule.
			if(n == 0)
			{
				if(!DataManager.instance.SomiUnlocked) return;
			}
			else if(n > 0 && !DataControl.i.somiM12[n-1])
			{
				return;
			}
		}

		if(menuCharacter == 2)
		{
			if(n == 0)
			{
				if(!DataManager.instance.KimUnlocked) return;
			}
			else if(n > 0 && !DataControl.i.kimM12[n-1])
			{
				return;
			}
		}

		if(menuCharacter == 3)
		{
			if(n == 0)
			{
				if(!DataManager.instance.SunUnlocked) return;
			}
			else if(n > 0 && !DataControl.i.sunM12[n-1])
			{
				return;
			}
		}

		titlePanel.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(false);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(true);
		coinsPanel.SetActive(false);
		playPanel.SetActive(false);
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		resultPanel.SetActive(false);
		optionPanel.SetActive(false);

		// This runs after the detail panel is active, because its pricing step reads
		// activeInHierarchy on the mission lock objects.
		OpenStoryDetail(n);
	}

	/// <summary>
	/// Shows the title screen with the coin bar and hides everything else. Nothing is refreshed or
	/// saved here.
	/// </summary>
	public void ToCoinsPanel()
	{
		titlePanel.SetActive(true);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(false);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(true);
		playPanel.SetActive(false);
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		resultPanel.SetActive(false);
		optionPanel.SetActive(false);
	}

	/// <summary>
	/// Switches to the run HUD. It sets a farther, stiffer chase camera, enables the chaser, copies
	/// the equipped items to the HUD, raises the camera target 2 units above the player, runs the
	/// run animation at normal speed and unpauses time.
	/// </summary>
	public void ToPlayPanel()
	{
		PlayerCamera.i.heightDamping = 2.0f;
		PlayerCamera.i.rotationDamping = 7.0f;
		PlayerCamera.i.distance = 3.5f;
		PlayerCamera.i.height = 1.5f;
		
		titlePanel.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(false);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(false);
		playPanel.SetActive(true);
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		resultPanel.SetActive(false);
		optionPanel.SetActive(false);
		DeadSun.i.gameObject.SetActive(true);

		// The HUD slots copy the lock state and item sprites chosen on the item panel.
		SetPlayItem ();
		DataControl.i.CheckPlayItems ();

		Player.i.cameraTarget.transform.position = new Vector3(Player.i.player.transform.position.x,
		                                                       Player.i.player.transform.position.y + 2.0f,
		                                                       Player.i.player.transform.position.z);

		CharacterAni.i.ani["Run"].speed = 1.0f;
		Time.timeScale = 1;
	}

	/// <summary>
	/// Shows the pause panel and freezes time. playPanel is left active, so BackButton keeps
	/// sending Escape to the play branch, where it resumes.
	/// </summary>
	public void ToPausePanel()
	{
		titlePanel.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(false);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(false);
		pausePanel.SetActive(true);
		overPanel.SetActive(false);
		resultPanel.SetActive(false);
		optionPanel.SetActive(false);

		Time.timeScale = 0;
	}

	/// <summary>
	/// Game over with the option to continue. The over panel opens above the play panel and the
	/// countdown starts, and it ends in ToResultPanel unless countdownToOver is cleared first.
	/// </summary>
	public void ToOverPanel()
	{
		titlePanel.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(false);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(false);
		// playPanel stays active, so Escape is handled by the play branch of BackButton.
		playPanel.SetActive(true);
		pausePanel.SetActive(false);
		overPanel.SetActive(true);
		resultPanel.SetActive(false);
		optionPanel.SetActive(false);
		countdownToOver = true;
		overBloodQty.text = DataManager.instance.TotalBlood.ToString();

		if (Application.systemLanguage.ToString () == "Korean") {
						// The continue cost doubles with each blood already used this run.
						// 2^usedBlood gives 1, 2, 4 and 8 for 0 to 3 uses.
						requiredBlood.text = Mathf.Pow (2, DataControl.i.usedBlood).ToString () + "개 필요";
				} else {
						requiredBlood.text = Mathf.Pow (2, DataControl.i.usedBlood).ToString () + " Blood";
		}

		// Player input stays off while the countdown runs.
		Player.i.enableControl = false;
		SoundControl.i.StopVoice("Breath");

		if (Application.systemLanguage.ToString () == "Korean") {
			// The continue sprite uses one size for Korean and another for every other system
			// language.
			resurrectSprite.width = 224;
			resurrectSprite.height = 130;
			
		} else{
			resurrectSprite.width = 300;
			resurrectSprite.height = 174;
		}
	}

	/// <summary>
	/// Ends the run. It shows the result panel, loads the death image, swaps to the ending music,
	/// stops the countdown, checks the run data and newly finished stories, fills the result labels
	/// and uploads the score.
	/// </summary>
	public void ToResultPanel()
	{
		titlePanel.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(false);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(false);
		playPanel.SetActive(false);
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		resultPanel.SetActive(true);
		optionPanel.SetActive(false);

		// LoadDieImage returns a fresh texture copy each time the result screen opens.
		dieTexture.material.mainTexture = LoadDieImage();
		//Playing Ending Song

		if(SoundControl.i.bgmNew.isPlaying)
		{
			SoundControl.i.bgmNew.Stop();
		}
		
		if(SoundControl.i.bgmOver.isPlaying)
		{
			SoundControl.i.bgmOver.Stop();
		}
		
		if(SoundControl.i.bgmOld.isPlaying)
		{
			SoundControl.i.bgmOld.Stop();
		}
		
		// Only the run tracks are stopped before the ending track starts.
		SoundControl.i.PlayBGM(SoundControl.i.bgmEnd);

		SoundControl.i.StopVoice ("Breath");
		
		// Clearing the flag makes Update stop calling this method, and the countdown is refilled
		// for the next game over.
		countdownToOver = false;
		timeCount=1;
		
		// CheckData runs before the story check and before the labels are filled.
		DataControl.i.CheckData();
		CheckViewMission();

		resultScore.text = DataControl.i.Score().ToString();
		resultDistance.text = DataControl.i.distance.ToString();
		resultSoul.text = DataControl.i.gainedSoul.ToString();

		//User Info
		DcUtil.uploadeUserScore(DataControl.i.Score());
		// Only after a run flagged facedGhost. The review popup is offered until its reward is
		// claimed, then the like popup. Once both rewards are claimed, nothing is shown.
		if (DataControl.i.facedGhost) {
			if (DataManager.instance.RcvReviewCps && DataManager.instance.RcvFBLikeCps) {
				// 이미 보상 완료.
			} else {
				if (!DataManager.instance.RcvReviewCps) {
					showGReviewPopup();
				} else if (!DataManager.instance.RcvFBLikeCps) {
					showFBLikePopup();
				}
			}
		}
	}

	/// <summary>
	/// Opens the options. It hides the credits, sets the Facebook button label, locks the code
	/// button if a code was already used, then reloads the settings into the controls and requests
	/// the push player ID.
	/// </summary>
	public void ToOptionPanel()
	{
		titlePanel.SetActive(false);
		itemPanel.SetActive(false);
		powerUpPanel.SetActive(false);
		characterPanel.SetActive(false);
		costumePanel.SetActive(false);
		socialPanel.SetActive(false);
		storyPanel.SetActive(false);
		storyDetailPanel.SetActive(false);
		coinsPanel.SetActive(false);
		playPanel.SetActive(false);
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		resultPanel.SetActive(false);
		optionPanel.SetActive(true);

		creditList.SetActive(false);

		// The label reflects the session when the panel opens. fbLogout changes it at once, while
		// a login shows only on the next open.
		if (Singleton<SPFacebook>.instance.IsLoggedIn)
		{
			fbLoginLabel.text = "facebook\nLogout";
		}
		else
		{
			fbLoginLabel.text = "facebook\nLogin";
		}

		// With the code reward already claimed, the code button is greyed and its collider
		// disabled so it cannot be pressed, and the code tables are released.
		if (DataManager.instance.RcvReservedPresent) {
			// 쿠폰코드 입력 버튼 비활성화
			btnInputCode.GetComponent<BoxCollider> ().enabled = false;
			btnInputCode.GetComponent<UISprite> ().color = new Color (0.59f, 0.59f, 0.59f);
			
			_adreserve1 = null;	
			_adreserve2 = null;
			_adreserve3 = null;
			_adreserve4 = null;
			_adreserve5 = null;
			_adreserve6 = null;
			_adreserve7 = null;		
		}

		
		SoundControl.i.bMenu.Play();

		// Settings are reloaded and pushed into the toggles and slider.
		DataControl.i.LoadOptionData();
		ApplyOptions();
		// IdsAvailable receives the player ID asynchronously, and SendEmail uses it once it has
		// arrived.
		GameThrive.GetIdsAvailable(IdsAvailable);
	}

	/// <summary>
	/// Shows the credits over the option panel and scrolls back to the top. Escape returns through
	/// ToOptionPanel.
	/// </summary>
	public void ToCreditList()
	{
		creditList.SetActive(true);
		creditScroll.ResetPosition();
	}

	/// <summary>
	/// Opens a fixed web page in the device browser.
	/// </summary>
	public void OpenDC2Facebook()
	{
		Application.OpenURL("https://fanpage.example/");
	}

	/// <summary>
	/// Opens the shop on the soul tab. It closes the soul prompt, adds a new ShopContents instance
	/// under shopPanel, registers this object as its receiver and then selects the soul store.
	/// closeShop destroys the instance.
	/// </summary>
	public void ToShopPanel_Soul()
	{
		SoundControl.i.bMenu.Play();
		askSoulPopup.SetActive(false);
		shopPanel.SetActive(true);
		
		GameObject prefab = Resources.Load("ShopContents",typeof(GameObject)) as GameObject;
		shopContents = NGUITools.AddChild(shopPanel, prefab);
		// The receiver is set before the store tab is chosen, so the shop can report back to this
		// object.
		shopContents.SendMessage("setReceiver", gameObject);
		Resources.UnloadUnusedAssets();
		
		shopContents.SendMessage("setSoulStore");
	}


	/// <summary>
	/// Same flow for the blood tab, reached from the blood prompt.
	/// </summary>
	public void ToShopPanel_Blood()
	{
		SoundControl.i.bMenu.Play();
		askBloodPopup.SetActive(false);

		shopPanel.SetActive(true);

		GameObject prefab = Resources.Load("ShopContents",typeof(GameObject)) as GameObject;
		shopContents = NGUITools.AddChild(shopPanel, prefab);
		shopContents.SendMessage("setReceiver", gameObject);
		Resources.UnloadUnusedAssets();
		
		shopContents.SendMessage("setBloodStore");
	}

	/// <summary>
	/// Closes the shop. If it was opened from game over, time resumes so the countdown continues.
	/// </summary>
	public void closeShop() {
		SoundControl.i.bMenu.Play();
	
		// 게임 오버중에 상점 갈 때를 대비해. 보험용.
		if (overPanel.activeInHierarchy)
			Time.timeScale = 1;
		
		// Detaching before Destroy removes the shop from the NGUI hierarchy at once, since Destroy
		// only takes effect at the end of the frame.
		shopContents.transform.parent = null;
		Destroy(shopContents);
		
		shopPanel.SetActive(false);
	}

	/// <summary>
	/// Rewrites the coin bar from the saved totals. ApplySoulData does the same and also updates
	/// the run blood label.
	/// </summary>
	public void reFreshCoinsUI() {
		soulQty.text = DataManager.instance.TotalSoul.ToString();
		bloodQty.text = DataManager.instance.TotalBlood.ToString();
	}

	/// <summary>
	/// Maps the Escape key, which is also the Android back key, to the topmost open layer. The
	/// branches test title-based screens first, then story, option and social, the story detail, a
	/// running game and finally results. Within each branch, popups close before the screen itself.
	/// </summary>
	public void BackButton()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The item, power-up, character and costume screens leave titlePanel active, so they
			// are handled inside this branch rather than on their own.
			if(titlePanel.activeInHierarchy)
			{
				// On a sub-screen, Escape closes the first open layer in this order: shop, notice,
				// mailbox, purchase prompts, mission popups, slot popup, character purchase popup.
				// With none open, it returns to the title.
				if(itemPanel.activeInHierarchy ||
				   powerUpPanel.activeInHierarchy ||
				   characterPanel.activeInHierarchy ||
				   costumePanel.activeInHierarchy ||
				   slotPurchasePopup.activeInHierarchy)
				{
					// shopPanel and mailBoxPanel are null-checked here before being read.
					if(shopPanel != null && shopPanel.activeInHierarchy)
						closeShop();
					else if (noticePanel.activeInHierarchy){
						CloseNotice();							
					} else if (mailBoxPanel != null && mailBoxPanel.activeInHierarchy) {
						closeMailBox();
					} else if(askBloodPopup.activeInHierarchy || askSoulPopup.activeInHierarchy)
					{
						CloseAskPopup();
					}
					else if(viewMissionPopup.activeInHierarchy)
					{
						CloseViewMission(true);
					}
					else if(viewMissionRewardPopup.activeInHierarchy)
					{
						CloseViewMissionReward();
					}
					else if(slotPurchasePopup.activeInHierarchy)
					{
						ToItemPanel();
					}
					else if(sunPurchasePopup.activeInHierarchy)
					{
						CloseSunPurchasePopup();
					}
					else
					{
						ToTitlePanel();
					}
				}
				else if (noticePanel.activeInHierarchy){
					// On the bare title, open popups close in order. With none open, Escape shows
					// the quit popup.
					CloseNotice();
				} else if(viewMissionPopup.activeInHierarchy)
				{
					CloseViewMission(true);
				}
				else if(viewMissionRewardPopup.activeInHierarchy)
				{
					CloseViewMissionReward();
				}
				else if (vodPopup != null && vodPopup.activeInHierarchy) {
					closeVodPopup();
				} else if (shopPanel != null && shopPanel.activeInHierarchy) {
					closeShop();
				} else if (mailBoxPanel != null && mailBoxPanel.activeInHierarchy) {
					closeMailBox();
				} else if (quitPopup.activeInHierarchy) {
					// A second Escape while the quit popup is showing dismisses it.
					QuitNo();
				} else {
					ShowQuitPopup();
				}
			} 
			else if(storyPanel.activeInHierarchy ||
			        optionPanel.activeInHierarchy ||
			        socialPanel.activeInHierarchy)
			{
				// From the credits, Escape goes back to the option panel rather than the title.
				if(creditList.activeInHierarchy)
				{
					ToOptionPanel();
				}
				else
				{
                	ToTitlePanel();
				}
			}
			else if(storyDetailPanel.activeInHierarchy)
			{
				// On the detail page, the reward popup, the shop and the prompts close first. With
				// none open, Escape returns to the story list.
				if(viewMissionRewardPopup.activeInHierarchy)
				{
					CloseViewMissionReward();
				} else if(shopPanel != null && shopPanel.activeInHierarchy)
				{
					closeShop();
				} else if(askBloodPopup.activeInHierarchy || askSoulPopup.activeInHierarchy)
				{
					CloseAskPopup();
				}
				else
				{
					ToStoryPanel();
				}
			} 
			else if(playPanel.activeInHierarchy)
			{
				// At game over, the shop or prompt closes first. Otherwise each press takes 0.3
				// off the countdown, the same as PassWaitTime, so three presses take a full gauge
				// from 1.0 to 0.1.
				if(overPanel.activeInHierarchy)
				{
					if(shopPanel != null && shopPanel.activeInHierarchy)
						closeShop();
					else if(askBloodPopup.activeInHierarchy || askSoulPopup.activeInHierarchy)
					{
						CloseAskPopup();
					}
					else
					{
                		timeCount-=0.3f;
					}
				}
				else if(pausePanel.activeInHierarchy)
				{
					// With the pause panel open, Escape resumes. Otherwise it pauses. Both go
					// through MainControl.
					MainControl.i.ResumeGame();
				}
				else
				{
					MainControl.i.PauseGame();
				}	 
			} 
			else if(resultPanel.activeInHierarchy)
			{
				if(viewMissionPopup.activeInHierarchy)
				{
					CloseViewMission(true);
				}
				else if(viewMissionRewardPopup.activeInHierarchy)
				{
					CloseViewMissionReward();
				}
				// 팝업이 화면에 있으면, 최우선으로, 팝업부터 제거. 보상 처리 해야지...
				else if (popupPanel != null && popupPanel.activeInHierarchy && fBLikePopup.activeInHierarchy) {
					// Reward popups on the result screen are closed and destroyed before the
					// screen can be left.
					closePopupFBLike();
				}
				else if (popupPanel != null && popupPanel.activeInHierarchy && gReviewPopup.activeInHierarchy) {
					closePopupGReview();
				}
				else
				{
					// With nothing open on the result screen, Escape ends the game through
					// MainControl.
					MainControl.i.EndGame();
				}
			} 
			else
			{
				return;
			}
		} 
		else
		{
			return;
		}
	}
	
	/// <summary>
	/// Shortens the continue countdown by 0.3. 1.0 becomes 0.7, about 1.5 seconds less at Update's
	/// rate of 0.2 per second.
	/// </summary>
	public void PassWaitTime()
	{
		timeCount-=0.3f;
	}

	/// <summary>
	/// Sets the character whose story list is shown, shows only that character's three toggled
	/// objects and redraws the icons.
	/// </summary>
	public void SetMenuCharacter(int n)
	{
		menuCharacter = n;

		daraeToggledObject[0].SetActive(false);
		daraeToggledObject[1].SetActive(false);
		daraeToggledObject[2].SetActive(false);
		somiToggledObject[0].SetActive(false);
		somiToggledObject[1].SetActive(false);
		somiToggledObject[2].SetActive(false);
		kimToggledObject[0].SetActive(false);
		kimToggledObject[1].SetActive(false);
		kimToggledObject[2].SetActive(false);
		sunToggledObject[0].SetActive(false);
		sunToggledObject[1].SetActive(false);
		sunToggledObject[2].SetActive(false);

		switch(menuCharacter)
		{
		case 0:
			daraeToggledObject[0].SetActive(true);
			daraeToggledObject[1].SetActive(true);
			daraeToggledObject[2].SetActive(true);
			break;
		case 1:
			somiToggledObject[0].SetActive(true);
			somiToggledObject[1].SetActive(true);
			somiToggledObject[2].SetActive(true);
			break;
		case 2:
			kimToggledObject[0].SetActive(true);
			kimToggledObject[1].SetActive(true);
			kimToggledObject[2].SetActive(true);
			break;
		case 3:
			sunToggledObject[0].SetActive(true);
			sunToggledObject[1].SetActive(true);
			sunToggledObject[2].SetActive(true);
			break;
		}
		
		// The icons are redrawn after menuCharacter is set, because ApplyStoryIcon switches on it.
		ApplyStoryIcon();
	}

	/// <summary>
	/// Fills the three title rows for DataControl.i.selectedCharacter with the missions of its
	/// first unfinished story and ticks those already done. Once story 11 is complete, it shows the
	/// completion banner instead.
	/// </summary>
	public void SetTitleMission()
	{
		switch(DataControl.i.selectedCharacter)
		{
		case 0:
			// Story 0 of character 0 has a single mission at DaraeM[0], so rows 2 and 3 are hidden
			// and cleared.
			if(!DataControl.i.daraeM12[0])
			{
				titleMission2Box.enabled = false;
				titleMission3Box.enabled = false;
				titleMission2Check.enabled = false;
				titleMission3Check.enabled = false;
				titleMission1.text = TextControl.i.daraeMission[0];
				titleMission2.text = string.Empty;
				titleMission3.text = string.Empty;
				
				if(DataManager.instance.DaraeM[0])
				{
					titleMission1Check.enabled = true;
				}
				else
				{
					titleMission1Check.enabled = false;
				}
			}
			else
			{
				// All twelve stories are done, so the rows are hidden and the completion object is
				// shown.
				if(DataControl.i.daraeM12[11])
				{
					titleMission1Object.SetActive(false);
					titleMission2Object.SetActive(false);
					titleMission3Object.SetActive(false);
					titleMissionComplete.SetActive(true);
					break;
				}
				
				titleMission1Object.SetActive(true);
				titleMission2Object.SetActive(true);
				titleMission3Object.SetActive(true);
				titleMissionComplete.SetActive(false);
				
				// Rows 2 and 3 may still be hidden from the single-mission case, so they are
				// turned back on.
				if(!titleMission2Box.enabled)
				{
					titleMission2Box.enabled = true;
					titleMission3Box.enabled = true;
					titleMission2Check.enabled = true;
					titleMission3Check.enabled = true;
				}
				
				// Stories 1 to 11 of character 0 use mission slots 3i-2, 3i-1 and 3i, and the loop
				// stops at the first unfinished story. For example, with stories 0 to 3 done, i =
				// 4 shows slots 10, 11 and 12.
				for(int i = 1; i < 12; i++)
				{
					if(!DataControl.i.daraeM12[i])
					{
						if(DataManager.instance.DaraeM[3*i-2])
						{
							titleMission1Check.enabled = true;
						}
						else
						{
							titleMission1Check.enabled = false;
						}
						
						if(DataManager.instance.DaraeM[3*i-1])
						{
							titleMission2Check.enabled = true;
						}
						else
						{
							titleMission2Check.enabled = false;
						}
						
						if(DataManager.instance.DaraeM[3*i])
						{
							titleMission3Check.enabled = true;
						}
						else
						{
							titleMission3Check.enabled = false;
						}
						
						titleMission1.text = TextControl.i.daraeMission[3*i-2];
						titleMission2.text = TextControl.i.daraeMission[3*i-1];
						titleMission3.text = TextControl.i.daraeMission[3*i];
						
						break;
					}
				}
			}
			break;	
		// Characters 1 to 3 have three missions in every story, at slots 3i, 3i+1 and 3i+2. Story
		// 2 uses slots 6, 7 and 8.
		case 1:
			if(!titleMission2Box.enabled)
			{
				titleMission2Box.enabled = true;
				titleMission3Box.enabled = true;
				titleMission2Check.enabled = true;
				titleMission3Check.enabled = true;
			}
			
			if(DataControl.i.somiM12[11])
			{
				titleMission1Object.SetActive(false);
				titleMission2Object.SetActive(false);
				titleMission3Object.SetActive(false);
				titleMissionComplete.SetActive(true);
				break;
			}
			
			titleMission1Object.SetActive(true);
			titleMission2Object.SetActive(true);
			titleMission3Object.SetActive(true);
			titleMissionComplete.SetActive(false);
			
			// Stops at the first unfinished story. The completion branch above has already handled
			// the case where every story is done.
			for(int i = 0; i < 12; i++)
			{
				if(!DataControl.i.somiM12[i])
				{
					if(DataManager.instance.SomiM[i * 3])
					{
						titleMission1Check.enabled = true;
					}
					else
					{
						titleMission1Check.enabled = false;
					}
					
					if(DataManager.instance.SomiM[i * 3 + 1])
					{
						titleMission2Check.enabled = true;
					}
					else
					{
						titleMission2Check.enabled = false;
					}
					
					if(DataManager.instance.SomiM[i * 3 + 2])
					{
						titleMission3Check.enabled = true;
					}
					else
					{
						titleMission3Check.enabled = false;
					}

					titleMission1.text = TextControl.i.somiMission[i * 3];
					titleMission2.text = TextControl.i.somiMission[i * 3 + 1];
					titleMission3.text = TextControl.i.somiMission[i * 3 + 2];
					
					break;
				}
			}
			break;
		case 2:
			if(!titleMission2Box.enabled)
			{
				titleMission2Box.enabled = true;
				titleMission3Box.enabled = true;
				titleMission2Check.enabled = true;
				titleMission3Check.enabled = true;
			}
			
			if(DataControl.i.kimM12[11])
			{
				titleMission1Object.SetActive(false);
				titleMission2Object.SetActive(false);
				titleMission3Object.SetActive(false);
				titleMissionComplete.SetActive(true);
				break;
			}
			
			titleMission1Object.SetActive(true);
			titleMission2Object.SetActive(true);
			titleMission3Object.SetActive(true);
			titleMissionComplete.SetActive(false);
			for(int i = 0; i < 12; i++)
			{
				if(!DataControl.i.kimM12[i])
				{
					if(DataManager.instance.KimM[i * 3])
					{
						titleMission1Check.enabled = true;
					}
					else
					{
						titleMission1Check.enabled = false;
					}
					
					if(DataManager.instance.KimM[i * 3 + 1])
					{
						titleMission2Check.enabled = true;
					}
					else
					{
						titleMission2Check.enabled = false;
					}
					
					if(DataManager.instance.KimM[i * 3 + 2])
					{
						titleMission3Check.enabled = true;
					}
					else
					{
						titleMission3Check.enabled = false;
					}

					titleMission1.text = TextControl.i.kimMission[i * 3];
					titleMission2.text = TextControl.i.kimMission[i * 3 + 1];
					titleMission3.text = TextControl.i.kimMission[i * 3 + 2];
					
					break;
				}
			}
			break;
		case 3:
			if(!titleMission2Box.enabled)
			{
				titleMission2Box.enabled = true;
				titleMission3Box.enabled = true;
				titleMission2Check.enabled = true;
				titleMission3Check.enabled = true;
			}
			
			if(DataControl.i.sunM12[11])
			{
				titleMission1Object.SetActive(false);
				titleMission2Object.SetActive(false);
				titleMission3Object.SetActive(false);
				titleMissionComplete.SetActive(true);
				break;
			}
			titleMission1Object.SetActive(true);
			titleMission2Object.SetActive(true);
			titleMission3Object.SetActive(true);
			titleMissionComplete.SetActive(false);
			for(int i = 0; i < 12; i++)
			{
				if(!DataControl.i.sunM12[i])
				{
					if(DataManager.instance.SunM[i * 3])
					{
						titleMission1Check.enabled = true;
					}
					else
					{
						titleMission1Check.enabled = false;
					}
					
					if(DataManager.instance.SunM[i * 3 + 1])
					{
						titleMission2Check.enabled = true;
					}
					else
					{
						titleMission2Check.enabled = false;
					}
					
					if(DataManager.instance.SunM[i * 3 + 2])
					{
						titleMission3Check.enabled = true;
					}
					else
					{
						titleMission3Check.enabled = false;
					}

					titleMission1.text = TextControl.i.sunMission[i * 3];
					titleMission2.text = TextControl.i.sunMission[i * 3 + 1];
					titleMission3.text = TextControl.i.sunMission[i * 3 + 2];
					
					break;
				}
			}
			break;
		}
	}
	
	//UI DieTexture 
	public Texture2D LoadDieImage()
	{
		// Builds the Resources path from the character index followed by dieType, so character 2
		// with dieType 1 loads "Die/21". It returns an instantiated copy, so each call creates a
		// new texture object.
		Texture2D imageInstance = (Texture2D)Instantiate(Resources.Load("Die/" + DataControl.i.selectedCharacter + dieType, typeof(Texture2D))); 
		// Releases assets that nothing references any more.
		Resources.UnloadUnusedAssets();
		
		return imageInstance;
	}
	
	/// <summary>
	/// Sets the story icons and completion marks for menuCharacter. Icon k shows the story art once
	/// story k-1 is complete, the same rule ToStoryDetailPanel uses to open it, and otherwise shows
	/// the "locked" sprite. Mark k shows when story k itself is complete.
	/// </summary>
	public void ApplyStoryIcon()
	{
		switch(menuCharacter)
		{
		case 0:	
			// Icon 0 of character 0 is not changed here, because its story 0 is always open.
			if(DataControl.i.daraeM12[0])
			{
				daraeStoryIcon[1].spriteName = "d02";
				daraeStoryMark[0].enabled = true;
			}
			else
			{
				daraeStoryIcon[1].spriteName = "locked";
				daraeStoryMark[0].enabled = false;
			}
			
			if(DataControl.i.daraeM12[1])
			{
				daraeStoryIcon[2].spriteName = "d03";
				daraeStoryMark[1].enabled = true;
			}
			else
			{
				daraeStoryIcon[2].spriteName = "locked";
				daraeStoryMark[1].enabled = false;
			}
			
			if(DataControl.i.daraeM12[2])
			{
				daraeStoryIcon[3].spriteName = "d04";
				daraeStoryMark[2].enabled = true;
			}
			else
			{
				daraeStoryIcon[3].spriteName = "locked";
				daraeStoryMark[2].enabled = false;
			}

			if(DataControl.i.daraeM12[3])
			{
				daraeStoryIcon[4].spriteName = "d05";
				daraeStoryMark[3].enabled = true;
			}
			else
			{
				daraeStoryIcon[4].spriteName = "locked";
				daraeStoryMark[3].enabled = false;
			}
			
			if(DataControl.i.daraeM12[4])
			{
				daraeStoryIcon[5].spriteName = "d06";
				daraeStoryMark[4].enabled = true;
			}
			else
			{
				daraeStoryIcon[5].spriteName = "locked";
				daraeStoryMark[4].enabled = false;
			}
			
			if(DataControl.i.daraeM12[5])
			{
				daraeStoryIcon[6].spriteName = "d07";
				daraeStoryMark[5].enabled = true;
			}
			else
			{
				daraeStoryIcon[6].spriteName = "locked";
				daraeStoryMark[5].enabled = false;
			}
			
			if(DataControl.i.daraeM12[6])
			{
				daraeStoryIcon[7].spriteName = "d08";
				daraeStoryMark[6].enabled = true;
			}
			else
			{
				daraeStoryIcon[7].spriteName = "locked";
				daraeStoryMark[6].enabled = false;
			}
			
			if(DataControl.i.daraeM12[7])
			{
				daraeStoryIcon[8].spriteName = "d09";
				daraeStoryMark[7].enabled = true;
			}
			else
			{
				daraeStoryIcon[8].spriteName = "locked";
				daraeStoryMark[7].enabled = false;
			}
			
			if(DataControl.i.daraeM12[8])
			{
				daraeStoryIcon[9].spriteName = "d10";
				daraeStoryMark[8].enabled = true;
			}
			else
			{
				daraeStoryIcon[9].spriteName = "locked";
				daraeStoryMark[8].enabled = false;
			}
			
			if(DataControl.i.daraeM12[9])
			{
				daraeStoryIcon[10].spriteName = "d11";
				daraeStoryMark[9].enabled = true;
			}
			else
			{
				daraeStoryIcon[10].spriteName = "locked";
				daraeStoryMark[9].enabled = false;
			}
			
			if(DataControl.i.daraeM12[10])
			{
				daraeStoryIcon[11].spriteName = "d12";
				daraeStoryMark[10].enabled = true;
			}
			else
			{
				daraeStoryIcon[11].spriteName = "locked";
				daraeStoryMark[10].enabled = false;
			}
			
			// Story 11 has no following icon to unlock, so only its mark is set.
			if(DataControl.i.daraeM12[11])
			{
				daraeStoryMark[11].enabled = true;
			}
			else
			{
				daraeStoryMark[11].enabled = false;
			}
			
			break;
		case 1:
			// Icon 0 of characters 1 to 3 depends on the character purchase, matching the n == 0
			// check in ToStoryDetailPanel.
			if(DataManager.instance.SomiUnlocked)
			{
				somiStoryIcon[0].spriteName = "s01";
			}
			else
			{
				somiStoryIcon[0].spriteName = "locked";
			}

			if(DataControl.i.somiM12[0])
			{
				somiStoryIcon[1].spriteName = "s02";
				somiStoryMark[0].enabled = true;
			}
			else
			{
				somiStoryIcon[1].spriteName = "locked";
				somiStoryMark[0].enabled = false;
			}

			if(DataControl.i.somiM12[1])
			{
				somiStoryIcon[2].spriteName = "s03";
				somiStoryMark[1].enabled = true;
			}
			else
			{
				somiStoryIcon[2].spriteName = "locked";
				somiStoryMark[1].enabled = false;
			}

			if(DataControl.i.somiM12[2])
			{
				somiStoryIcon[3].spriteName = "s04";
				somiStoryMark[2].enabled = true;
			}
			else
			{
				somiStoryIcon[3].spriteName = "locked";
				somiStoryMark[2].enabled = false;
			}

			if(DataControl.i.somiM12[3])
			{
				somiStoryIcon[4].spriteName = "s05";
				somiStoryMark[3].enabled = true;
			}
			else
			{
				somiStoryIcon[4].spriteName = "locked";
				somiStoryMark[3].enabled = false;
			}

			if(DataControl.i.somiM12[4])
			{
				// Icon 5 of this character has separate sprites for Korean and for every other
				// language.
				if(Application.systemLanguage.ToString() == "Korean")
				{
					somiStoryIcon[5].spriteName = "s06";
				} 
				else
				{
					somiStoryIcon[5].spriteName = "s06E";
				}
				somiStoryMark[4].enabled = true;
			}
			else
			{
				somiStoryIcon[5].spriteName = "locked";
				somiStoryMark[4].enabled = false;
			}

			if(DataControl.i.somiM12[5])
			{
				somiStoryIcon[6].spriteName = "s07";
				somiStoryMark[5].enabled = true;
			}
			else
			{
				somiStoryIcon[6].spriteName = "locked";
				somiStoryMark[5].enabled = false;
			}

			if(DataControl.i.somiM12[6])
			{
				somiStoryIcon[7].spriteName = "s08";
				somiStoryMark[6].enabled = true;
			}
			else
			{
				somiStoryIcon[7].spriteName = "locked";
				somiStoryMark[6].enabled = false;
			}

			if(DataControl.i.somiM12[7])
			{
				somiStoryIcon[8].spriteName = "s09";
				somiStoryMark[7].enabled = true;
			}
			else
			{
				somiStoryIcon[8].spriteName = "locked";
				somiStoryMark[7].enabled = false;
			}

			if(DataControl.i.somiM12[8])
			{
				somiStoryIcon[9].spriteName = "s10";
				somiStoryMark[8].enabled = true;
			}
			else
			{
				somiStoryIcon[9].spriteName = "locked";
				somiStoryMark[8].enabled = false;
			}

			if(DataControl.i.somiM12[9])
			{
				somiStoryIcon[10].spriteName = "s11";
				somiStoryMark[9].enabled = true;
			}
			else
			{
				somiStoryIcon[10].spriteName = "locked";
				somiStoryMark[9].enabled = false;
			}

			if(DataControl.i.somiM12[10])
			{
				somiStoryIcon[11].spriteName = "s12";
				somiStoryMark[10].enabled = true;
			}
			else
			{
				somiStoryIcon[11].spriteName = "locked";
				somiStoryMark[10].enabled = false;
			}

			if(DataControl.i.somiM12[11])
			{
				somiStoryMark[11].enabled = true;
			}
			else
			{
				somiStoryMark[11].enabled = false;
			}

			break;	
		case 2:
			if(DataManager.instance.KimUnlocked)
			{
				kimStoryIcon[0].spriteName = "k01";
			}
			else
			{
				kimStoryIcon[0].spriteName = "locked";
			}
			
			if(DataControl.i.kimM12[0])
			{
				kimStoryIcon[1].spriteName = "k02";
				kimStoryMark[0].enabled = true;
			}
			else
			{
				kimStoryIcon[1].spriteName = "locked";
				kimStoryMark[0].enabled = false;
			}
			
			if(DataControl.i.kimM12[1])
			{
				kimStoryIcon[2].spriteName = "k03";
				kimStoryMark[1].enabled = true;
			}
			else
			{
				kimStoryIcon[2].spriteName = "locked";
				kimStoryMark[1].enabled = false;
			}
			
			if(DataControl.i.kimM12[2])
			{
				kimStoryIcon[3].spriteName = "k04";
				kimStoryMark[2].enabled = true;
			}
			else
			{
				kimStoryIcon[3].spriteName = "locked";
				kimStoryMark[2].enabled = false;
			}
			
			if(DataControl.i.kimM12[3])
			{
				kimStoryIcon[4].spriteName = "k05";
				kimStoryMark[3].enabled = true;
			}
			else
			{
				kimStoryIcon[4].spriteName = "locked";
				kimStoryMark[3].enabled = false;
			}
			
			if(DataControl.i.kimM12[4])
			{
				if(Application.systemLanguage.ToString() == "Korean")
				{
					kimStoryIcon[5].spriteName = "k06";
				} 
				else
				{
					kimStoryIcon[5].spriteName = "k06E";
				}
				kimStoryMark[4].enabled = true;
			}
			else
			{
				kimStoryIcon[5].spriteName = "locked";
				kimStoryMark[4].enabled = false;
			}
			
			if(DataControl.i.kimM12[5])
			{
				kimStoryIcon[6].spriteName = "k07";
				kimStoryMark[5].enabled = true;
			}
			else
			{
				kimStoryIcon[6].spriteName = "locked";
				kimStoryMark[5].enabled = false;
			}
			
			if(DataControl.i.kimM12[6])
			{
				kimStoryIcon[7].spriteName = "k08";
				kimStoryMark[6].enabled = true;
			}
			else
			{
				kimStoryIcon[7].spriteName = "locked";
				kimStoryMark[6].enabled = false;
			}
			
			if(DataControl.i.kimM12[7])
			{
				kimStoryIcon[8].spriteName = "k09";
				kimStoryMark[7].enabled = true;
			}
			else
			{
				kimStoryIcon[8].spriteName = "locked";
				kimStoryMark[7].enabled = false;
			}
			
			if(DataControl.i.kimM12[8])
			{
				kimStoryIcon[9].spriteName = "k10";
				kimStoryMark[8].enabled = true;
			}
			else
			{
				kimStoryIcon[9].spriteName = "locked";
				kimStoryMark[8].enabled = false;
			}
			
			if(DataControl.i.kimM12[9])
			{
				kimStoryIcon[10].spriteName = "k11";
				kimStoryMark[9].enabled = true;
			}
			else
			{
				kimStoryIcon[10].spriteName = "locked";
				kimStoryMark[9].enabled = false;
			}
			
			if(DataControl.i.kimM12[10])
			{
				kimStoryIcon[11].spriteName = "k12";
				kimStoryMark[10].enabled = true;
			}
			else
			{
				kimStoryIcon[11].spriteName = "locked";
				kimStoryMark[10].enabled = false;
			}
			
			if(DataControl.i.kimM12[11])
			{
				kimStoryMark[11].enabled = true;
			}
			else
			{
				kimStoryMark[11].enabled = false;
			}
			
			break;	
		case 3:
			if(DataManager.instance.SunUnlocked)
			{
				sunStoryIcon[0].spriteName = "y01";
			}
			else
			{
				sunStoryIcon[0].spriteName = "locked";
			}
			
			if(DataControl.i.sunM12[0])
			{
				sunStoryIcon[1].spriteName = "y02";
				sunStoryMark[0].enabled = true;
			}
			else
			{
				sunStoryIcon[1].spriteName = "locked";
				sunStoryMark[0].enabled = false;
			}
			
			if(DataControl.i.sunM12[1])
			{
				sunStoryIcon[2].spriteName = "y03";
				sunStoryMark[1].enabled = true;
			}
			else
			{
				sunStoryIcon[2].spriteName = "locked";
				sunStoryMark[1].enabled = false;
			}
			
			if(DataControl.i.sunM12[2])
			{
				sunStoryIcon[3].spriteName = "y04";
				sunStoryMark[2].enabled = true;
			}
			else
			{
				sunStoryIcon[3].spriteName = "locked";
				sunStoryMark[2].enabled = false;
			}
			
			if(DataControl.i.sunM12[3])
			{
				sunStoryIcon[4].spriteName = "y05";
				sunStoryMark[3].enabled = true;
			}
			else
			{
				sunStoryIcon[4].spriteName = "locked";
				sunStoryMark[3].enabled = false;
			}
			
			if(DataControl.i.sunM12[4])
			{
				sunStoryIcon[5].spriteName = "y06";
				sunStoryMark[4].enabled = true;
			}
			else
			{
				sunStoryIcon[5].spriteName = "locked";
				sunStoryMark[4].enabled = false;
			}
			
			if(DataControl.i.sunM12[5])
			{
				sunStoryIcon[6].spriteName = "y07";
				sunStoryMark[5].enabled = true;
			}
			else
			{
				sunStoryIcon[6].spriteName = "locked";
				sunStoryMark[5].enabled = false;
			}
			
			if(DataControl.i.sunM12[6])
			{
				sunStoryIcon[7].spriteName = "y08";
				sunStoryMark[6].enabled = true;
			}
			else
			{
				sunStoryIcon[7].spriteName = "locked";
				sunStoryMark[6].enabled = false;
			}
			
			if(DataControl.i.sunM12[7])
			{
				sunStoryIcon[8].spriteName = "y09";
				sunStoryMark[7].enabled = true;
			}
			else
			{
				sunStoryIcon[8].spriteName = "locked";
				sunStoryMark[7].enabled = false;
			}
			
			if(DataControl.i.sunM12[8])
			{
				sunStoryIcon[9].spriteName = "y10";
				sunStoryMark[8].enabled = true;
			}
			else
			{
				sunStoryIcon[9].spriteName = "locked";
				sunStoryMark[8].enabled = false;
			}
			
			if(DataControl.i.sunM12[9])
			{
				sunStoryIcon[10].spriteName = "y11";
				sunStoryMark[9].enabled = true;
			}
			else
			{
				sunStoryIcon[10].spriteName = "locked";
				sunStoryMark[9].enabled = false;
			}
			
			if(DataControl.i.sunM12[10])
			{
				sunStoryIcon[11].spriteName = "y12";
				sunStoryMark[10].enabled = true;
			}
			else
			{
				sunStoryIcon[11].spriteName = "locked";
				sunStoryMark[10].enabled = false;
			}
			
			if(DataControl.i.sunM12[11])
			{
				sunStoryMark[11].enabled = true;
			}
			else
			{
				sunStoryMark[11].enabled = false;
			}
			
			break;	
		}
	}

	/// <summary>
	/// Fills the detail page for story n of menuCharacter. A completed story shows its
	/// illustration, scrolling text and voice line. An unfinished one shows three mission rows with
	/// prices, lock states and purchase buttons. Finally the purchase-all price is worked out from
	/// the rows still locked.
	/// </summary>
	public void OpenStoryDetail(int n)
	{
		selectedStory = n;
		// Stops any voice line of this character that is playing before another may start.
		SoundControl.i.StopMent(menuCharacter);
		
		switch(menuCharacter)
		{
		case 0:
			// Story 0 of character 0 has one mission, at slot 0, and no purchase button, so only
			// row 1 is filled.
			if(n == 0)
			{
				storyTitle.text = TextControl.i.daraeTitle[n];
				mission1Text.text = TextControl.i.daraeMission[0];
				mission2Text.text = string.Empty;
				mission3Text.text = string.Empty;
				mission1Price.text = DataControl.i.missionPrice[0].ToString();

				mission1Locked.SetActive(true);
				mission1Unlocked.SetActive(false);
			}
			else
			{
				storyTitle.text = TextControl.i.daraeTitle[n];
				// For character 0, story n uses slots 3n-2 to 3n, so n = 2 uses slots 4, 5 and 6.
				mission1Text.text = TextControl.i.daraeMission[3*n-2];
				mission2Text.text = TextControl.i.daraeMission[3*n-1];
				mission3Text.text = TextControl.i.daraeMission[3*n];
				
				mission1Price.text = DataControl.i.missionPrice[0].ToString();
				mission2Price.text = DataControl.i.missionPrice[1].ToString();
				mission3Price.text = DataControl.i.missionPrice[2].ToString();
				
				if(DataManager.instance.DaraeM[3*n-2])
				{
					mission1Locked.SetActive(false);
					mission1Unlocked.SetActive(true);
				}
				else
				{
					mission1Locked.SetActive(true);
					mission1Unlocked.SetActive(false);
				}
				
				if(DataManager.instance.DaraeM[3*n-1])
				{
					mission2Locked.SetActive(false);
					mission2Unlocked.SetActive(true);
				}
				else
				{
					mission2Locked.SetActive(true);
					mission2Unlocked.SetActive(false);
				}
				
				if(DataManager.instance.DaraeM[3*n])
				{
					mission3Locked.SetActive(false);
					mission3Unlocked.SetActive(true);
				}
				else
				{
					mission3Locked.SetActive(true);
					mission3Unlocked.SetActive(false);
				}
			}
			
			// For a completed story, the mission rows and purchase-all are hidden and the
			// illustration is loaded from Resources/Illust, named by character letter and n (for
			// example "Illust/d3"). The story text is shown with a leading newline, the scroll is
			// reset, and auto scrolling and the voice line start.
			if(DataControl.i.daraeM12[n])
			{
				missionPurchaseAll.SetActive(false);
				Texture ilust = (Texture)Resources.Load("Illust/d" + n, typeof(Texture));
				storyIllust.mainTexture = ilust;
				mission1Box.SetActive(false);
				mission2Box.SetActive(false);
				mission3Box.SetActive(false);
				missionStoryBox.SetActive(true);
				missionStory.text = "\n" + TextControl.i.daraeLines[n];
				// ResetPosition runs before storyInitPos is read, so AutoStoryScroll measures from
				// the top.
				storyScroll.ResetPosition();
				storyInitPos = storyScrollPanel.transform.localPosition.y;
				autoStoryScroll = true;
				
				SoundControl.i.daraeMent[n].Play();
			}
			else
			{
				if(n == 0)
				{
					missionPurchaseAll.SetActive(false);
					mission1Box.SetActive(true);
					mission2Box.SetActive(false);
					mission3Box.SetActive(false);
					mission1PurchaseButton.SetActive(false);
				}
				else if(n==10 || n==11)
				{
					// Stories 10 and 11 have no purchase button on row 3 and no purchase-all.
					missionPurchaseAll.SetActive(false);
					mission1Box.SetActive(true);
					mission2Box.SetActive(true);
					mission3Box.SetActive(true);
					mission1PurchaseButton.SetActive(true);
					mission2PurchaseButton.SetActive(true);
					mission3PurchaseButton.SetActive(false);
				}
				else
				{
					missionPurchaseAll.SetActive(true);
					mission1Box.SetActive(true);
					mission2Box.SetActive(true);
					mission3Box.SetActive(true);
					mission1PurchaseButton.SetActive(true);
					mission2PurchaseButton.SetActive(true);
					mission3PurchaseButton.SetActive(true);
				}

				storyIllust.mainTexture = null;
				missionStoryBox.SetActive(false);
			}
			break;
		case 1:
			// Characters 1 to 3 use slots 3n, 3n+1 and 3n+2, so story 4 uses slots 12, 13 and 14.
			storyTitle.text = TextControl.i.somiTitle[n];
			mission1Text.text = TextControl.i.somiMission[3*n];
			mission2Text.text = TextControl.i.somiMission[3*n+1];
			mission3Text.text = TextControl.i.somiMission[3*n+2];
			
			mission1Price.text = DataControl.i.missionPrice[0].ToString();
			mission2Price.text = DataControl.i.missionPrice[1].ToString();
			mission3Price.text = DataControl.i.missionPrice[2].ToString();
			
			if(DataManager.instance.SomiM[3*n])
			{
				mission1Locked.SetActive(false);
				mission1Unlocked.SetActive(true);
			}
			else
			{
				mission1Locked.SetActive(true);
				mission1Unlocked.SetActive(false);
			}
			
			if(DataManager.instance.SomiM[3*n+1])
			{
				mission2Locked.SetActive(false);
				mission2Unlocked.SetActive(true);
			}
			else
			{
				mission2Locked.SetActive(true);
				mission2Unlocked.SetActive(false);
			}
			
			if(DataManager.instance.SomiM[3*n+2])
			{
				mission3Locked.SetActive(false);
				mission3Unlocked.SetActive(true);
			}
			else
			{
				mission3Locked.SetActive(true);
				mission3Unlocked.SetActive(false);
			}
			
			// The completed branch is the same for every character apart from the illustration
			// letter, the text array and the voice array.
			if(DataControl.i.somiM12[n])
			{
				missionPurchaseAll.SetActive(false);
				Texture ilust = (Texture)Resources.Load("Illust/s" + n, typeof(Texture));
				storyIllust.mainTexture = ilust;
				mission1Box.SetActive(false);
				mission2Box.SetActive(false);
				mission3Box.SetActive(false);
				missionStoryBox.SetActive(true);
				missionStory.text = "\n" + TextControl.i.somiLines[n];
				storyScroll.ResetPosition();
				storyInitPos = storyScrollPanel.transform.localPosition.y;
				autoStoryScroll = true;
				
				SoundControl.i.somiMent[n].Play();
			}
			else
			{
				missionPurchaseAll.SetActive(true);
				storyIllust.mainTexture = null;
				mission1Box.SetActive(true);
				mission2Box.SetActive(true);
				mission3Box.SetActive(true);
				missionStoryBox.SetActive(false);

				if(n==10 || n==11)
				{
					missionPurchaseAll.SetActive(false);
					mission1Box.SetActive(true);
					mission2Box.SetActive(true);
					mission3Box.SetActive(true);
					mission1PurchaseButton.SetActive(true);
					mission2PurchaseButton.SetActive(true);
					mission3PurchaseButton.SetActive(false);
				}
				else
				{
					missionPurchaseAll.SetActive(true);
					mission1Box.SetActive(true);
					mission2Box.SetActive(true);
					mission3Box.SetActive(true);
					mission1PurchaseButton.SetActive(true);
					mission2PurchaseButton.SetActive(true);
					mission3PurchaseButton.SetActive(true);
				}

				storyIllust.mainTexture = null;
				missionStoryBox.SetActive(false);
				
			}
			break;
		case 2:
			storyTitle.text = TextControl.i.kimTitle[n];
			mission1Text.text = TextControl.i.kimMission[3*n];
			mission2Text.text = TextControl.i.kimMission[3*n+1];
			mission3Text.text = TextControl.i.kimMission[3*n+2];
			
			mission1Price.text = DataControl.i.missionPrice[0].ToString();
			mission2Price.text = DataControl.i.missionPrice[1].ToString();
			mission3Price.text = DataControl.i.missionPrice[2].ToString();
			
			if(DataManager.instance.KimM[3*n])
			{
				mission1Locked.SetActive(false);
				mission1Unlocked.SetActive(true);
			}
			else
			{
				mission1Locked.SetActive(true);
				mission1Unlocked.SetActive(false);
			}
			
			if(DataManager.instance.KimM[3*n+1])
			{
				mission2Locked.SetActive(false);
				mission2Unlocked.SetActive(true);
			}
			else
			{
				mission2Locked.SetActive(true);
				mission2Unlocked.SetActive(false);
			}
			
			if(DataManager.instance.KimM[3*n+2])
			{
				mission3Locked.SetActive(false);
				mission3Unlocked.SetActive(true);
			}
			else
			{
				mission3Locked.SetActive(true);
				mission3Unlocked.SetActive(false);
			}
			
			if(DataControl.i.kimM12[n])
			{
				missionPurchaseAll.SetActive(false);
				Texture ilust = (Texture)Resources.Load("Illust/k" + n, typeof(Texture));
				storyIllust.mainTexture = ilust;
				mission1Box.SetActive(false);
				mission2Box.SetActive(false);
				mission3Box.SetActive(false);
				missionStoryBox.SetActive(true);
				missionStory.text = "\n" + TextControl.i.kimLines[n];
				storyScroll.ResetPosition();
				storyInitPos = storyScrollPanel.transform.localPosition.y;
				autoStoryScroll = true;
				
				SoundControl.i.kimMent[n].Play();
			}
			else
			{
				if(n==10 || n==11)
				{
					missionPurchaseAll.SetActive(false);
					mission1Box.SetActive(true);
					mission2Box.SetActive(true);
					mission3Box.SetActive(true);
					mission1PurchaseButton.SetActive(true);
					mission2PurchaseButton.SetActive(true);
					mission3PurchaseButton.SetActive(false);
				}
				else
				{
					missionPurchaseAll.SetActive(true);
					mission1Box.SetActive(true);
					mission2Box.SetActive(true);
					mission3Box.SetActive(true);
					mission1PurchaseButton.SetActive(true);
					mission2PurchaseButton.SetActive(true);
					mission3PurchaseButton.SetActive(true);
				}
				storyIllust.mainTexture = null;
				missionStoryBox.SetActive(false);
			}
			break;
		case 3:
			storyTitle.text = TextControl.i.sunTitle[n];
			mission1Text.text = TextControl.i.sunMission[3*n];
			mission2Text.text = TextControl.i.sunMission[3*n+1];
			mission3Text.text = TextControl.i.sunMission[3*n+2];
			
			mission1Price.text = DataControl.i.missionPrice[0].ToString();
			mission2Price.text = DataControl.i.missionPrice[1].ToString();
			mission3Price.text = DataControl.i.missionPrice[2].ToString();
			
			if(DataManager.instance.SunM[3*n])
			{
				mission1Locked.SetActive(false);
				mission1Unlocked.SetActive(true);
			}
			else
			{
				mission1Locked.SetActive(true);
				mission1Unlocked.SetActive(false);
			}
			
			if(DataManager.instance.SunM[3*n+1])
			{
				mission2Locked.SetActive(false);
				mission2Unlocked.SetActive(true);
			}
			else
			{
				mission2Locked.SetActive(true);
				mission2Unlocked.SetActive(false);
			}
			
			if(DataManager.instance.SunM[3*n+2])
			{
				mission3Locked.SetActive(false);
				mission3Unlocked.SetActive(true);
			}
			else
			{
				mission3Locked.SetActive(true);
				mission3Unlocked.SetActive(false);
			}
			
			if(DataControl.i.sunM12[n])
			{
				missionPurchaseAll.SetActive(false);
				Texture ilust = (Texture)Resources.Load("Illust/y" + n, typeof(Texture));
				storyIllust.mainTexture = ilust;
				mission1Box.SetActive(false);
				mission2Box.SetActive(false);
				mission3Box.SetActive(false);
				missionStoryBox.SetActive(true);
				missionStory.text = "\n" + TextControl.i.sunLines[n];
				storyScroll.ResetPosition();
				storyInitPos = storyScrollPanel.transform.localPosition.y;
				autoStoryScroll = true;
				
				SoundControl.i.sunMent[n].Play();
			}
			else
			{
				if(n==10 || n==11)
				{
					missionPurchaseAll.SetActive(false);
					mission1Box.SetActive(true);
					mission2Box.SetActive(true);
					mission3Box.SetActive(true);
					mission1PurchaseButton.SetActive(true);
					mission2PurchaseButton.SetActive(true);
					mission3PurchaseButton.SetActive(false);
				}
				else
				{
					missionPurchaseAll.SetActive(true);
					mission1Box.SetActive(true);
					mission2Box.SetActive(true);
					mission3Box.SetActive(true);
					mission1PurchaseButton.SetActive(true);
					mission2PurchaseButton.SetActive(true);
					mission3PurchaseButton.SetActive(true);
				}
				storyIllust.mainTexture = null;
				missionStoryBox.SetActive(false);
			}
			break;
		}
		
		// Purchase-all price: each row still locked adds its price at 90 percent. For example,
		// with prices 100, 200 and 300 and rows 1 and 3 locked, the total is 0.9 * (100 + 300) =
		// 360.
		totalPrice = 0;
		
		if(mission1Locked.activeInHierarchy)
		{
			totalPrice += DataControl.i.missionPrice[0] * 0.9f;
		}
		
		if(mission2Locked.activeInHierarchy)
		{
			totalPrice += DataControl.i.missionPrice[1] * 0.9f;
		}
		
		if(mission3Locked.activeInHierarchy)
		{
			totalPrice += DataControl.i.missionPrice[2] * 0.9f;
		}
		
		// If at least two rows are already unlocked, the price is replaced by a flat 10000,
		// whatever the remaining row costs.
		if((mission1Unlocked.activeInHierarchy && mission2Unlocked.activeInHierarchy) ||
		   (mission2Unlocked.activeInHierarchy && mission3Unlocked.activeInHierarchy) ||
		   (mission1Unlocked.activeInHierarchy && mission3Unlocked.activeInHierarchy))
		{
			totalPrice = 10000;
		}
		
		pAllPrice.text = totalPrice.ToString();
	}

	/// <summary>
	/// Moves the story text up by 0.5 units per frame. It shifts the clip offset down and the panel
	/// up by the same amount, so the content scrolls while the visible region stays in place.
	/// Because the step is per frame, the speed depends on the frame rate.
	/// </summary>
	public void AutoStoryScroll()
	{
		if(autoStoryScroll)
		{
			Vector2 panelOffset = storyScrollPanel.clipOffset;
			
			Vector3 panelPos = storyScrollPanel.transform.localPosition;
			
			panelOffset.y -= 0.5f;
			panelPos.y += 0.5f;
			
			storyScrollPanel.clipOffset = panelOffset;
			
			storyScrollPanel.transform.localPosition = panelPos;
			
			// Stops once the panel has travelled more than the storyBox height minus 544 from
			// storyInitPos. For example, a 1000-unit box stops after 456 units, about 912 frames.
			if(panelPos.y - storyInitPos > storyBox.size.y - 544f)
			{
				StopAutoStoryScroll();
			}
		}
	}
	
	/// <summary>
	/// Called when the page is left through ToStoryPanel and when the scroll reaches its end.
	/// </summary>
	public void StopAutoStoryScroll()
	{
		autoStoryScroll = false;
	}
	
	/// <summary>
	/// Opened whenever a soul purchase cannot be paid. Its button leads to ToShopPanel_Soul.
	/// </summary>
	public void AskSoulPopup()
	{
		askSoulPopup.SetActive(true);
	}
	
	/// <summary>
	/// On the game-over screen the prompt freezes time and refills the countdown, so the player
	/// does not lose the continue while deciding. CloseAskPopup unfreezes it.
	/// </summary>
	public void AskBloodPopup()
	{
		if(overPanel.activeInHierarchy)
		{
			Time.timeScale = 0;
			timeCount = 1;
		}

		askBloodPopup.SetActive(true);
	}
	
	/// <summary>
	/// Time resumes only on the game-over screen, the one place AskBloodPopup froze it.
	/// </summary>
	public void CloseAskPopup()
	{
		if(overPanel.activeInHierarchy)
		{
			Time.timeScale = 1;
		}
		
		askSoulPopup.SetActive(false);
		askBloodPopup.SetActive(false);
	}

	/// <summary>
	/// Buys mission row n (1 to 3) of selectedStory for menuCharacter, paying missionPrice[n-1] in
	/// soul. On success it sets the mission flag, saves, recomputes story completion, redraws the
	/// page and, if the story is now finished, opens the reward popup. Without enough soul, the
	/// soul prompt opens instead.
	/// </summary>
	public void PurchaseMission(int n)
	{
		switch(menuCharacter)
		{
		case 0:
			if(DataManager.instance.TotalSoul >= DataControl.i.missionPrice[n-1])
			{
				// For character 0 the slot is 3*story - 3 + n, so story 2 row 1 gives slot 4,
				// matching the 3n-2 layout in OpenStoryDetail.
				DataManager.instance.DaraeM[3*selectedStory-3+n] = true;
				DataManager.instance.TotalSoul -= DataControl.i.missionPrice[n-1];
				DataManager.instance.SaveMissionData();
				DataControl.i.CheckStoryMission();
				// OpenStoryDetail runs after CheckStoryMission, so a story finished by this
				// purchase opens in its completed form.
				OpenStoryDetail(selectedStory);
				
				if(DataControl.i.daraeM12[selectedStory])
				{
					viewMissionRewardPopup.SetActive(true);
				}
			}
			else
			{
				i.AskSoulPopup();
			}
			break;
		case 1:
			if(DataManager.instance.TotalSoul >= DataControl.i.missionPrice[n-1])
			{
				// Characters 1 to 3 use 3*story - 1 + n, so story 2 row 1 gives slot 6, matching
				// the 3n layout.
				DataManager.instance.SomiM[3*selectedStory-1+n] = true;
				DataManager.instance.TotalSoul -= DataControl.i.missionPrice[n-1];
				DataManager.instance.SaveMissionData();
				DataControl.i.CheckStoryMission();
				OpenStoryDetail(selectedStory);
				
				if(DataControl.i.somiM12[selectedStory])
				{
					viewMissionRewardPopup.SetActive(true);
				}
			}
			else
			{
				i.AskSoulPopup();
			}
			break;
		case 2:
			if(DataManager.instance.TotalSoul >= DataControl.i.missionPrice[n-1])
			{
				DataManager.instance.KimM[3*selectedStory-1+n] = true;
				DataManager.instance.TotalSoul -= DataControl.i.missionPrice[n-1];
				DataManager.instance.SaveMissionData();
				DataControl.i.CheckStoryMission();
				OpenStoryDetail(selectedStory);
				
				if(DataControl.i.kimM12[selectedStory])
				{
					viewMissionRewardPopup.SetActive(true);
				}
			}
			else
			{
				i.AskSoulPopup();
			}
			break;
		case 3:
			if(DataManager.instance.TotalSoul >= DataControl.i.missionPrice[n-1])
			{
				DataManager.instance.SunM[3*selectedStory-1+n] = true;
				DataManager.instance.TotalSoul -= DataControl.i.missionPrice[n-1];
				DataManager.instance.SaveMissionData();
				DataControl.i.CheckStoryMission();
				OpenStoryDetail(selectedStory);
				
				if(DataControl.i.sunM12[selectedStory])
				{
					viewMissionRewardPopup.SetActive(true);
				}
			}
			else
			{
				i.AskSoulPopup();
			}
			break;
		}
	}

	/// <summary>
	/// Buys every mission of selectedStory at the totalPrice that OpenStoryDetail computed,
	/// truncated to an int. The save, recompute and redraw after the switch run whether or not the
	/// purchase went through.
	/// </summary>
	public void PurchaseAllMission()
	{
		switch(menuCharacter)
		{
		case 0:
			// The int cast drops the fraction: 0.9 * 155 = 139.5 is charged as 139.
			if(DataManager.instance.TotalSoul >= (int)totalPrice)
			{
				// Character 0 uses slots 3n-2 to 3n, while the other characters below use 3n to
				// 3n+2.
				DataManager.instance.DaraeM[3*selectedStory-2] = true;
				DataManager.instance.DaraeM[3*selectedStory-1] = true;
				DataManager.instance.DaraeM[3*selectedStory] = true;
				DataManager.instance.TotalSoul -= (int)totalPrice;
			}
			else
			{
				i.AskSoulPopup();
			}
			break;
		case 1:
			if(DataManager.instance.TotalSoul >= (int)totalPrice)
			{
				DataManager.instance.SomiM[3*selectedStory] = true;
				DataManager.instance.SomiM[3*selectedStory+1] = true;
				DataManager.instance.SomiM[3*selectedStory+2] = true;
				DataManager.instance.TotalSoul -= (int)totalPrice;
			}
			else
			{
				i.AskSoulPopup();
			}
			break;
		case 2:
			if(DataManager.instance.TotalSoul >= (int)totalPrice)
			{
				DataManager.instance.KimM[3*selectedStory] = true;
				DataManager.instance.KimM[3*selectedStory+1] = true;
				DataManager.instance.KimM[3*selectedStory+2] = true;
				DataManager.instance.TotalSoul -= (int)totalPrice;
			}
			else
			{
				i.AskSoulPopup();
			}
			break;
		case 3:
			if(DataManager.instance.TotalSoul >= (int)totalPrice)
			{
				DataManager.instance.SunM[3*selectedStory] = true;
				DataManager.instance.SunM[3*selectedStory+1] = true;
				DataManager.instance.SunM[3*selectedStory+2] = true;
				DataManager.instance.TotalSoul -= (int)totalPrice;
			}
			else
			{
				i.AskSoulPopup();
			}
			break;
		}
		
		// The redraw recomputes totalPrice from the new lock state.
		DataManager.instance.SaveMissionData();
		DataControl.i.CheckStoryMission();
		OpenStoryDetail(selectedStory);
		
		// The reward popup opens when the story shown is now complete for the character on the
		// page.
		if((menuCharacter == 0 &&  DataControl.i.daraeM12[selectedStory]) ||
		   (menuCharacter == 1 &&  DataControl.i.somiM12[selectedStory]) ||
		   (menuCharacter == 2 &&  DataControl.i.kimM12[selectedStory]) ||
		   (menuCharacter == 3 &&  DataControl.i.sunM12[selectedStory]))
		{
			viewMissionRewardPopup.SetActive(true);
		}
	}

	/// <summary>
	/// Two-tap equip. A tap on item n equips it only if n is already selectedItem, and then selects
	/// n if its marker is active. For example, with item 1 selected, tapping item 3 selects it
	/// (when selected3 is shown), and a second tap on item 3 equips it.
	/// </summary>
	public void PressItem(int n)
	{
		SoundControl.i.bTap.Play();

		switch(n)
		{
		case 1:
			if(selectedItem == 1)
			{
				EquipItem(1);
			}
			
			if(selected1.activeInHierarchy)
			{
				selectedItem = 1;
			}
			break;
		case 2:
			if(selectedItem == 2)
			{
				EquipItem(2);
			}
			
			if(selected2.activeInHierarchy)
			{
				selectedItem = 2;
			}
			break;
		case 3:
			if(selectedItem == 3)
			{
				EquipItem(3);
			}
			
			if(selected3.activeInHierarchy)
			{
				selectedItem = 3;
			}
			break;
		case 4:
			if(selectedItem == 4)
			{
				EquipItem(4);
			}
			
			if(selected4.activeInHierarchy)
			{
				selectedItem = 4;
			}
			break;
		case 5:
			if(selectedItem == 5)
			{
				EquipItem(5);
			}
			
			if(selected5.activeInHierarchy)
			{
				selectedItem = 5;
			}
			break;
		case 6:
			if(selectedItem == 6)
			{
				EquipItem(6);
			}
			
			if(selected6.activeInHierarchy)
			{
				selectedItem = 6;
			}
			break;
		}
	}

	/// <summary>
	/// Puts one of item n into the first free unlocked slot (slot 1, then 2, then 3) and takes one
	/// from the saved count. The slots are tried as an else-if chain, so if slot 1 is free but the
	/// count is 0, slots 2 and 3 are not tried and nothing changes.
	/// </summary>
	public void EquipItem(int n)
	{
		switch(n)
		{
		case 1:
			if(DataManager.instance.Slot1Unlock && !DataControl.i.slot1Item)
			{
				if(DataManager.instance.Item1 > 0)
				{
					slot1Item.spriteName = "Item1";
					DataControl.i.slot1Item = true;
					DataManager.instance.Item1 -= 1;
				}
			}
			else if(DataManager.instance.Slot2Unlock && !DataControl.i.slot2Item)
			{
				if(DataManager.instance.Item1 > 0)
				{
					slot2Item.spriteName = "Item1";
					DataControl.i.slot2Item = true;
					DataManager.instance.Item1 -= 1;
				}
			}
			else if(DataManager.instance.Slot3Unlock && !DataControl.i.slot3Item && DataManager.instance.Item1 > 0)
			{
				slot3Item.spriteName = "Item1";
				DataControl.i.slot3Item = true;
				DataManager.instance.Item1 -= 1;
			}
			break;
		case 2:
			if(DataManager.instance.Slot1Unlock && !DataControl.i.slot1Item)
			{
				if(DataManager.instance.Item2 > 0)
				{
					slot1Item.spriteName = "Item2";
					DataControl.i.slot1Item = true;
					DataManager.instance.Item2 -= 1;
				}
			}
			else if(DataManager.instance.Slot2Unlock && !DataControl.i.slot2Item)
			{
				if(DataManager.instance.Item2 > 0)
				{
					slot2Item.spriteName = "Item2";
					DataControl.i.slot2Item = true;
					DataManager.instance.Item2 -= 1;
				}
			}
			else if(DataManager.instance.Slot3Unlock && !DataControl.i.slot3Item && DataManager.instance.Item2 > 0)
			{
				slot3Item.spriteName = "Item2";
				DataControl.i.slot3Item = true;
				DataManager.instance.Item2 -= 1;
			}
			break;
		case 3:
			if(DataManager.instance.Slot1Unlock && !DataControl.i.slot1Item)
			{
				if(DataManager.instance.Item3 > 0)
				{
					slot1Item.spriteName = "Item3";
					DataControl.i.slot1Item = true;
					DataManager.instance.Item3 -= 1;
				}
			}
			else if(DataManager.instance.Slot2Unlock && !DataControl.i.slot2Item)
			{
				if(DataManager.instance.Item3 > 0)
				{
					slot2Item.spriteName = "Item3";
					DataControl.i.slot2Item = true;
					DataManager.instance.Item3 -= 1;
				}
			}
			else if(DataManager.instance.Slot3Unlock && !DataControl.i.slot3Item && DataManager.instance.Item3 > 0)
			{
				slot3Item.spriteName = "Item3";
				DataControl.i.slot3Item = true;
				DataManager.instance.Item3 -= 1;
			}
			break;
		case 4:
			if(DataManager.instance.Slot1Unlock && !DataControl.i.slot1Item)
			{
				if(DataManager.instance.Item4 > 0)
				{
					slot1Item.spriteName = "Item4";
					DataControl.i.slot1Item = true;
					DataManager.instance.Item4 -= 1;
				}
			}
			else if(DataManager.instance.Slot2Unlock && !DataControl.i.slot2Item)
			{
				if(DataManager.instance.Item4 > 0)
				{
					slot2Item.spriteName = "Item4";
					DataControl.i.slot2Item = true;
					DataManager.instance.Item4 -= 1;
				}
			}
			else if(DataManager.instance.Slot3Unlock && !DataControl.i.slot3Item && DataManager.instance.Item4 > 0)
			{
				slot3Item.spriteName = "Item4";
				DataControl.i.slot3Item = true;
				DataManager.instance.Item4 -= 1;
			}
			break;
		case 5:
			if(DataManager.instance.Slot1Unlock && !DataControl.i.slot1Item)
			{
				if(DataManager.instance.Item5 > 0)
				{
					slot1Item.spriteName = "Item5";
					DataControl.i.slot1Item = true;
					DataManager.instance.Item5 -= 1;
				}
			}
			else if(DataManager.instance.Slot2Unlock && !DataControl.i.slot2Item)
			{
				if(DataManager.instance.Item5 > 0)
				{
					slot2Item.spriteName = "Item5";
					DataControl.i.slot2Item = true;
					DataManager.instance.Item5 -= 1;
				}
			}
			else if(DataManager.instance.Slot3Unlock && !DataControl.i.slot3Item && DataManager.instance.Item5 > 0)
			{
				slot3Item.spriteName = "Item5";
				DataControl.i.slot3Item = true;
				DataManager.instance.Item5 -= 1;
			}
			break;
		case 6:
			if(DataManager.instance.Slot1Unlock && !DataControl.i.slot1Item)
			{
				if(DataManager.instance.Item6 > 0)
				{
					slot1Item.spriteName = "Item6";
					DataControl.i.slot1Item = true;
					DataManager.instance.Item6 -= 1;
				}
			}
			else if(DataManager.instance.Slot2Unlock && !DataControl.i.slot2Item)
			{
				if(DataManager.instance.Item6 > 0)
				{
					slot2Item.spriteName = "Item6";
					DataControl.i.slot2Item = true;
					DataManager.instance.Item6 -= 1;
				}
			}
			else if(DataManager.instance.Slot3Unlock && !DataControl.i.slot3Item && DataManager.instance.Item6 > 0)
			{
				slot3Item.spriteName = "Item6";
				DataControl.i.slot3Item = true;
				DataManager.instance.Item6 -= 1;
			}
			break;
		}
		
		// The quantity labels are redrawn even when nothing was equipped.
		ApplyItemData();
	}

	/// <summary>
	/// Copies the slot lock state and equipped-item sprites from the item panel into the run HUD.
	/// The sprite names carry which item each HUD slot holds.
	/// </summary>
	public void SetPlayItem()
	{
		if(DataManager.instance.Slot1Unlock)
		{
			playSlot1.spriteName = "slotO";
		}
		else
		{
			playSlot1.spriteName = "slotX";
		}
		
		if(DataManager.instance.Slot2Unlock)
		{
			playSlot2.spriteName = "slotO";
		}
		else
		{
			playSlot2.spriteName = "slotX";
		}
		
		if(DataManager.instance.Slot3Unlock)
		{
			playSlot3.spriteName = "slotO";
		}
		else
		{
			playSlot3.spriteName = "slotX";
		}

		// The HUD takes whatever sprite name the panel slot has, including "blank" for an empty
		// slot.
		playItem1.spriteName = slot1Item.spriteName;
		playItem2.spriteName = slot2Item.spriteName;
		playItem3.spriteName = slot3Item.spriteName;
	}

	/// <summary>
	/// Tapping a locked slot opens the slot purchase popup, and tapping an unlocked slot that holds
	/// an item unequips it. An empty unlocked slot does nothing. The slot frames are redrawn
	/// afterwards.
	/// </summary>
	public void PressItemSlot(int n)
	{
		SoundControl.i.bTap.Play();

		if(n == 1)
		{
			if(!DataManager.instance.Slot1Unlock)
			{
				SlotPurchasePopup();
			}
			else if(DataControl.i.slot1Item)
			{
				UnequipItem(1);
			}
		}
		else if(n == 2)
		{
			if(!DataManager.instance.Slot2Unlock)
			{
				SlotPurchasePopup();
			}
			else if(DataControl.i.slot2Item)
			{
				UnequipItem(2);
			}
		}
		else if(n == 3)
		{
			if(!DataManager.instance.Slot3Unlock)
			{
				SlotPurchasePopup();
			}
			else if(DataControl.i.slot3Item)
			{
				UnequipItem(3);
			}
		}
		
		ApplySlotData();
	}

	/// <summary>
	/// Swaps the item panel for the slot purchase popup while titlePanel stays active. Escape or a
	/// successful purchase returns through ToItemPanel.
	/// </summary>
	public void SlotPurchasePopup()
	{
		itemPanel.SetActive(false);
		slotPurchasePopup.SetActive(true);
		SoundControl.i.bMenu.Play();
		
		itemButton.enabled = false;
		powerUpButton.enabled = false;
		characterButton.enabled = false;
		costumeButton.enabled = false;
		socialButton.enabled = false;
	}

	/// <summary>
	/// Unlocks slot 2, or slot 3 once slot 2 is open, for 15000 soul. Slot 1 is not sold here.
	/// </summary>
	public void PurchaseSlot()
	{
		// With less than 15000 soul, the soul prompt opens and nothing changes.
		if(DataManager.instance.TotalSoul < 15000)
		{
			i.AskSoulPopup();
		}
		else
		{
			if(!DataManager.instance.Slot2Unlock)
			{
				DataManager.instance.Slot2Unlock = true;
				DataManager.instance.TotalSoul -= 15000;
			}
			else if(!DataManager.instance.Slot3Unlock)
			{
				DataManager.instance.Slot3Unlock = true;
				DataManager.instance.TotalSoul -= 15000;
			}
			else
			{
				// With both slots already open, the method returns without charging or saving.
				return;
			}
			
			// The coin bar is redrawn and both slot and soul data are saved. ToItemPanel then
			// closes the popup and redraws the slots.
			ApplySoulData();
			DataManager.instance.SaveSlotData();
			DataManager.instance.SaveSoulData();	
			ToItemPanel();
		}
	}

	/// <summary>
	/// Returns the item in slot n to its saved count by matching the slot sprite name (Item1 to
	/// Item6). It then blanks the slot, clears the slot flag and lowers itemsEquipped.
	/// </summary>
	public void UnequipItem(int n)
	{
		if(n == 1)
		{
			if(slot1Item.spriteName == "Item1")
			{
				DataManager.instance.Item1 += 1;
			}
			else if(slot1Item.spriteName == "Item2")
			{
				DataManager.instance.Item2 += 1;
			}
			else if(slot1Item.spriteName == "Item3")
			{
				DataManager.instance.Item3 += 1;
			}
			else if(slot1Item.spriteName == "Item4")
			{
				DataManager.instance.Item4 += 1;
			}
			else if(slot1Item.spriteName == "Item5")
			{
				DataManager.instance.Item5 += 1;
			}
			else if(slot1Item.spriteName == "Item6")
			{
				DataManager.instance.Item6 += 1;
			}
			
			// A sprite name outside Item1 to Item6 returns nothing to inventory, but the slot is
			// still cleared.
			slot1Item.spriteName = "blank";
			DataControl.i.slot1Item = false;
			DataControl.i.itemsEquipped -= 1;
		}
		
		if(n == 2)
		{
			if(slot2Item.spriteName == "Item1")
			{
				DataManager.instance.Item1 += 1;
			}
			else if(slot2Item.spriteName == "Item2")
			{
				DataManager.instance.Item2 += 1;
			}
			else if(slot2Item.spriteName == "Item3")
			{
				DataManager.instance.Item3 += 1;
			}
			else if(slot2Item.spriteName == "Item4")
			{
				DataManager.instance.Item4 += 1;
			}
			else if(slot2Item.spriteName == "Item5")
			{
				DataManager.instance.Item5 += 1;
			}
			else if(slot2Item.spriteName == "Item6")
			{
				DataManager.instance.Item6 += 1;
			}
			
			slot2Item.spriteName = "blank";
			DataControl.i.slot2Item = false;
			DataControl.i.itemsEquipped -= 1;
		}
		
		if(n == 3)
		{
			if(slot3Item.spriteName == "Item1")
			{
				DataManager.instance.Item1 += 1;
			}
			else if(slot3Item.spriteName == "Item2")
			{
				DataManager.instance.Item2 += 1;
			}
			else if(slot3Item.spriteName == "Item3")
			{
				DataManager.instance.Item3 += 1;
			}
			else if(slot3Item.spriteName == "Item4")
			{
				DataManager.instance.Item4 += 1;
			}
			else if(slot3Item.spriteName == "Item5")
			{
				DataManager.instance.Item5 += 1;
			}
			else if(slot3Item.spriteName == "Item6")
			{
				DataManager.instance.Item6 += 1;
			}
			
			slot3Item.spriteName = "blank";
			DataControl.i.slot3Item = false;
			DataControl.i.itemsEquipped -= 1;
		}
		
		ApplyItemData();
	}

	/// <summary>
	/// Uses the item in HUD slot n during a run. It returns early for an empty slot, a dead or
	/// invincible player or a paused game. It also returns when the same effect is already active,
	/// so the item stays in its slot. Otherwise it triggers the effect, updates usage counters,
	/// empties the slot and reports the item achievement.
	/// </summary>
	public void PressPlayItem(UISprite item, int n)
	{
		if(item.spriteName == "blank" || Player.i.pDied || Player.i.invincible || pausePanel.activeInHierarchy)
		{
			return;
		}
		
		// The item type is read from the HUD sprite name. Each block returns early if its own
		// effect is still running.
		if(item.spriteName == "Item1")
		{
			if(Player.i.usingShield)
			{
				return;
			}
			else
			{
				Player.i.UseItem1();
				// The gUsed counters count every use per character. The used counters count only
				// once the story that opens that mission is complete, here story 3 for character 0
				// or story 2 for character 2. itemsUsed counts any item for character 0 after its
				// story 8.
				DataControl.i.gUsedShield[DataControl.i.selectedCharacter]++;
				if((DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[3]) ||
				   (DataControl.i.selectedCharacter == 2 && DataControl.i.kimM12[2]))
				{
					DataControl.i.usedShield[DataControl.i.selectedCharacter]++;
				}

				if(DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[8])
				{
					DataControl.i.itemsUsed += 1;
				}
			}
		}
		
		if(item.spriteName == "Item2")
		{
			if(Player.i.usingBooster)
			{
				return;
			}
			else
			{
				Player.i.UseItem2();
				DataControl.i.gUsedBoost[DataControl.i.selectedCharacter]++;
				if((DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[5]) ||
				   (DataControl.i.selectedCharacter == 2 && DataControl.i.kimM12[3]))
				{
					DataControl.i.usedBoost[DataControl.i.selectedCharacter]++;
				}
				
				if(DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[8])
				{
					DataControl.i.itemsUsed += 1;
				}
			}
		}
		
		if(item.spriteName == "Item3")
		{
			if(Player.i.usingMagnet)
			{
				return;
			}
			else
			{
				Player.i.UseItem3();
				DataControl.i.gUsedMagnet[DataControl.i.selectedCharacter]++;
				if((DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[4]) ||
				   (DataControl.i.selectedCharacter == 2 && DataControl.i.kimM12[4]))
				{
					DataControl.i.usedMagnet[DataControl.i.selectedCharacter]++;
				}
				
				if(DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[8])
				{
					DataControl.i.itemsUsed += 1;
				}
			}
		}
		
		if(item.spriteName == "Item4")
		{
			if(Player.i.usingSlow)
			{
				return;
			}
			else
			{
				Player.i.UseItem4();
				DataControl.i.gUsedSlow[DataControl.i.selectedCharacter]++;
				if((DataControl.i.selectedCharacter == 1 && DataControl.i.somiM12[2]) ||
				   (DataControl.i.selectedCharacter == 3 && DataControl.i.sunM12[2]))
				{
					DataControl.i.usedSlow[DataControl.i.selectedCharacter]++;
				}
				
				if(DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[8])
				{
					DataControl.i.itemsUsed += 1;
				}
			}
		}
		
		if(item.spriteName == "Item5")
		{
			if(Player.i.usingSoulPlus)
			{
				return;
			}
			else
			{
				Player.i.UseItem5();
				DataControl.i.gUsedSoulPlus[DataControl.i.selectedCharacter]++;
				if((DataControl.i.selectedCharacter == 1 && DataControl.i.somiM12[4]) ||
				   (DataControl.i.selectedCharacter == 3 && DataControl.i.sunM12[3]))
				{
					DataControl.i.usedSoulPlus[DataControl.i.selectedCharacter]++;
				}
				
				if(DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[8])
				{
					DataControl.i.itemsUsed += 1;
				}
			}
		}
		
		if(item.spriteName == "Item6")
		{
			if(Player.i.usingScorePlus)
			{
				return;
			}
			else
			{
				Player.i.UseItem6();
				DataControl.i.gUsedScorePlus[DataControl.i.selectedCharacter]++;
				if((DataControl.i.selectedCharacter == 1 && DataControl.i.somiM12[5]) ||
				   (DataControl.i.selectedCharacter == 3 && DataControl.i.sunM12[4]))
				{
					DataControl.i.usedScorePlus[DataControl.i.selectedCharacter]++;
				}
				
				if(DataControl.i.selectedCharacter == 0 && DataControl.i.daraeM12[8])
				{
					DataControl.i.itemsUsed += 1;
				}
			}
		}
		
		// The slot flag and the panel sprite are cleared, so the item panel shows the slot as
		// empty after the run.
		if(n == 1)
		{
			SoundControl.i.useItem.Play();
			DataControl.i.slot1Item = false;	
			slot1Item.spriteName = "blank";
		}
		
		if(n == 2)
		{
			SoundControl.i.useItem.Play();
			DataControl.i.slot2Item = false;	
			slot2Item.spriteName = "blank";
		}
		
		if(n == 3)
		{
			SoundControl.i.useItem.Play();
			DataControl.i.slot3Item = false;	
			slot3Item.spriteName = "blank";
		}
		
		// The HUD sprite is blanked last, so a second press on the same slot hits the blank check.
		item.spriteName = "blank";

		// 부스팅류 사용 업적 - reportAchievement 호출. 
		DataManager.instance.reportAchievement (MbPresent.AchieveType.item_power);
	}

	/// <summary>
	/// Writes the saved soul and blood totals into the coin bar and the run blood label.
	/// </summary>
	public void ApplySoulData()
	{
		soulQty.text = DataManager.instance.TotalSoul.ToString();
		bloodQty.text = DataManager.instance.TotalBlood.ToString();
		playBlood.text = DataManager.instance.TotalBlood.ToString();
	}

	/// <summary>
	/// Rewrites the six quantity labels from the saved item counts.
	/// </summary>
	public void ApplyItemData()
	{
		itemQty1.text = DataManager.instance.Item1.ToString();
		itemQty2.text = DataManager.instance.Item2.ToString();
		itemQty3.text = DataManager.instance.Item3.ToString();
		itemQty4.text = DataManager.instance.Item4.ToString();
		itemQty5.text = DataManager.instance.Item5.ToString();
		itemQty6.text = DataManager.instance.Item6.ToString();
	}

	/// <summary>
	/// Each slot frame shows slotO when unlocked and slotlock otherwise.
	/// </summary>
	public void ApplySlotData()
	{
		if(DataManager.instance.Slot1Unlock)
		{
			slot1.spriteName = "slotO";
		}
		else
		{
			slot1.spriteName = "slotlock";
		}
		
		if(DataManager.instance.Slot2Unlock)
		{
			slot2.spriteName = "slotO";
		}
		else
		{
			slot2.spriteName = "slotlock";
		}
		
		if(DataManager.instance.Slot3Unlock)
		{
			slot3.spriteName = "slotO";
		}
		else
		{
			slot3.spriteName = "slotlock";
		}
	}

	/// <summary>
	/// Draws upgrade row type (1 to 7) for the selected character. Pip k lights when the level is
	/// above k, so level 3 lights pips 0, 1 and 2. Below level 5 the price of the next level is
	/// shown. At 5 the price is hidden and the shared button gives way to the shared complete
	/// label.
	/// </summary>
	public void ApplyUpgradeData(int type)
	{
		// Cleared first. The branch below sets it again for this row.
		upgradeComplete.enabled = false;

		switch(type)
		{			
		case 1:
			if(DataManager.instance.Upgrade1[DataControl.i.selectedCharacter] > 0)
			{
				upgradeP1[0].spriteName = "pointO";
			}
			else
			{
				upgradeP1[0].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade1[DataControl.i.selectedCharacter] > 1)
			{
				upgradeP1[1].spriteName = "pointO";
			}
			else
			{
				upgradeP1[1].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade1[DataControl.i.selectedCharacter] > 2)
			{
				upgradeP1[2].spriteName = "pointO";
			}
			else
			{
				upgradeP1[2].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade1[DataControl.i.selectedCharacter] > 3)
			{
				upgradeP1[3].spriteName = "pointO";
			}
			else
			{
				upgradeP1[3].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade1[DataControl.i.selectedCharacter] > 4)
			{
				upgradeP1[4].spriteName = "pointO";
			}
			else
			{
				upgradeP1[4].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade1[DataControl.i.selectedCharacter] < 5)
			{
				upgrade1Price.enabled = true;
				// The price array is indexed by the current level, so level 3 reads
				// upgrade1Price[3], and levels 0 to 4 need five entries.
				upgrade1Price.text = DataControl.i.upgrade1Price[DataManager.instance.Upgrade1[DataControl.i.selectedCharacter]].ToString();
				upgradeButton.SetActive(true);
				upgradeComplete.enabled = false;
			}
			else
			{
				upgrade1Price.enabled = false;
				upgradeButton.SetActive(false);
				upgradeComplete.enabled = true;
			}
			break;
		case 2:
			if(DataManager.instance.Upgrade2[DataControl.i.selectedCharacter] > 0)
			{
				upgradeP2[0].spriteName = "pointO";
			}
			else
			{
				upgradeP2[0].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade2[DataControl.i.selectedCharacter] > 1)
			{
				upgradeP2[1].spriteName = "pointO";
			}
			else
			{
				upgradeP2[1].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade2[DataControl.i.selectedCharacter] > 2)
			{
				upgradeP2[2].spriteName = "pointO";
			}
			else
			{
				upgradeP2[2].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade2[DataControl.i.selectedCharacter] > 3)
			{
				upgradeP2[3].spriteName = "pointO";
			}
			else
			{
				upgradeP2[3].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade2[DataControl.i.selectedCharacter] > 4)
			{
				upgradeP2[4].spriteName = "pointO";
			}
			else
			{
				upgradeP2[4].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade2[DataControl.i.selectedCharacter] < 5)
			{
				upgrade2Price.enabled = true;
				upgrade2Price.text = DataControl.i.upgrade2Price[DataManager.instance.Upgrade2[DataControl.i.selectedCharacter]].ToString();
				upgradeButton.SetActive(true);
				upgradeComplete.enabled = false;
			}
			else
			{
				upgrade2Price.enabled = false;
				upgradeButton.SetActive(false);
				upgradeComplete.enabled = true;
			}
			break;
		case 3:
			if(DataManager.instance.Upgrade3[DataControl.i.selectedCharacter] > 0)
			{
				upgradeP3[0].spriteName = "pointO";
			}
			else
			{
				upgradeP3[0].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade3[DataControl.i.selectedCharacter] > 1)
			{
				upgradeP3[1].spriteName = "pointO";
			}
			else
			{
				upgradeP3[1].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade3[DataControl.i.selectedCharacter] > 2)
			{
				upgradeP3[2].spriteName = "pointO";
			}
			else
			{
				upgradeP3[2].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade3[DataControl.i.selectedCharacter] > 3)
			{
				upgradeP3[3].spriteName = "pointO";
			}
			else
			{
				upgradeP3[3].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade3[DataControl.i.selectedCharacter] > 4)
			{
				upgradeP3[4].spriteName = "pointO";
			}
			else
			{
				upgradeP3[4].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade3[DataControl.i.selectedCharacter] < 5)
			{
				upgrade3Price.enabled = true;
				upgrade3Price.text = DataControl.i.upgrade3Price[DataManager.instance.Upgrade3[DataControl.i.selectedCharacter]].ToString();
				upgradeButton.SetActive(true);
				upgradeComplete.enabled = false;
			}
			else
			{
				upgrade3Price.enabled = false;
				upgradeButton.SetActive(false);
				upgradeComplete.enabled = true;
			}
			break;
		case 4:
			if(DataManager.instance.Upgrade4[DataControl.i.selectedCharacter] > 0)
			{
				upgradeP4[0].spriteName = "pointO";
			}
			else
			{
				upgradeP4[0].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade4[DataControl.i.selectedCharacter] > 1)
			{
				upgradeP4[1].spriteName = "pointO";
			}
			else
			{
				upgradeP4[1].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade4[DataControl.i.selectedCharacter] > 2)
			{
				upgradeP4[2].spriteName = "pointO";
			}
			else
			{
				upgradeP4[2].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade4[DataControl.i.selectedCharacter] > 3)
			{
				upgradeP4[3].spriteName = "pointO";
			}
			else
			{
				upgradeP4[3].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade4[DataControl.i.selectedCharacter] > 4)
			{
				upgradeP4[4].spriteName = "pointO";
			}
			else
			{
				upgradeP4[4].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade4[DataControl.i.selectedCharacter] < 5)
			{
				upgrade4Price.enabled = true;
				upgrade4Price.text = DataControl.i.upgrade4Price[DataManager.instance.Upgrade4[DataControl.i.selectedCharacter]].ToString();
				upgradeButton.SetActive(true);
				upgradeComplete.enabled = false;
			}
			else
			{
				upgrade4Price.enabled = false;
				upgradeButton.SetActive(false);
				upgradeComplete.enabled = true;
			}
			break;
		case 5:
			if(DataManager.instance.Upgrade5[DataControl.i.selectedCharacter] > 0)
			{
				upgradeP5[0].spriteName = "pointO";
			}
			else
			{
				upgradeP5[0].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade5[DataControl.i.selectedCharacter] > 1)
			{
				upgradeP5[1].spriteName = "pointO";
			}
			else
			{
				upgradeP5[1].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade5[DataControl.i.selectedCharacter] > 2)
			{
				upgradeP5[2].spriteName = "pointO";
			}
			else
			{
				upgradeP5[2].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade5[DataControl.i.selectedCharacter] > 3)
			{
				upgradeP5[3].spriteName = "pointO";
			}
			else
			{
				upgradeP5[3].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade5[DataControl.i.selectedCharacter] > 4)
			{
				upgradeP5[4].spriteName = "pointO";
			}
			else
			{
				upgradeP5[4].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade5[DataControl.i.selectedCharacter] < 5)
			{
				upgrade5Price.enabled = true;
				upgrade5Price.text = DataControl.i.upgrade5Price[DataManager.instance.Upgrade5[DataControl.i.selectedCharacter]].ToString();
				upgradeButton.SetActive(true);
				upgradeComplete.enabled = false;
			}
			else
			{
				upgrade5Price.enabled = false;
				upgradeButton.SetActive(false);
				upgradeComplete.enabled = true;
			}
			break;
		case 6:
			if(DataManager.instance.Upgrade6[DataControl.i.selectedCharacter] > 0)
			{
				upgradeP6[0].spriteName = "pointO";
			}
			else
			{
				upgradeP6[0].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade6[DataControl.i.selectedCharacter] > 1)
			{
				upgradeP6[1].spriteName = "pointO";
			}
			else
			{
				upgradeP6[1].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade6[DataControl.i.selectedCharacter] > 2)
			{
				upgradeP6[2].spriteName = "pointO";
			}
			else
			{
				upgradeP6[2].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade6[DataControl.i.selectedCharacter] > 3)
			{
				upgradeP6[3].spriteName = "pointO";
			}
			else
			{
				upgradeP6[3].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade6[DataControl.i.selectedCharacter] > 4)
			{
				upgradeP6[4].spriteName = "pointO";
			}
			else
			{
				upgradeP6[4].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade6[DataControl.i.selectedCharacter] < 5)
			{
				upgrade6Price.enabled = true;
				upgrade6Price.text = DataControl.i.upgrade6Price[DataManager.instance.Upgrade6[DataControl.i.selectedCharacter]].ToString();
				upgradeButton.SetActive(true);
				upgradeComplete.enabled = false;
			}
			else
			{
				upgrade6Price.enabled = false;
				upgradeButton.SetActive(false);
				upgradeComplete.enabled = true;
			}
			break;
		case 7:
			if(DataManager.instance.Upgrade7[DataControl.i.selectedCharacter] > 0)
			{
				upgradeP7[0].spriteName = "pointO";
			}
			else
			{
				upgradeP7[0].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade7[DataControl.i.selectedCharacter] > 1)
			{
				upgradeP7[1].spriteName = "pointO";
			}
			else
			{
				upgradeP7[1].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade7[DataControl.i.selectedCharacter] > 2)
			{
				upgradeP7[2].spriteName = "pointO";
			}
			else
			{
				upgradeP7[2].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade7[DataControl.i.selectedCharacter] > 3)
			{
				upgradeP7[3].spriteName = "pointO";
			}
			else
			{
				upgradeP7[3].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade7[DataControl.i.selectedCharacter] > 4)
			{
				upgradeP7[4].spriteName = "pointO";
			}
			else
			{
				upgradeP7[4].spriteName = "pointX";
			}
			
			if(DataManager.instance.Upgrade7[DataControl.i.selectedCharacter] < 5)
			{
				upgrade7Price.enabled = true;
				upgrade7Price.text = DataControl.i.upgrade7Price[DataManager.instance.Upgrade7[DataControl.i.selectedCharacter]].ToString();
				upgradeButton.SetActive(true);
				upgradeComplete.enabled = false;
			}
			else
			{
				upgrade7Price.enabled = false;
				upgradeButton.SetActive(false);
				upgradeComplete.enabled = true;
			}
			break;
		}
	}

	/// <summary>
	/// Hides the lock overlay of each unlocked character. Character 0 has no lock.
	/// </summary>
	public void ApplyCharacterData()
	{
		if(DataManager.instance.SomiUnlocked)
		{
			somiLock.SetActive(false);
		}
		
		if(DataManager.instance.KimUnlocked)
		{
			kimLock.SetActive(false);
		}
		
		if(DataManager.instance.SunUnlocked)
		{
			sunLock.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the purchase popup for the character at index 3. Escape or CloseSunPurchasePopup hides
	/// it.
	/// </summary>
	public void SunPurchasePopup()
	{
		sunPurchasePopup.SetActive(true);
	}
	
	public void CloseSunPurchasePopup()
	{
		sunPurchasePopup.SetActive(false);
	}

	/// <summary>
	/// Shows or hides lock sprites 1 to 4 of the selected character from the saved costume
	/// ownership flags.
	/// </summary>
	public void ApplyCostumeData()
	{
		switch(DataControl.i.selectedCharacter)
		{
		case 0:
			if(DataManager.instance.DaraeCostume1)
			{
				cosD1Lock.enabled = false;
			}
			else
			{
				cosD1Lock.enabled = true;
			}
			
			if(DataManager.instance.DaraeCostume2)
			{
				cosD2Lock.enabled = false;
			}
			else
			{
				cosD2Lock.enabled = true;
			}
			
			if(DataManager.instance.DaraeCostume3)
			{
				cosD3Lock.enabled = false;
			}
			else
			{
				cosD3Lock.enabled = true;
			}
			
			if(DataManager.instance.DaraeCostume4)
			{
				cosD4Lock.enabled = false;
			}
			else
			{
				cosD4Lock.enabled = true;
			}
			break;
		case 1:
			if(DataManager.instance.SomiCostume1)
			{
				cosS1Lock.enabled = false;
			}
			else
			{
				cosS1Lock.enabled = true;
			}
			
			if(DataManager.instance.SomiCostume2)
			{
				cosS2Lock.enabled = false;
			}
			else
			{
				cosS2Lock.enabled = true;
			}
			
			if(DataManager.instance.SomiCostume3)
			{
				cosS3Lock.enabled = false;
			}
			else
			{
				cosS3Lock.enabled = true;
			}
			
			if(DataManager.instance.SomiCostume4)
			{
				cosS4Lock.enabled = false;
			}
			else
			{
				cosS4Lock.enabled = true;
			}
			break;
		case 2:
			if(DataManager.instance.KimCostume1)
			{
				cosK1Lock.enabled = false;
			}
			else
			{
				cosK1Lock.enabled = true;
			}
			
			if(DataManager.instance.KimCostume2)
			{
				cosK2Lock.enabled = false;
			}
			else
			{
				cosK2Lock.enabled = true;
			}
			
			if(DataManager.instance.KimCostume3)
			{
				cosK3Lock.enabled = false;
			}
			else
			{
				cosK3Lock.enabled = true;
			}
			
			if(DataManager.instance.KimCostume4)
			{
				cosK4Lock.enabled = false;
			}
			else
			{
				cosK4Lock.enabled = true;
			}
			break;
		case 3:
			if(DataManager.instance.SunCostume1)
			{
				cosY1Lock.enabled = false;
			}
			else
			{
				cosY1Lock.enabled = true;
			}
			
			if(DataManager.instance.SunCostume2)
			{
				cosY2Lock.enabled = false;
			}
			else
			{
				cosY2Lock.enabled = true;
			}
			
			if(DataManager.instance.SunCostume3)
			{
				cosY3Lock.enabled = false;
			}
			else
			{
				cosY3Lock.enabled = true;
			}
			
			if(DataManager.instance.SunCostume4)
			{
				cosY4Lock.enabled = false;
			}
			else
			{
				cosY4Lock.enabled = true;
			}
			break;
		}
	}

	/// <summary>
	/// Shows the purchase or owned state for the costume at selectedLockedCostume of the selected
	/// character. Costume 0 is always owned. Costumes 1 and 4 are priced in soul and costumes 2 and
	/// 3 in blood, with the amount taken from costumePrice[character, costume].
	/// </summary>
	public void SetCostumePurchaseButton()
	{
		switch(DataControl.i.selectedCharacter)
		{
		case 0:
			// An index outside 0 to 4 matches no branch and leaves the buttons as they were.
			if(DataControl.i.selectedLockedCostume[0] == 0)
			{
				cosPurchase.SetActive(false);
				cosPurchased.SetActive(true);
			}
			
			if(DataControl.i.selectedLockedCostume[0] == 1)
			{
				if(DataManager.instance.DaraeCostume1)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					// Soul icon for costumes 1 and 4.
					costumePriceSoul.enabled = true;
					costumePriceBlood.enabled = false;
					costumePrice.text = DataControl.i.costumePrice[0, 1].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[0] == 2)
			{
				if(DataManager.instance.DaraeCostume2)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					// Blood icon for costumes 2 and 3.
					costumePriceSoul.enabled = false;
					costumePriceBlood.enabled = true;
					costumePrice.text = DataControl.i.costumePrice[0, 2].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[0] == 3)
			{
				if(DataManager.instance.DaraeCostume3)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = false;
					costumePriceBlood.enabled = true;
					costumePrice.text = DataControl.i.costumePrice[0, 3].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[0] == 4)
			{
				if(DataManager.instance.DaraeCostume4)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = true;
					costumePriceBlood.enabled = false;
					costumePrice.text = DataControl.i.costumePrice[0, 4].ToString();
				}
			}
			break;
		case 1:
			if(DataControl.i.selectedLockedCostume[1] == 0)
			{
				cosPurchase.SetActive(false);
				cosPurchased.SetActive(true);
			}
			
			if(DataControl.i.selectedLockedCostume[1] == 1)
			{
				if(DataManager.instance.SomiCostume1)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = true;
					costumePriceBlood.enabled = false;
					costumePrice.text = DataControl.i.costumePrice[1, 1].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[1] == 2)
			{
				if(DataManager.instance.SomiCostume2)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = false;
					costumePriceBlood.enabled = true;
					costumePrice.text = DataControl.i.costumePrice[1, 2].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[1] == 3)
			{
				if(DataManager.instance.SomiCostume3)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = false;
					costumePriceBlood.enabled = true;
					costumePrice.text = DataControl.i.costumePrice[1, 3].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[1] == 4)
			{
				if(DataManager.instance.SomiCostume4)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = true;
					costumePriceBlood.enabled = false;
					costumePrice.text = DataControl.i.costumePrice[1, 4].ToString();
				}
			}
			break;
		case 2:
			if(DataControl.i.selectedLockedCostume[2] == 0)
			{
				cosPurchase.SetActive(false);
				cosPurchased.SetActive(true);
			}
			
			if(DataControl.i.selectedLockedCostume[2] == 1)
			{
				if(DataManager.instance.KimCostume1)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = true;
					costumePriceBlood.enabled = false;
					costumePrice.text = DataControl.i.costumePrice[2, 1].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[2] == 2)
			{
				if(DataManager.instance.KimCostume2)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = false;
					costumePriceBlood.enabled = true;
					costumePrice.text = DataControl.i.costumePrice[2, 2].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[2] == 3)
			{
				if(DataManager.instance.KimCostume3)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = false;
					costumePriceBlood.enabled = true;
					costumePrice.text = DataControl.i.costumePrice[2, 3].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[2] == 4)
			{
				if(DataManager.instance.KimCostume4)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = true;
					costumePriceBlood.enabled = false;
					costumePrice.text = DataControl.i.costumePrice[2, 4].ToString();
				}
			}
			break;
		case 3:
			if(DataControl.i.selectedLockedCostume[3] == 0)
			{
				cosPurchase.SetActive(false);
				cosPurchased.SetActive(true);
			}
			
			if(DataControl.i.selectedLockedCostume[3] == 1)
			{
				if(DataManager.instance.SunCostume1)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = true;
					costumePriceBlood.enabled = false;
					costumePrice.text = DataControl.i.costumePrice[3, 1].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[3] == 2)
			{
				if(DataManager.instance.SunCostume2)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = false;
					costumePriceBlood.enabled = true;
					costumePrice.text = DataControl.i.costumePrice[3, 2].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[3] == 3)
			{
				if(DataManager.instance.SunCostume3)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = false;
					costumePriceBlood.enabled = true;
					costumePrice.text = DataControl.i.costumePrice[3, 3].ToString();
				}
			}
			
			if(DataControl.i.selectedLockedCostume[3] == 4)
			{
				if(DataManager.instance.SunCostume4)
				{
					cosPurchase.SetActive(false);
					cosPurchased.SetActive(true);
				}
				else
				{
					cosPurchase.SetActive(true);
					cosPurchased.SetActive(false);
					costumePriceSoul.enabled = true;
					costumePriceBlood.enabled = false;
					costumePrice.text = DataControl.i.costumePrice[3, 4].ToString();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Shows only the costume list and detail group of the selected character, then, among its five
	/// detail entries, only the one at selectedCostume.
	/// </summary>
	public void CostumeList()
	{
		costumeDarae.SetActive(false);
		costumeSomi.SetActive(false);
		costumeKim.SetActive(false);
		costumeSun.SetActive(false);
		costumeDaraeDetail.SetActive(false);
		costumeSomiDetail.SetActive(false);
		costumeKimDetail.SetActive(false);
		costumeSunDetail.SetActive(false);
		
		switch(DataControl.i.selectedCharacter)
		{
		case 0:
			costumeDarae.SetActive(true);
			costumeDaraeDetail.SetActive(true);
			
			for(int i = 0; i < 5; i++)
			{
				costumeDaraeDetail2[i].SetActive(false);
			}
			
			// selectedCostume must be 0 to 4 to index the five entries.
			costumeDaraeDetail2[DataControl.i.selectedCostume[0]].SetActive(true);
			break;
		case 1:
			costumeSomi.SetActive(true);
			costumeSomiDetail.SetActive(true);
			
			for(int i = 0; i < 5; i++)
			{
				costumeSomiDetail2[i].SetActive(false);
			}
			
			costumeSomiDetail2[DataControl.i.selectedCostume[1]].SetActive(true);
			break;
		case 2:
			costumeKim.SetActive(true);
			costumeKimDetail.SetActive(true);
			
			for(int i = 0; i < 5; i++)
			{
				costumeKimDetail2[i].SetActive(false);
			}
			
			costumeKimDetail2[DataControl.i.selectedCostume[2]].SetActive(true);
			break;
		case 3:
			costumeSun.SetActive(true);
			costumeSunDetail.SetActive(true);
			
			for(int i = 0; i < 5; i++)
			{
				costumeSunDetail2[i].SetActive(false);
			}
			
			costumeSunDetail2[DataControl.i.selectedCostume[3]].SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Redraws the detail entries for the selected character. Both branches show the entry at
	/// selectedLockedCostume, since the first branch runs only when selectedCostume equals it.
	/// </summary>
	public void CostumeDetail()
	{
		switch(DataControl.i.selectedCharacter)
		{
		case 0:
			for(int i = 0; i < 5; i++)
			{
				costumeDaraeDetail2[i].SetActive(false);
			}
			
			if(DataControl.i.selectedCostume[0] == DataControl.i.selectedLockedCostume[0])
			{
				costumeDaraeDetail2[DataControl.i.selectedCostume[0]].SetActive(true);
			}
			else
			{
				costumeDaraeDetail2[DataControl.i.selectedLockedCostume[0]].SetActive(true);
			}
			break;
		case 1:
			for(int i = 0; i < 5; i++)
			{
				costumeSomiDetail2[i].SetActive(false);
			}
			
			if(DataControl.i.selectedCostume[1] == DataControl.i.selectedLockedCostume[1])
			{
				costumeSomiDetail2[DataControl.i.selectedCostume[1]].SetActive(true);
			}
			else
			{
				costumeSomiDetail2[DataControl.i.selectedLockedCostume[1]].SetActive(true);
			}
			break;
		case 2:
			for(int i = 0; i < 5; i++)
			{
				costumeKimDetail2[i].SetActive(false);
			}
			
			if(DataControl.i.selectedCostume[2] == DataControl.i.selectedLockedCostume[2])
			{
				costumeKimDetail2[DataControl.i.selectedCostume[2]].SetActive(true);
			}
			else
			{
				costumeKimDetail2[DataControl.i.selectedLockedCostume[2]].SetActive(true);
			}
			break;
		case 3:
			for(int i = 0; i < 5; i++)
			{
				costumeSunDetail2[i].SetActive(false);
			}
			
			if(DataControl.i.selectedCostume[3] == DataControl.i.selectedLockedCostume[3])
			{
				costumeSunDetail2[DataControl.i.selectedCostume[3]].SetActive(true);
			}
			else
			{
				costumeSunDetail2[DataControl.i.selectedLockedCostume[3]].SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// Button codes come in on/off pairs: 1/2 music, 3/4 sound effects, 5/6 vibration, 7/8 tutorial
	/// and 9/10 push. Music and sound are muted at once, while the others only change the setting.
	/// Any other code changes nothing, and the toggles are redrawn either way. Nothing is saved
	/// here, because ToTitlePanel saves when the option panel is left.
	/// </summary>
	public void SetOptions(int n)
	{
		switch(n)
		{
		case 1:
			DataControl.i.bgmOn = true;
			SoundControl.i.MuteBGM(false);
			break;
		case 2:
			DataControl.i.bgmOn = false;
			SoundControl.i.MuteBGM(true);
			break;
		case 3:
			DataControl.i.soundOn = true;
			SoundControl.i.MuteSound(false);
			break;
		case 4:
			DataControl.i.soundOn = false;
			SoundControl.i.MuteSound(true);
			break;
		case 5:
			DataControl.i.vibrationOn = true;
			break;
		case 6:
			DataControl.i.vibrationOn = false;
			break;
		case 7:
			DataControl.i.tutorialOn = true;
			break;
		case 8:
			DataControl.i.tutorialOn = false;
			break;
		case 9:
			DataControl.i.pushOn = true;
			break;
		case 10:
			DataControl.i.pushOn = false;
			break;
		}
		ApplyOptions();
	}

	public void ApplyOptions()
	{
		// The slider is set from the stored sensitivity first. Update then keeps writing the
		// slider back into the setting while the panel is open.
		sensitivitySlider.value = DataControl.i.tiltSensitivity;
		
		if(DataControl.i.bgmOn)
		{
			bgmOnSelected.SetActive(true);
			bgmOffSelected.SetActive(false);
		}
		else
		{
			bgmOnSelected.SetActive(false);
			bgmOffSelected.SetActive(true);
		}
		
		if(DataControl.i.soundOn)
		{
			soundOnSelected.SetActive(true);
			soundOffSelected.SetActive(false);
		}
		else
		{
			soundOnSelected.SetActive(false);
			soundOffSelected.SetActive(true);
		}
		
		if(DataControl.i.vibrationOn)
		{
			vibOnSelected.SetActive(true);
			vibOffSelected.SetActive(false);
		}
		else
		{
			vibOnSelected.SetActive(false);
			vibOffSelected.SetActive(true);
		}
		
		if(DataControl.i.tutorialOn)
		{
			tutOnSelected.SetActive(true);
			tutOffSelected.SetActive(false);
		}
		else
		{
			tutOnSelected.SetActive(false);
			tutOffSelected.SetActive(true);
		}
		
		if(DataControl.i.pushOn)
		{
			pushOnSelected.SetActive(true);
			pushOffSelected.SetActive(false);
		}
		else
		{
			pushOnSelected.SetActive(false);
			pushOffSelected.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the completed mission text for character c and mission slot m, using the slot layout
	/// of the story pages. It closes the popup after 3.5 seconds and saves mission data.
	/// </summary>
	public void PopUpMissionAchieved(int c, int m)
	{
		missionCompletePopup.SetActive(true);
		
		switch(c)
		{
		case 0:
			missionCompleteLabel.text = TextControl.i.daraeMission[m];
			break;
		case 1:
			missionCompleteLabel.text = TextControl.i.somiMission[m];
			break;
		case 2:
			missionCompleteLabel.text = TextControl.i.kimMission[m];
			break;
		case 3:
			missionCompleteLabel.text = TextControl.i.sunMission[m];
			break;
		}

		// Outside a run, the story completion check runs now. During a run it is left to
		// ToResultPanel or ToTitlePanel.
		if(!MainControl.i.playing)
		{
			CheckViewMission();
		}
		
		// Started by name, so the coroutine could also be stopped by that name.
		StartCoroutine("CloseMissionAchievedPopup");
		DataManager.instance.SaveMissionData();
	}
	
	/// <summary>
	/// Rewinds the slide tween before hiding, so it plays from the start the next time.
	/// </summary>
	IEnumerator CloseMissionAchievedPopup()
	{
		yield return new WaitForSeconds(3.5f);
		missionPopupTween.ResetToBeginning();
		missionCompletePopup.SetActive(false);
	}

	/// <summary>
	/// Only sets the label of the event reward popup, and qty is a table index, not an amount. Type
	/// 0 maps 0 to 5 to 500 to 1000 soul in steps of 100, type 1 maps 0 to 3 to 2 to 5 blood, and
	/// type 2 picks one of six items. For example, type 0 with qty 3 shows 800 soul. Out-of-range
	/// values leave the previous text.
	/// </summary>
	public void PopUpEventReward(int type, int qty)
	{
		eventRewardPopup.SetActive(true);

		if(Application.systemLanguage.ToString() == "Korean")
		{
			// Korean text for a Korean system language and English text for every other language.
			if(type == 0)
			{
				switch(qty)
				{
				case 0:
					eventRewardLabel.text = "소울 500개 획득하였습니다.";
					break;
				case 1:
					eventRewardLabel.text = "소울 600개 획득하였습니다.";
					break;
				case 2:
					eventRewardLabel.text = "소울 700개 획득하였습니다.";
					break;
				case 3:
					eventRewardLabel.text = "소울 800개 획득하였습니다.";
					break;
				case 4:
					eventRewardLabel.text = "소울 900개 획득하였습니다.";
					break;
				case 5:
					eventRewardLabel.text = "소울 1000개 획득하였습니다.";
					break;
				}
			}
			
			if(type == 1)
			{
				switch(qty)
				{
				case 0:
					eventRewardLabel.text = "블러드 2개 획득하였습니다.";
					break;
				case 1:
					eventRewardLabel.text = "블러드 3개 획득하였습니다.";
					break;
				case 2:
					eventRewardLabel.text = "블러드 4개 획득하였습니다.";
					break;
				case 3:
					eventRewardLabel.text = "블러드 5개 획득하였습니다.";
					break;
				}
			}
			
			if(type == 2)
			{
				switch(qty)
				{
				case 0:
					eventRewardLabel.text = "아이템 '보호막' 획득하였습니다.";
					break;
				case 1:
					eventRewardLabel.text = "아이템 '질주' 획득하였습니다.";
					break;
				case 2:
					eventRewardLabel.text = "아이템 '소울 자석' 획득하였습니다.";
					break;
				case 3:
					eventRewardLabel.text = "아이템 '감속' 획득하였습니다.";
					break;
				case 4:
					eventRewardLabel.text = "아이템 '최대 소울' 획득하였습니다.";
					break;
				case 5:
					eventRewardLabel.text = "아이템 '점수 추가' 획득하였습니다.";
					break;
				}
			}
		}
		else
		{
			if(type == 0)
			{
				switch(qty)
				{
				case 0:
					eventRewardLabel.text = "You received 500 Souls.";
					break;
				case 1:
					eventRewardLabel.text = "You received 600 Souls.";
					break;
				case 2:
					eventRewardLabel.text = "You received 700 Souls.";
					break;
				case 3:
					eventRewardLabel.text = "You received 800 Souls.";
					break;
				case 4:
					eventRewardLabel.text = "You received 900 Souls.";
					break;
				case 5:
					eventRewardLabel.text = "You received 1000 Souls.";
					break;
				}
			}
			
			if(type == 1)
			{
				switch(qty)
				{
				case 0:
					eventRewardLabel.text = "You received 2 Bloods";
					break;
				case 1:
					eventRewardLabel.text = "You received 3 Bloods";
					break;
				case 2:
					eventRewardLabel.text = "You received 4 Bloods";
					break;
				case 3:
					eventRewardLabel.text = "You received 5 Bloods";
					break;
				}
			}
			
			if(type == 2)
			{
				switch(qty)
				{
				case 0:
					eventRewardLabel.text = "You received a 'Shield' Item.";
					break;
				case 1:
					eventRewardLabel.text = "You received a 'Striding' Item.";
					break;
				case 2:
					eventRewardLabel.text = "You received a 'Soul Magnet' Item.";
					break;
				case 3:
					eventRewardLabel.text = "You received a 'Decelerate' Item.";
					break;
				case 4:
					eventRewardLabel.text = "You received a 'Maximize Soul' Item.";
					break;
				case 5:
					eventRewardLabel.text = "You received a 'Bonus Score' Item.";
					break;
				}
			}
		}

		StartCoroutine("CloseEventRewardPopup");
	}

	/// <summary>
	/// Same close timer and tween rewind as the mission popup.
	/// </summary>
	IEnumerator CloseEventRewardPopup()
	{
		yield return new WaitForSeconds(3.5f);
		eventRewardPopupTween.ResetToBeginning();
		eventRewardPopup.SetActive(false);
	}

	/// <summary>
	/// Unlike PopUpEventReward, qty here is the amount itself and goes into the text. Type 0 is
	/// soul and type 1 is blood, each choosing its icon. Any other type shows the popup with its
	/// previous text.
	/// </summary>
	public void PopUpPushReward(int type, int qty)
	{
		pushRewardPopup.SetActive(true);

		if(type == 0)
		{
			pushSoulIcon.enabled = true;
			pushBloodIcon.enabled = false;

			if(Application.systemLanguage.ToString() == "Korean")
			{
				pushRewardLabel.text = "소울 " + qty + "개 지급 되었습니다.";
			}
			else
			{
				pushRewardLabel.text = "You received " + qty + "Souls.";
			}
		}
		
		if(type == 1)
		{
			pushSoulIcon.enabled = false;
			pushBloodIcon.enabled = true;

			if(Application.systemLanguage.ToString() == "Korean")
			{
				pushRewardLabel.text = "블러드 " + qty + "개 지급 되었습니다.";
			}
			else
			{
				pushRewardLabel.text = "You received " + qty + "Bloods.";
			}
		}

		StartCoroutine("ClosePushRewardPopup");
	}

	/// <summary>
	/// Same close timer and tween rewind as the other reward popups.
	/// </summary>
	IEnumerator ClosePushRewardPopup()
	{
		yield return new WaitForSeconds(3.5f);
		pushRewardPopupTween.ResetToBeginning();
		pushRewardPopup.SetActive(false);
	}

	/// <summary>
	/// Detects stories finished since the last check for the played character. It records the
	/// highest completed story index, lets CheckStoryMission recompute the flags and records it
	/// again. If the index rose, it fills and opens the mission view and reward popups for the new
	/// story.
	/// </summary>
	public void CheckViewMission()
	{
		// -1 means no story is complete, so completing story 0 (present 0 > past -1) still counts.
		pastM12 = -1;
		presentM12 = -1;
		switch(DataControl.i.selectedCharacter)
		{
		case 0:
			// Keeps the highest completed index, not a count, so flags set for stories 0, 1 and 3
			// give 3.
			for(int i = 0; i < 12; i++)
			{
				if(DataControl.i.daraeM12[i])
				{
					pastM12 = i;
				}
			}
			break;
		case 1:
			for(int i = 0; i < 12; i++)
			{
				if(DataControl.i.somiM12[i])
				{
					pastM12 = i;
				}
			}
			break;
		case 2:
			for(int i = 0; i < 12; i++)
			{
				if(DataControl.i.kimM12[i])
				{
					pastM12 = i;
				}
			}
			break;
		case 3:
			for(int i = 0; i < 12; i++)
			{
				if(DataControl.i.sunM12[i])
				{
					pastM12 = i;
				}
			}
			break;
		}
		
		// Recomputes the completion flags between the two scans. The difference between the scans
		// is what this method detects.
		DataControl.i.CheckStoryMission();
		
		switch(DataControl.i.selectedCharacter)
		{
		case 0:
			for(int i = 0; i < 12; i++)
			{
				if(DataControl.i.daraeM12[i])
				{
					presentM12 = i;
				}
			}
			break;
		case 1:
			for(int i = 0; i < 12; i++)
			{
				if(DataControl.i.somiM12[i])
				{
					presentM12 = i;
				}
			}
			break;
		case 2:
			for(int i = 0; i < 12; i++)
			{
				if(DataControl.i.kimM12[i])
				{
					presentM12 = i;
				}
			}
			break;
		case 3:
			for(int i = 0; i < 12; i++)
			{
				if(DataControl.i.sunM12[i])
				{
					presentM12 = i;
				}
			}
			break;
		}
		
		// For example, past 2 and present 3 shows the missions of story 3.
		if(presentM12 > pastM12)
		{
			viewMissionPopup.SetActive(true);
			
			// The story pages switch to the played character, so a following detail view matches
			// the popup.
			menuCharacter = DataControl.i.selectedCharacter;
			
			// Rows 1 and 3 are shown again unless the popup is for the single-mission story 0 of
			// character 0.
			if(DataControl.i.selectedCharacter != 0 || presentM12 != 0)
			{
				if(!viewMission1Box.activeInHierarchy)
				{
					viewMission1Box.SetActive(true);
				}
				
				if(!viewMission3Box.activeInHierarchy)
				{
					viewMission3Box.SetActive(true);
				}
			}
			
			switch(DataControl.i.selectedCharacter)
			{
			case 0:
				// That single mission goes in the middle row.
				if(presentM12 == 0)
				{
					viewMission1Box.SetActive(false);
					viewMission3Box.SetActive(false);
					viewMission2.text = TextControl.i.daraeMission[0];
				}
				else
				{
					// Same slot layouts as the story pages: 3n-2 to 3n for character 0 and 3n to
					// 3n+2 for the others.
					viewMission1.text = TextControl.i.daraeMission[3*presentM12-2];
					viewMission2.text = TextControl.i.daraeMission[3*presentM12-1];
					viewMission3.text = TextControl.i.daraeMission[3*presentM12];
				}
				break;
			case 1:
				viewMission1.text = TextControl.i.somiMission[3*presentM12];
				viewMission2.text = TextControl.i.somiMission[3*presentM12+1];
				viewMission3.text = TextControl.i.somiMission[3*presentM12+2];
				break;
			case 2:
				viewMission1.text = TextControl.i.kimMission[3*presentM12];
				viewMission2.text = TextControl.i.kimMission[3*presentM12+1];
				viewMission3.text = TextControl.i.kimMission[3*presentM12+2];
				break;
			case 3:
				viewMission1.text = TextControl.i.sunMission[3*presentM12];
				viewMission2.text = TextControl.i.sunMission[3*presentM12+1];
				viewMission3.text = TextControl.i.sunMission[3*presentM12+2];
				break;
			}
			
			// Both popups are activated here. CloseViewMission(true) later hides the view and
			// keeps the reward popup.
			viewMissionRewardPopup.SetActive(true);
		}
		else
		{
			// No new story, so only the view popup is hidden.
			CloseViewMission(false);
		}
		
		// Mission data is saved whether or not a story was newly finished.
		DataManager.instance.SaveMissionData();
	}
	
	/// <summary>
	/// With reward true, the view closes and the reward popup opens, so Escape cannot skip the
	/// reward. With false, only the view closes.
	/// </summary>
	public void CloseViewMission(bool reward)
	{
		if(reward)
		{
			viewMissionPopup.SetActive(false);
			viewMissionRewardPopup.SetActive(true);
		}
		else
		{
			viewMissionPopup.SetActive(false);
		}
	}
	
	/// <summary>
	/// Grants 1 blood for a finished story and saves. The coin bar is redrawn only when the title
	/// is showing.
	/// </summary>
	public void CloseViewMissionReward()
	{
		DataManager.instance.TotalBlood += 1;
		DataManager.instance.SaveSoulData();
		if(titlePanel.activeInHierarchy) {
			ApplySoulData();
		}
		viewMissionRewardPopup.SetActive(false);
	}
	
	//UI_popup_Notice
	public void ShowNotice()
	{
		// Shows the notice panel with the event content for the current event, or the empty notice
		// otherwise. Outside Korean, the event texture is swapped for the English image from
		// Resources/Notice.
		noticePanel.SetActive(true);
		
		// CheckEvent returns "Nothing" or "Seol" here. Any other string leaves both children as
		// they were.
		switch(DataControl.i.CheckEvent())
		{
		case "Nothing":
			eventNotice.SetActive(false);
			noNotice.SetActive(true);
			break;
		case "Seol":
			eventNotice.SetActive(true);
			noNotice.SetActive(false);
			if(Application.systemLanguage.ToString() != "Korean")
			{
				// The first UITexture under the notice panel is taken to be the event image.
				seolTex = noticePanel.GetComponentInChildren<UITexture>();
				seolTex.mainTexture = Resources.Load("Notice/seolpop_e") as Texture2D;
			}
			break;
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	public void CloseNotice()
	{
		noticePanel.SetActive(false);
		
		// Marks the event notice as seen so ToTitlePanel does not reopen it, then saves the notice
		// data.
		if(DataControl.i.CheckEvent() == "Seol") 
		{
			noticeSeolShowed = true;
		}
		
		DataControl.i.SaveNoticeData();
	}
	
	/// <summary>
	/// Opens a fixed event page in the device browser.
	/// </summary>
	public void OpenEventURL()
	{
		Application.OpenURL("https://fanpage.example/");
	}
	
	//Label input
	private void IdsAvailable(string playerID, string pushToken)
	{
		// Callback passed to the push service by ToOptionPanel. The ID is kept for SendEmail and
		// also sent as a tag for this player.
		userIDS = playerID;
		GameThrive.SendTag("DCUser",playerID);
	}
	
	/// <summary>
	/// Opens a mail draft through a mailto link. The Korean version prefills a body that contains
	/// userIDS, which stays empty until the option panel has received it.
	/// </summary>
	public void SendEmail()
	{
		string mailto;
		
		if (Localization.language == "Korean") 
		{
			mailto = string.Format("mailto:support@studio.example?subject=검은 복도 2 유저입니다.&body=유저 ID : "+ userIDS +"(유저 ID는 지우지 마세요.)\n\n문의 내용 : ");
		}
		else
		{
			mailto = string.Format("mailto:support@studio.example?subject=User report");
		}
		
		Application.OpenURL(mailto);
	}
	
	/// <summary>
	/// Set only by QuitYes, so an upload that finishes for another reason does not quit the app.
	/// </summary>
	private bool requestQuit;
	/// <summary>
	/// Shows the quit confirmation, hides the start and story buttons so touches behind it do
	/// nothing, and freezes time.
	/// </summary>
	public void ShowQuitPopup() {
		quitPopup.SetActive(true);
		
		//while quit paused, avoid touch input
		startButton.SetActive(false);
		storyButton.SetActive(false);
		
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Shows a saving indicator, registers this object for the upload callback and starts the
	/// upload. ggcDataUploadedAll quits the app when the callback arrives.
	/// </summary>
	public void QuitYes() {
		requestQuit = true;

		if(Localization.language == "Korean") {
			AndroidNative.ShowPreloader("데이터 저장 중", "잠시만 기다려 주십시오");
		} 
		else {
			AndroidNative.ShowPreloader("Saving Data", "Wait a Moment");
		}
		
		// The receiver is set before the upload starts, so the completion is sent to this object.
		DataManager.instance.GGcEventReceiver = gameObject;
		DataManager.instance.uploadAllGGCData ();
	}
	
	/// <summary>
	/// Closes the quit popup, restores the two buttons and resumes time.
	/// </summary>
	public void QuitNo() {
		quitPopup.SetActive(false);
		
		startButton.SetActive(true);
		storyButton.SetActive(true);
		
		Time.timeScale = 1.0f;
	}
	
	//Popup
	public void showRewardPopup(GameObject receiver, PopupReward.RewardType type, int rewardValue, string title, string iconName, string desc, string btnBackName, string btnName) {
		// Creates a PopupReward instance under popupPanel and configures it through messages:
		// receiver (this object when none is given), texts, icon, button art, reward type and
		// value. The popup reports back to a received method, which destroys it.
		popupPanel.SetActive(true);
		
		GameObject prefab = Resources.Load("PopupReward",typeof(GameObject)) as GameObject;
		rewardPopup = Instantiate(prefab) as GameObject;
		rewardPopup.transform.parent = popupPanel.transform;
		rewardPopup.transform.localPosition = new Vector3(0f, 0f, 0f);
		rewardPopup.transform.localScale = new Vector3(1f, 1f, 1f);
		
		// A null receiver means this object handles the reward callbacks.
		if (receiver == null) {
			rewardPopup.SendMessage("setReceiver", gameObject);
		} else {
			rewardPopup.SendMessage("setReceiver", receiver);
		}
		rewardPopup.SendMessage("setTitleLabel", title);
		rewardPopup.SendMessage("setRewardLabel", desc);
		rewardPopup.SendMessage("setBtnLabel", btnName);
		
		rewardPopup.SendMessage("setIcon", iconName);
		rewardPopup.SendMessage("setBtnBack", btnBackName);
		rewardPopup.SendMessage("setRewardType", type);
		rewardPopup.SendMessage("setRewardValue", rewardValue);
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Adds the reward soul, updates the label, destroys the current reward popup, hides the popup
	/// layer and saves.
	/// </summary>
	public void receivedSoul(int value) {
		DataManager.instance.TotalSoul += value;
		soulQty.text = DataManager.instance.TotalSoul.ToString();
		
		Destroy(rewardPopup);
		popupPanel.SetActive(false);
		DataManager.instance.SaveSoulData();
	}
	
	/// <summary>
	/// Marks the Facebook login reward claimed and clears the pending flag, which stops Start,
	/// closeDailyPopup and OnAuth from offering it again.
	/// </summary>
	public void receivedRewardFBLogin() {
		DataManager.instance.RcvFBLoginCps = true;
		DataManager.instance.RcvFBLoginPresent = false;
		DataManager.instance.SaveFBLoginCps();
	}
	
	/// <summary>
	/// Blood counterpart of receivedSoul: it adds, updates the label, destroys the popup, hides the
	/// layer and saves.
	/// </summary>
	public void receivedBlood(int value) {
		DataManager.instance.TotalBlood += value;
		bloodQty.text = DataManager.instance.TotalBlood.ToString();
		
		Destroy(rewardPopup);
		popupPanel.SetActive(false);
		DataManager.instance.SaveSoulData();
	}
	
	/// <summary>
	/// Marks the video reward claimed, so openedVodURL no longer offers it.
	/// </summary>
	public void receivedRewardVOD() {
		DataManager.instance.RcvVodCps = true;
		DataManager.instance.SaveVodCps();
	}
	
	/// <summary>
	/// Creates the video popup under popupPanel with this object as receiver. Outside Korean, its
	/// image is replaced with the English one.
	/// </summary>
	public void showVodPopup() {
		popupPanel.SetActive(true);
		
		GameObject prefab = Resources.Load("PopupVod",typeof(GameObject)) as GameObject;
		vodPopup = Instantiate(prefab) as GameObject;
		vodPopup.transform.parent = popupPanel.transform;
		vodPopup.transform.localPosition = new Vector3(0f, 0f, 0f);
		vodPopup.transform.localScale = new Vector3(1f, 1f, 1f);
		
		vodPopup.SendMessage("setReceiver", gameObject);
		
		//Set English Image
		if(Application.systemLanguage.ToString() != "Korean")
		{
			vodTex = vodPopup.GetComponentInChildren<UITexture>();
			vodTex.mainTexture = Resources.Load("Notice/vodimgE") as Texture2D;
		}
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Destroys the video popup and hides the popup layer.
	/// </summary>
	public void closeVodPopup() {
		Destroy(vodPopup);
		popupPanel.SetActive(false);
	}
	
	/// <summary>
	/// Removes the video popup once its link is opened and offers the blood reward if it has not
	/// been claimed. popupPanel stays active for the reward popup.
	/// </summary>
	public void openedVodURL() {
		Destroy(vodPopup);
		
		if(!DataManager.instance.RcvVodCps)
			showRewardPopup(null, PopupReward.RewardType.Reward_VOD_Blood, DataManager.instance.VodRwValue, "블러드 보상", "blood_6",DataManager.instance.VodRwValue+" 블러드","button",  "보상받기");
	}
	
	
	/// <summary>
	/// Creates the review popup under popupPanel with this object as receiver. ToResultPanel shows
	/// it after a run flagged facedGhost.
	/// </summary>
	public void showGReviewPopup() {
		popupPanel.SetActive(true);
		
		GameObject prefab = Resources.Load("PopupGReview",typeof(GameObject)) as GameObject;
		gReviewPopup = Instantiate(prefab) as GameObject;
		gReviewPopup.transform.parent = popupPanel.transform;
		gReviewPopup.transform.localPosition = new Vector3(0f, 0f, 0f);
		gReviewPopup.transform.localScale = new Vector3(1f, 1f, 1f);
		
		gReviewPopup.SendMessage("setReceiver", gameObject);
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Closed by Escape on the result screen, or by the popup itself.
	/// </summary>
	public void closePopupGReview() {
		Destroy(gReviewPopup);
		popupPanel.SetActive(false);
	}
	
	/// <summary>
	/// Offers the review reward, whose amount reuses VodRwValue.
	/// </summary>
	public void openedReviewURL() {
		Destroy(gReviewPopup);
		showRewardPopup(null, PopupReward.RewardType.Reward_GReview_Blood, DataManager.instance.VodRwValue, "블러드 보상", "blood_6",DataManager.instance.VodRwValue+" 블러드","button",  "보상받기");
	}
	
	/// <summary>
	/// Marks the review reward claimed and saves, so ToResultPanel moves on to the like popup.
	/// </summary>
	public void receivedRewardGReview() {
		DataManager.instance.RcvReviewCps = true;
		DataManager.instance.SaveReviewCps();
	}
	
	/// <summary>
	/// Same flow as the review popup, for the like request.
	/// </summary>
	public void showFBLikePopup() {
		popupPanel.SetActive(true);
		
		GameObject prefab = Resources.Load("PopupFBLike",typeof(GameObject)) as GameObject;
		fBLikePopup = Instantiate(prefab) as GameObject;
		fBLikePopup.transform.parent = popupPanel.transform;
		fBLikePopup.transform.localPosition = new Vector3(0f, 0f, 0f);
		fBLikePopup.transform.localScale = new Vector3(1f, 1f, 1f);
		
		fBLikePopup.SendMessage("setReceiver", gameObject);
		
		Resources.UnloadUnusedAssets();
	}
	
	public void closePopupFBLike() {
		Destroy(fBLikePopup);
		popupPanel.SetActive(false);
	}
	
	/// <summary>
	/// Offers the like reward, whose amount also reuses VodRwValue.
	/// </summary>
	public void openedFBLikeURL() {
		Destroy(fBLikePopup);
		showRewardPopup(null, PopupReward.RewardType.Reward_FBLike_Blood, DataManager.instance.VodRwValue, "블러드 보상", "blood_6",DataManager.instance.VodRwValue+" 블러드","button",  "보상받기");
	}
	
	/// <summary>
	/// Marks the like reward claimed and saves. With both rewards claimed, ToResultPanel shows
	/// neither popup.
	/// </summary>
	public void receivedRewardFBLike() {
		DataManager.instance.RcvFBLikeCps = true;
		DataManager.instance.SaveFBLikeCps();
	}
	
	//메일박스
	public void openMailBox() {
		// Creates the mailbox contents under mailBoxPanel with this object as receiver.
		// closeMailBox destroys them.
		mailBoxPanel.SetActive(true);
		
		GameObject prefab = Resources.Load("MailBoxContents",typeof(GameObject)) as GameObject;
		mailBoxContents = Instantiate(prefab) as GameObject;
		mailBoxContents.transform.parent = mailBoxPanel.transform;
		mailBoxContents.transform.localPosition = new Vector3(0f, 0f, 0f);
		mailBoxContents.transform.localScale = new Vector3(1f, 1f, 1f);
		
		mailBoxContents.SendMessage("setReceiver", gameObject);
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Destroys the mailbox instance and refreshes the mailbox counter.
	/// </summary>
	public void closeMailBox() {
		Destroy(mailBoxContents);
		mailBoxPanel.SetActive(false);
		
		mailBox.SendMessage("setCount");
	}
	
	/// <summary>
	/// Refreshes the mailbox counter only while this object and the coin bar are active.
	/// </summary>
	public void setCountMailBox() {
		// 활성화 체크
		if (gameObject.activeSelf == true && coinsPanel.activeSelf == true ) {
			mailBox.SendMessage("setCount");
		}
	}
	//출석 리워드
	public void showDailyPopup() {
		// Adds the attendance popup under popupPanel with this object as receiver. receiveDailyRw
		// and closeDailyPopup are its callbacks.
		popupPanel.SetActive(true);
		
		GameObject prefab = Resources.Load("PopupDailyRw",typeof(GameObject)) as GameObject;
		dailyRwPopup = NGUITools.AddChild(popupPanel, prefab);
		dailyRwPopup.SendMessage("setReceiver", gameObject);
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Detaches and destroys the attendance popup, then offers the pending Facebook login reward
	/// that Start held back.
	/// </summary>
	public void closeDailyPopup() {
		
		dailyRwPopup.transform.parent = null;
		Destroy(dailyRwPopup);
		popupPanel.SetActive(false);
		
		if(!DataManager.instance.RcvFBLoginCps && DataManager.instance.RcvFBLoginPresent) {
			showRewardPopup(null, PopupReward.RewardType.Reward_FBLogin_Soul, DataManager.instance.FbLoginRwVale, "페이스북 로그인 보상", "bonussoul", DataManager.instance.FbLoginRwVale +" 소울", "soulbuttin", "보상받기");
		}
	}
	
	public void receiveDailyRw() {
		// The reward depends on LoginDayCnt: 0 gives 200 soul, 1 gives 500, 2 gives 1000, 3 gives
		// 3000 and 4 gives 5 blood. Any other value gives nothing.
		switch(DataManager.instance.LoginDayCnt) {
			
		case 0:
			DataManager.instance.TotalSoul += 200;
			soulQty.text = DataManager.instance.TotalSoul.ToString();
			break;
		case 1:
			DataManager.instance.TotalSoul += 500;
			soulQty.text = DataManager.instance.TotalSoul.ToString();
			break;
		case 2:
			DataManager.instance.TotalSoul += 1000;
			soulQty.text = DataManager.instance.TotalSoul.ToString();
			break;
		case 3:
			DataManager.instance.TotalSoul += 3000;
			soulQty.text = DataManager.instance.TotalSoul.ToString();
			break;
		case 4:
			DataManager.instance.TotalBlood += 5;
			bloodQty.text = DataManager.instance.TotalBlood.ToString();
			break;
		}
		
		// The day is recorded and the popup closed even when no reward matched.
		DataManager.instance.SendMessage ("setLoginToDay");
		
		closeDailyPopup();
	}
	
	/// <summary>
	/// Starts a code search unless a code reward has already been claimed. A loading indicator
	/// stays up until endSearchRsvCode.
	/// </summary>
	public void checkReserveCode(string strInput) {
		if (DataManager.instance.RcvReservedPresent)
			return;
		
		AndroidNative.ShowPreloader("코드 확인 중", "잠시만 기다려 주십시오");
		
		// Reset before the search, because each step below reads it.
		searchedCode = false;
		
		StartCoroutine(searchRsvCode(strInput));
	}
	
	/// <summary>
	/// Searches the eight tables in order, one per frame with a garbage collection after each, and
	/// skips the rest once searchedCode is set. endSearchRsvCode then hides the indicator and
	/// reports failure if no table matched.
	/// </summary>
	private IEnumerator searchRsvCode(string strInput) {
		searchRsvCode1(strInput);
		// Yielding a value just waits one frame. The value itself is not used.
		yield return true;
		System.GC.Collect();
		
		if (searchedCode == false)
			searchRsvCode2(strInput);
		yield return true;
		System.GC.Collect();
		
		if (searchedCode == false)
			searchRsvCode3(strInput);
		yield return true;
		System.GC.Collect();
		
		if (searchedCode == false)
			searchRsvCode4(strInput);
		yield return true;
		System.GC.Collect();
		
		if (searchedCode == false)
			searchRsvCode5(strInput);
		yield return true;
		System.GC.Collect();
		
		if (searchedCode == false)
			searchRsvCode6(strInput);
		yield return true;
		System.GC.Collect();
		
		if (searchedCode == false)
			searchRsvCode7(strInput);
		yield return true;
		System.GC.Collect();
		
		if (searchedCode == false)
			searchRsvCode8(strInput);
		yield return true;
		System.GC.Collect();
		
		endSearchRsvCode();
	}
	
	private void endSearchRsvCode() {
		// The indicator is hidden whatever the result. A match has already opened the reward
		// popup.
		AndroidNative.HidePreloader ();
		if (searchedCode == false) {
			AndroidNative.showMessage("코드 인증 실패", "입력하신 코드를 확인해 주십시오.");
		}
	}
	
	/// <summary>
	/// Linear scan of the first table that compares each entry's CODE with the input through
	/// CompareTo and treats 0 as a match. A match sets searchedCode, opens the blood reward popup
	/// and ends the loop.
	/// </summary>
	private void searchRsvCode1(string strInput) {
		foreach(adreserve1Data a in _adreserve1.dataArray) {
			if (a.CODE.CompareTo(strInput) == 0)
			{
					searchedCode = true;
					showRewardPopup(null, PopupReward.RewardType.Reward_ReservedCode, DataManager.instance.ReservedRwValue, "블러드 보상", "blood_6", DataManager.instance.ReservedRwValue+" 블러드", "button",  "보상받기");
					break;
			}
		}
	}

	/// <summary>
	/// Same scan over the second table.
	/// </summary>
	private void searchRsvCode2(string strInput) {
		foreach(adreserve2Data a in _adreserve2.dataArray) {
			if (a.CODE.CompareTo(strInput) == 0)
			{
					searchedCode = true;
					showRewardPopup(null, PopupReward.RewardType.Reward_ReservedCode, DataManager.instance.ReservedRwValue, "블러드 보상", "blood_6", DataManager.instance.ReservedRwValue+" 블러드", "button",  "보상받기");
					break;
			}
		}
	}
	
	
	/// <summary>
	/// Same scan over the third table.
	/// </summary>
	private void searchRsvCode3(string strInput) {
		foreach(adreserve3Data a in _adreserve3.dataArray) {
			if (a.CODE.CompareTo(strInput) == 0)
			{
					searchedCode = true;
					showRewardPopup(null, PopupReward.RewardType.Reward_ReservedCode, DataManager.instance.ReservedRwValue, "블러드 보상", "blood_6", DataManager.instance.ReservedRwValue+" 블러드", "button",  "보상받기");
					break;
			}
		}
	}
	
	
	/// <summary>
	/// Same scan over the fourth table.
	/// </summary>
	private void searchRsvCode4(string strInput) {
		foreach(adreserve4Data a in _adreserve4.dataArray) {
			if (a.CODE.CompareTo(strInput) == 0)
			{
					searchedCode = true;
					showRewardPopup(null, PopupReward.RewardType.Reward_ReservedCode, DataManager.instance.ReservedRwValue, "블러드 보상", "blood_6", DataManager.instance.ReservedRwValue+" 블러드", "button",  "보상받기");
					break;
			}
		}
	}
	
	/// <summary>
	/// Same scan over the fifth table.
	/// </summary>
	private void searchRsvCode5(string strInput) {
		foreach(adreserve5Data a in _adreserve5.dataArray) {
			if (a.CODE.CompareTo(strInput) == 0)
			{
					searchedCode = true;
					showRewardPopup(null, PopupReward.RewardType.Reward_ReservedCode, DataManager.instance.ReservedRwValue, "블러드 보상", "blood_6", DataManager.instance.ReservedRwValue+" 블러드", "button",  "보상받기");
					break;
			}
		}
	}
	
	
	/// <summary>
	/// Same scan over the sixth table.
	/// </summary>
	private void searchRsvCode6(string strInput) {
		foreach(adreserve6Data a in _adreserve6.dataArray) {
			if (a.CODE.CompareTo(strInput) == 0)
			{
					searchedCode = true;
					showRewardPopup(null, PopupReward.RewardType.Reward_ReservedCode, DataManager.instance.ReservedRwValue, "블러드 보상", "blood_6", DataManager.instance.ReservedRwValue+" 블러드", "button",  "보상받기");
					break;
			}
		}
	}
	
	/// <summary>
	/// Same scan over the seventh table.
	/// </summary>
	private void searchRsvCode7(string strInput) {
		foreach(adreserve7Data a in _adreserve7.dataArray) {
			if (a.CODE.CompareTo(strInput) == 0)
			{
					searchedCode = true;
					showRewardPopup(null, PopupReward.RewardType.Reward_ReservedCode, DataManager.instance.ReservedRwValue, "블러드 보상", "blood_6", DataManager.instance.ReservedRwValue+" 블러드", "button",  "보상받기");
					break;
			}
		}
	}
	
	/// <summary>
	/// Same scan over the eighth table.
	/// </summary>
	private void searchRsvCode8(string strInput) {
		foreach(adreserve8Data a in _adreserve8.dataArray) {
			if (a.CODE.CompareTo(strInput) == 0)
			{
					searchedCode = true;
					showRewardPopup(null, PopupReward.RewardType.Reward_ReservedCode, DataManager.instance.ReservedRwValue, "블러드 보상", "blood_6", DataManager.instance.ReservedRwValue+" 블러드", "button",  "보상받기");
					break;
			}
		}
	}
	
	/// <summary>
	/// Called when the code reward is taken. It records the claim, greys out and disables the code
	/// button, relabels it, saves, and drops all eight code tables.
	/// </summary>
	public void receivedRewardReserve() {
		DataManager.instance.RcvReservedPresent = true;

		btnInputCode.GetComponent<BoxCollider>().enabled = false;
		btnInputCode.GetComponent<UISprite>().color = new Color(0.59f, 0.59f, 0.59f);
		lbInputCode.text = "보상완료";

		DataManager.instance.SaveReserveCps();
		
		_adreserve1 = null;
		_adreserve2 = null;
		_adreserve3 = null;
		_adreserve4 = null;
		_adreserve5 = null;
		_adreserve6 = null;
		_adreserve7 = null;
		_adreserve8 = null;
	}
	
	/// <summary>
	/// Toggles the session: logs out when logged in and logs in otherwise.
	/// </summary>
	public void requestLoginOut() {
		if (Singleton<SPFacebook>.instance.IsLoggedIn) {
			fbLogout();
		} else {
			fbLogin();
		}
	}
	
	private void fbLogin() {
		DataManager.instance.FBEventReceiver = gameObject;
		// The permission list requested at login. This object is registered with DataManager as
		// the Facebook event receiver before the call.
		Singleton<SPFacebook>.instance.Login("email,publish_actions,user_friends");
	}
	
	/// <summary>
	/// The button label switches back to login at once, without waiting for a callback.
	/// </summary>
	private void fbLogout() {
		DataManager.instance.FBEventReceiver = gameObject;
		Singleton<SPFacebook>.instance.Logout();
		fbLoginLabel.text = "facebook\nLogin";
	}
	
	// login CallBack
	public void OnInit() {
		// If the session is already logged in when Facebook initialises, it is handled like a
		// fresh login.
		if (Singleton<SPFacebook>.instance.IsLoggedIn) {
			OnAuth();
		}
	}
	
	/// <summary>
	/// After login, offers the login reward if it has not been claimed, then loads the user's
	/// profile.
	/// </summary>
	public void OnAuth() {
		if(!DataManager.instance.RcvFBLoginCps) {
			showRewardPopup(null, PopupReward.RewardType.Reward_FBLogin_Soul, DataManager.instance.FbLoginRwVale, "소울 보상", "bonussoul", DataManager.instance.FbLoginRwVale +" 소울", "soulbuttin", "보상받기");
		}
		
		Singleton<SPFacebook>.instance.LoadUserData();
	}
	
	/// <summary>
	/// Registers this object for Facebook events, then loads the user's score. OnUserScoreLoaded
	/// receives the result.
	/// </summary>
	private void OnUserDataLoaded () {
		Singleton<SPFacebook>.instance.setEventReceiver(gameObject);
		Singleton<SPFacebook>.instance.LoadUserScore();
	}
	
	// Score CallBack.
	public void OnUserScoreLoaded( bool isSuccess ) {
		// A failed score load triggers a new login attempt.
		if (isSuccess == false)
			fbLogin();
	}
	
	// GgcEventReceiver
	public void ggcDataUploadedAll() {
		// Quits only when QuitYes asked for it, hiding the saving indicator first.
		if (requestQuit) {
			AndroidNative.HidePreloader ();
			Application.Quit ();
		}
	}
}
