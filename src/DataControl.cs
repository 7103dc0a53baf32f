/*
 * Holds the run's score counters, the shop prices, and the mission and achievement state for four
 * characters. It turns purchases, runs and push rewards into changes on DataManager.instance
 * balances and flags. At Start it parses the map and obstacle balance tables into spawn lists and
 * probability arrays on Corridors.i, Obstacles.i and Obstacle.i, then loads saved options and
 * counters through ES2 and refreshes the menu. During a run, Update calls AchievePlayMission and
 * CheckPlayGoogleMission every frame, while menu purchases call AchieveMenuMission. Chapter flags
 * from CheckStoryMission gate both mission methods, and ResetPlayData zeroes per-run values, so
 * CheckData must bank the run's souls before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class DataControl : MonoBehaviour
{
	/// <summary>
	/// Souls collected in the current run. Score weights each one by 10, CheckData adds the total
	/// to DataManager.instance.TotalSoul, and ResetPlayData sets it back to 0.
	/// </summary>
	public ObscuredInt gainedSoul;
	public ObscuredInt tempSoul;
	/// <summary>
	/// Run distance. It contributes 100 points per unit to Score and is compared against thresholds
	/// from 500 up to 12000 in the mission and achievement checks.
	/// </summary>
	public ObscuredInt distance;
	/// <summary>
	/// Bonus points added straight into Score. Update raises it by 10 on each unpaused frame while
	/// Player.i.usingScorePlus is set, so at 60 frames per second the bonus grows by 600 per
	/// second.
	/// </summary>
	public ObscuredInt scorePlus = 0;
	/// <summary>
	/// Cached result of the last Score() call. AchievePlayMission reads this cache rather than
	/// recomputing, so its value holds whatever Score() last produced.
	/// </summary>
	public ObscuredInt playScore;
	/// <summary>
	/// ResetPlayData sets this back to 1, so each run starts without a multiplier.
	/// </summary>
	public ObscuredInt soulMultiply = 1;
	
	/// <summary>
	/// Imported balance tables whose dataArray rows Start parses. Row fields are strings passed to
	/// int.Parse, so a non-numeric cell throws and stops Start before LoadData and the menu refresh
	/// run.
	/// </summary>
	public MapBalanceData mapBalaceData;
	public ObstacleBalanceData obsBalaceData;
	/// <summary>
	/// Three-level nested ArrayList built in Start. There are 12 outer lists addressed as level*4
	/// plus a concept index (new_building1 0, outdoor_bridge1 1, old_building 2, outdoor_bridge2
	/// 3). Each outer list holds three inner lists for column types s1, s2 and s3 at indices 0, 1
	/// and 2, which collect SpawnBlockData entries.
	/// </summary>
	private ArrayList spBlockDatas;
	/// <summary>
	/// Returns the same ArrayList reference rather than a copy, so readers see and can change the
	/// lists Start filled. It is null until Start has run.
	/// </summary>
	public ArrayList SpBlockDatas{get{return spBlockDatas;}}
	
	/// <summary>
	/// Set to this component in Awake, so other scripts and the static HandleNotification can reach
	/// the instance. A second DataControl would replace the reference when its own Awake runs.
	/// </summary>
	public static DataControl i;
	
	/// <summary>
	/// Rows are characters 0 to 3 and columns are costume slots 0 to 4. PurchaseCostume charges
	/// columns 1 and 4 in TotalSoul and columns 2 and 3 in TotalBlood. For example, character 2's
	/// slot 1 costs 135000 souls while its slot 2 costs 300 blood.
	/// </summary>
	public int[,] costumePrice = {{0, 75000, 200, 200, 300000}, {0, 120000, 250, 200, 300000}, {0, 135000, 300, 200, 300000}, {0, 150000, 350, 200, 300000}};
	/// <summary>
	/// Indexed by character number. PurchaseCharacter reads entries 1 to 3, so entry 0 is never
	/// charged here.
	/// </summary>
	public int[] characterPrice = {0, 75000, 100000, 150000};
	/// <summary>
	/// Per character, the costume slot PurchaseCostume tries to buy, read as
	/// selectedLockedCostume[selectedCharacter]. A value of 0, or anything outside 1 to 4, buys
	/// nothing.
	/// </summary>
	public int[] selectedLockedCostume;
	/// <summary>
	/// Per-character equipped costume, saved and loaded as a whole array through ES2.
	/// AchievePlayMission checks selectedCostume[3]==1 for SunM[35].
	/// </summary>
	public int[] selectedCostume;
	/// <summary>
	/// Current character, 0 to 3. It indexes the per-character upgrade arrays, costume arrays and
	/// counters, and it picks the switch case in both mission methods.
	/// </summary>
	public int selectedCharacter;
	/// <summary>
	/// Which locked character PurchaseCharacter tries to unlock: 1, 2 or 3. Any other value makes
	/// that method do nothing.
	/// </summary>
	public int selectedLockedCharacter;
	
	public int selectedUpgrade = 1;
	/// <summary>
	/// Each upgradeNPrice array is indexed by the current level of that upgrade (0 to 4), so the
	/// next level costs the entry at the present level. Level 5 is the cap, and PurchaseUpgrade
	/// stops before reading the array at that level.
	/// </summary>
	public int[] upgrade1Price = {500, 1000, 2500, 5000, 10000};
	public int[] upgrade2Price = {500, 1000, 2500, 5000, 10000};
	public int[] upgrade3Price = {500, 1000, 2500, 5000, 10000};
	public int[] upgrade4Price = {500, 1000, 2500, 5000, 10000};
	public int[] upgrade5Price = {500, 1000, 2500, 5000, 10000};
	public int[] upgrade6Price = {500, 1000, 2500, 5000, 10000};
	public int[] upgrade7Price = {500, 1000, 2500, 5000, 10000};
	
	public bool slot1Item;
	public bool slot2Item;
	public bool slot3Item;
	/// <summary>
	/// Indexed by item type minus one in PurchaseItem, so type 1 costs 2000 souls and type 6 costs
	/// 5000.
	/// </summary>
	public int[] itemPrice = {2000, 4000, 3000, 3000, 4000, 5000};
	
	/// <summary>
	/// Label arrays sized to what ApplyMissionTexts copies: 12 chapter titles per character, and 34
	/// missions for Darae against 36 for each of the others.
	/// </summary>
	public UILabel[] daraeTitle = new UILabel[12];
	public UILabel[] daraeMission = new UILabel[34];
	public UILabel[] somiTitle = new UILabel[12];
	public UILabel[] somiMission = new UILabel[36];
	public UILabel[] kimTitle = new UILabel[12];
	public UILabel[] kimMission = new UILabel[36];
	public UILabel[] sunTitle = new UILabel[12];
	public UILabel[] sunMission = new UILabel[36];
	
	public int[] missionPrice = {10000, 10000, 10000};
	/// <summary>
	/// Chapter flags derived by CheckStoryMission from the saved mission flags. Entry k opens
	/// chapter k's missions in AchieveMenuMission and AchievePlayMission. They start false each
	/// session and are only ever set to true.
	/// </summary>
	public bool[] daraeM12 = new bool[12];
	public bool[] somiM12 = new bool[12];
	public bool[] kimM12 = new bool[12];
	public bool[] sunM12 = new bool[12];
	/// <summary>
	/// Tick sprites, one per mission, whose enabled state CheckStoryMission copies from the saved
	/// mission flags. Every slot has to be assigned, or that loop throws on the first empty one.
	/// </summary>
	public UISprite[] daraeMCheck = new UISprite[34];
	public UISprite[] somiMCheck = new UISprite[36];
	public UISprite[] kimMCheck = new UISprite[36];
	public UISprite[] sunMCheck = new UISprite[36];
	
	/// <summary>
	/// itemsEquipped is raised by CheckPlayItems, and itemsUsed is compared with 2 for DaraeM[25].
	/// Both are per-run values zeroed by ResetPlayData.
	/// </summary>
	public int itemsEquipped;
	public int itemsUsed;
	
	/// <summary>
	/// Per-run count read by missions and achievements. Values above 0, 1 and 2 unlock successive
	/// resurrection goals.
	/// </summary>
	public int usedBlood;
	/// <summary>
	/// Per-run pickup counts for each item kind, compared in AchievePlayMission (for example
	/// gainedItem5&gt;2 for SunM[17]) and zeroed by ResetPlayData.
	/// </summary>
	public int gainedItem1;
	public int gainedItem2;
	public int gainedItem3;
	public int gainedItem4;
	public int gainedItem5;
	public int gainedItem6;
	/// <summary>
	/// Per-run distance counter, compared against thresholds from 500 to 2000 in
	/// AchievePlayMission.
	/// </summary>
	public int distanceWith4Gauges;
	
	/// <summary>
	/// Arrays indexed by character 0 to 3. CheckGoogleMissionOnStart grants item_power only when
	/// each of the six gUsed arrays has a positive entry for at least one character.
	/// </summary>
	public int[] gUsedShield = new int[4];
	public int[] gUsedBoost = new int[4];
	public int[] gUsedMagnet = new int[4];
	public int[] gUsedSlow = new int[4];
	public int[] gUsedSoulPlus = new int[4];
	public int[] gUsedScorePlus = new int[4];
	/// <summary>
	/// Lifetime counters indexed by character number. ResetPlayData saves them without clearing
	/// them, so mission thresholds such as avoidedStove[1]&gt;4 can be reached across several runs.
	/// </summary>
	public int[] usedShield = new int[4];
	public int[] usedBoost = new int[4];
	public int[] usedMagnet = new int[4];
	public int[] usedSlow = new int[4];
	public int[] usedSoulPlus = new int[4];
	public int[] usedScorePlus = new int[4];
	public int[] avoidedShutter = new int[4];
	public int[] avoidedPot = new int[4];
	public int[] avoidedStove = new int[4];
	public int[] avoidedStatue = new int[4];
	public int[] avoidedRoot = new int[4];
	public int[] avoidedOrgan = new int[4];
	public int[] avoidedEasel = new int[4];
	public int[] avoidedDesk = new int[4];
	public int[] avoidedLight = new int[4];
	public int[] dieByShutter = new int[4];
	public int[] dieByEasel = new int[4];
	public int[] dieByDesk = new int[4];
	public int[] dieByPot = new int[4];
	public int[] dieByFall = new int[4];
	public int[] dieByStove = new int[4];
	public int[] dieByOrgan = new int[4];
	public int[] dieByLight = new int[4];
	/// <summary>
	/// catched above 0 completes SomiM[0], and gCatched above 9 reports the seonyeong_is_weird
	/// achievement. Both are persisted by SaveMissionConditionData.
	/// </summary>
	public int catched;
	public int gCatched;
	public bool facedGhost;
	
	/// <summary>
	/// Defaults used when no saved tag exists. LoadOptionData overwrites each one only if its own
	/// tag is present.
	/// </summary>
	public float tiltSensitivity = 0.5f;
	public bool bgmOn = true;
	public bool soundOn = true;
	public bool vibrationOn = true;
	public bool tutorialOn = true;
	public bool pushOn = true;
	
	/// <summary>
	/// Unity runs every Awake before any Start, so setting i here lets other components' Start
	/// methods reach this object even before this class's own Start has run.
	/// </summary>
	void Awake ()
	{
		i = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// ii is a running column total for the current map concept, and concept remembers which
		// concept the last matched row had. Starting concept at a single space means the first
		// matched row always differs and resets ii.
		int ii = 0;
		string concept = " ";
		
		//Map Data Setting
		spBlockDatas = new ArrayList();
		
		// Builds 12 outer lists with three inner lists each before any row is read, so the Add
		// calls below can index straight into [level*4+concept][column]. Only Level values 1 to 3
		// fit, because Level 4 would address outer index 12 or higher.
		for(int i=0;i<12;i++)
		{
			ArrayList spForLevel = new ArrayList();
			spBlockDatas.Add(spForLevel);

			for(int j=0;j<3;j++)
			{
				ArrayList spForBridge = new ArrayList();
				((ArrayList)spBlockDatas[i]).Add(spForBridge);
			}
		}

		// Each row describes one column type (s1, s2, s3 or s6) of one concept at one level. Level
		// is 1-based in the table and becomes 0-based here. Rows whose Mapconcept or Maptype match
		// none of the branches are skipped without any effect.
		foreach (MapBalanceDataData data in mapBalaceData.dataArray)
		{
			int level = int.Parse(data.Level)-1;
			
			// new_building1 writes the Corridors arrays at level*5+1 and the spawn lists at outer
			// index level*4+0. For example, a row with Level "2" uses stage slot 6 and outer list
			// 4.
			if(data.Mapconcept.CompareTo("new_building1")==0)
			{
				// ii resets only when the concept differs from the previous matched row.
				// Consecutive rows of one concept at different levels therefore keep adding to the
				// same total.
				if(concept.CompareTo(data.Mapconcept)!=0)
				{
					ii=0;
					concept = data.Mapconcept;
				}
				
				// s6 rows add six columns per appearance to the total but store no per-type count
				// and no obstacle entries.
				if(data.Maptype.CompareTo("s6")==0) //컬럼 6짜리는 아직 이벤트맵에 없음.
				{
					ii+=6*int.Parse(data.Mapappearcnt);
				}
				else if(data.Maptype.CompareTo("s3")==0) //컬럼 3짜리를 9개당 3개 출현
				{
					// Each column type adds its width times Mapappearcnt to ii. For example, with
					// s3 at 2, s2 at 3 and s1 at 5 appearances, the total becomes 6 + 6 + 5 = 17
					// columns.
					int value = int.Parse(data.Mapappearcnt);
					ii+=3*value;
					// Stores the raw appearance count for this stage slot, separate from the
					// weighted total that goes to stageBlock.
					Corridors.i.stage3S[level*5+1] = value;
					
					//s3의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					// An s3 row carries up to three obstacle slots. Each slot with a positive
					// probability becomes a SpawnBlockData in inner list 2. A zero or negative
					// probability skips the slot without parsing its position field, so a blank
					// position is harmless there.
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+0])[2]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb2);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition2);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+0])[2]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb3);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition3);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+0])[2]).Add(temp);
					}
				}
				else if(data.Maptype.CompareTo("s2")==0) //컬럼 2짜리를 9개당 4개 출현
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=2*value;
					// s2 rows carry two obstacle slots and fill inner list 1.
					Corridors.i.stage2S[level*5+1] = value;
					
					//s2의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+0])[1]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb2);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition2);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+0])[1]).Add(temp);
					}
				}
				else if(data.Maptype.CompareTo("s1")==0) //컬럼 1짜리는 9개당 6개가 보장담보
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=1*value;
					// s1 rows carry a single obstacle slot and fill inner list 0.
					Corridors.i.stage1S[level*5+1] = value;
					
					//s1의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+0])[0]).Add(temp);
					}
				}
				// Written after every matched row, so the stored value ends as the total reached
				// after the last consecutive row of this concept.
				Corridors.i.stageBlock[level*5+1] = ii;
			}
			else if(data.Mapconcept.CompareTo("outdoor_bridge1")==0)
			{
				// outdoor_bridge1 repeats the same steps with stage slot level*5+2 and outer list
				// level*4+1. For Level "2" that means stage slot 7 and outer list 5.
				if(concept.CompareTo(data.Mapconcept)!=0)
				{
					ii=0;
					concept = data.Mapconcept;
				}
				
				if(data.Maptype.CompareTo("s6")==0) //컬럼 6짜리는 아직 이벤트맵에 없음.
				{
					ii+=6*int.Parse(data.Mapappearcnt);
				}
				else if(data.Maptype.CompareTo("s3")==0) //컬럼 3짜리를 9개당 3개 출현
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=3*value;
					Corridors.i.stage3S[level*5+2] = value;
					
					//s3의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+1])[2]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb2);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition2);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+1])[2]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb3);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition3);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+1])[2]).Add(temp);
					}
				}
				else if(data.Maptype.CompareTo("s2")==0) //컬럼 2짜리를 9개당 4개 출현
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=2*value;
					Corridors.i.stage2S[level*5+2] = value;
					
					//s2의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+1])[1]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb2);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition2);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+1])[1]).Add(temp);
					}
				}
				else if(data.Maptype.CompareTo("s1")==0) //컬럼 1짜리는 9개당 6개가 보장담보
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=1*value;
					Corridors.i.stage1S[level*5+2] = value;
					
					//s1의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+1])[0]).Add(temp);
					}
				}
				Corridors.i.stageBlock[level*5+2] = ii;
			}
			else if(data.Mapconcept.CompareTo("old_building")==0)
			{
				// old_building repeats the same steps with stage slot level*5+3 and outer list
				// level*4+2.
				if(concept.CompareTo(data.Mapconcept)!=0)
				{
					ii=0;
					concept = data.Mapconcept;
				}
				
				if(data.Maptype.CompareTo("s6")==0) //컬럼 6짜리는 아직 이벤트맵에 없음.
				{
					ii+=6*int.Parse(data.Mapappearcnt);
				}
				else if(data.Maptype.CompareTo("s3")==0) //컬럼 3짜리를 9개당 3개 출현
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=3*value;
					Corridors.i.stage3S[level*5+3] = value;
					
					//s3의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos, tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+2])[2]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb2);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition2);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+2])[2]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb3);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition3);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+2])[2]).Add(temp);
					}
				}
				else if(data.Maptype.CompareTo("s2")==0) //컬럼 2짜리를 9개당 4개 출현
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=2*value;
					Corridors.i.stage2S[level*5+3] = value;
					
					//s2의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+2])[1]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb2);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition2);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+2])[1]).Add(temp);
					}
				}
				else if(data.Maptype.CompareTo("s1")==0) //컬럼 1짜리는 9개당 6개가 보장담보
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=1*value;
					Corridors.i.stage1S[level*5+3] = value;
					
					//s1의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+2])[0]).Add(temp);
					}
				}
				Corridors.i.stageBlock[level*5+3] = ii;
			}
			else if(data.Mapconcept.CompareTo("outdoor_bridge2")==0)
			{
				// outdoor_bridge2 uses stage slot level*5+4 and outer list level*4+3. This loop
				// never writes slot level*5+0.
				if(concept.CompareTo(data.Mapconcept)!=0)
				{
					ii=0;
					concept = data.Mapconcept;
				}
				
				if(data.Maptype.CompareTo("s6")==0) //컬럼 6짜리는 아직 이벤트맵에 없음.
				{
					ii+=6*int.Parse(data.Mapappearcnt);
				}
				else if(data.Maptype.CompareTo("s3")==0) //컬럼 3짜리를 9개당 3개 출현
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=3*value;
					Corridors.i.stage3S[level*5+4] = value;
					
					//s3의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+3])[2]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb2);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition2);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+3])[2]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb3);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition3);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+3])[2]).Add(temp);
					}
				}
				else if(data.Maptype.CompareTo("s2")==0) //컬럼 2짜리를 9개당 4개 출현
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=2*value;
					Corridors.i.stage2S[level*5+4] = value;
					
					//s2의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+3])[1]).Add(temp);
					}
					
					tempProb = int.Parse(data.Obsappearpbb2);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition2);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+3])[1]).Add(temp);
					}
				}
				else if(data.Maptype.CompareTo("s1")==0) //컬럼 1짜리는 9개당 6개가 보장담보
				{
					int value = int.Parse(data.Mapappearcnt);
					ii+=1*value;
					Corridors.i.stage1S[level*5+4] = value;
					
					//s1의 장애물 값 입력
					int tempProb = int.Parse(data.Obsappearpbb1);
					if(tempProb>0)
					{
						int tempPos = int.Parse(data.Obsposition1);
						
						SpawnBlockData temp = new SpawnBlockData(tempPos,tempProb);
						((ArrayList)((ArrayList)spBlockDatas[(level*4)+3])[0]).Add(temp);
					}
				}
				Corridors.i.stageBlock[level*5+4] = ii;
			}
		}
		
		//Obstacle Data Setting
		foreach (ObstacleBalanceDataData data in obsBalaceData.dataArray)
		{
			// Obstacle rows set appearance probabilities per concept at row level*5 plus 0
			// (new_building1, newProb), 1 (outdoor_bridge1, overProb), 2 (old_building, oldProb)
			// or 3 (outdoor_bridge2, overProb). The column is fixed per obstacle type, and a Level
			// "1" fireplace row writes oldProb[2,0].
			int level = int.Parse(data.Level)-1;
			
			if(data.Mapconcept.CompareTo("new_building1")==0)
			{
				if(data.Obstype.CompareTo("plaster_figure")==0) 
				{
					//석고상 자동반응(장애물 발동)
					Obstacles.i.newProb[level*5,0] = int.Parse(data.Obsappearpbb);
				}
				else if(data.Obstype.CompareTo("locker")==0)
				{
					// For this obstacle type, only rows whose Appeartype is "1" are applied; rows
					// with any other Appeartype are ignored. Their Appeartypepbb value goes to
					// Obstacle.i.type2Prob rather than to Obstacles.i.
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//사용장애물 발동
						Obstacles.i.newProb[level*5,1] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[level*5,0] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("shutter")==0)
				{
					//몬스터 발동
					Obstacles.i.newProb[level*5,2] = int.Parse(data.Obsappearpbb);
				}
				else if(data.Obstype.CompareTo("easel")==0)
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//이젤(그림) 자동반응(장애물 발동)
						Obstacles.i.newProb[level*5,3] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[level*5,1] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("human_figure")==0)
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//인물상 자동반응(장애물 발동)
						Obstacles.i.newProb[level*5,4] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[level*5,2] = int.Parse(data.Appeartypepbb);
					}
				}
			}
			else if (data.Mapconcept.CompareTo("outdoor_bridge1")==0)
			{
				// For hole rows every Appeartype is applied: "1" writes fallProb column 0, "2"
				// writes column 1, and so on. Each hole type therefore needs its own row, and a
				// non-numeric or zero Appeartype breaks the index.
				if(data.Obstype.CompareTo("tree_root")==0) 
				{
					//나무뿌리 자동반응(장애물 발동)
					Obstacles.i.overProb[1+level*5,0] = int.Parse(data.Obsappearpbb);
				}
				else if(data.Obstype.CompareTo("tree")==0) 
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//나무장애물예고 자동반응(장애물 발동)
						Obstacles.i.overProb[1+level*5,1] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[1+level*5,3] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("shutter")==0) 
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//몬스터예고 자동반응(장애물 발동)
						Obstacles.i.overProb[1+level*5,2] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[1+level*5,4] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("cat")==0) 
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//야옹이 자동반응(장애물 발동)
						Obstacles.i.overProb[1+level*5,3] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[1+level*5,5] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("flowerpot")==0) 
				{
					//화분 자동반응(장애물 발동)
					Obstacles.i.overProb[1+level*5,4] = int.Parse(data.Obsappearpbb);
				}
				else if(data.Obstype.CompareTo("hole")==0) 
				{
					//함정 자동반응(장애물 발동)
					Obstacles.i.overProb[1+level*5,5] = int.Parse(data.Obsappearpbb);
					
					//함정 타입별 확률
					Obstacles.i.fallProb[1+level*5,int.Parse(data.Appeartype)-1] = int.Parse(data.Appeartypepbb);
				}
			}
			else if (data.Mapconcept.CompareTo("old_building")==0)
			{
				if(data.Obstype.CompareTo("fireplace")==0) 
				{
					//벽난로 자동반응(장애물 발동)
					Obstacles.i.oldProb[2+level*5,0] = int.Parse(data.Obsappearpbb);
				}
				else if(data.Obstype.CompareTo("organ")==0) 
				{
					// type2Prob columns are divided by concept: 0 to 2 for new_building1, 3 to 5
					// shared by both bridge concepts, and 6 to 8 for old_building.
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//파이프오르간 자동반응(장애물 발동)
						Obstacles.i.oldProb[2+level*5,1] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[2+level*5,6] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("f_light")==0) 
				{
					//조명 자동반응(장애물 발동)
					Obstacles.i.oldProb[2+level*5,2] = int.Parse(data.Obsappearpbb);
				}
				else if(data.Obstype.CompareTo("g_clock")==0)
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//그랜드 클락 자동반응(장애물 발동)
						Obstacles.i.oldProb[2+level*5,3] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[2+level*5,7] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("bed")==0) 
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//침대 자동반응(장애물 발동)
						Obstacles.i.oldProb[2+level*5,4] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[2+level*5,8] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("hole")==0) 
				{
					//함정 자동반응(장애물 발동)
					Obstacles.i.oldProb[2+level*5,5] = int.Parse(data.Obsappearpbb);
					
					//함정 타입별 확률
					Obstacles.i.fallProb[2+level*5,int.Parse(data.Appeartype)-1] = int.Parse(data.Appeartypepbb);
				}
			}
			else if (data.Mapconcept.CompareTo("outdoor_bridge2")==0)
			{
				// outdoor_bridge2 fills the same overProb and type2Prob columns as
				// outdoor_bridge1, only at row 3+level*5 instead of 1+level*5.
				if(data.Obstype.CompareTo("tree_root")==0) 
				{
					//나무뿌리 자동반응(장애물 발동)
					Obstacles.i.overProb[3+level*5,0] = int.Parse(data.Obsappearpbb);
				}
				else if(data.Obstype.CompareTo("tree")==0) 
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//나무장애물예고 자동반응(장애물 발동)
						Obstacles.i.overProb[3+level*5,1] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[3+level*5,3] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("shutter")==0) 
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//몬스터예고 자동반응(장애물 발동)
						Obstacles.i.overProb[3+level*5,2] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[3+level*5,4] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("cat")==0) 
				{
					if(data.Appeartype.CompareTo("1")==0) //인력에 의한 장애물 타입 1이면 초기값
					{
						//야옹이 자동반응(장애물 발동)
						Obstacles.i.overProb[3+level*5,3] = int.Parse(data.Obsappearpbb);
						//초기값 확률
						Obstacle.i.type2Prob[3+level*5,5] = int.Parse(data.Appeartypepbb);
					}
				}
				else if(data.Obstype.CompareTo("flowerpot")==0) 
				{
					//화분 자동반응(장애물 발동)
					Obstacles.i.overProb[3+level*5,4] = int.Parse(data.Obsappearpbb);
				}
				else if(data.Obstype.CompareTo("hole")==0) 
				{
					//함정 자동반응(장애물 발동)
					Obstacles.i.overProb[3+level*5,5] = int.Parse(data.Obsappearpbb);
					
					//함정 타입별 확률
					Obstacles.i.fallProb[3+level*5,int.Parse(data.Appeartype)-1] = int.Parse(data.Appeartypepbb);
				}
			}
		}
		
		
		//LOAD here
		LoadData();
		// The menu refresh comes after LoadData, so it shows the saved selection and option state
		// rather than field defaults.
		MenuControl.i.ApplySoulData();
		MenuControl.i.ApplyItemData();
		MenuControl.i.ApplySlotData();
		
		// The three run counters are cleared after loading. This class saves none of them, so they
		// always begin a session at 0.
		gainedSoul = 0;
		tempSoul = 0;
		distance  = 0;
		
		// Registers HandleNotification as the push-notification callback. It is the last step of
		// Start, after the balances a reward touches are reachable.
		GameThrive.Init("YOUR_GAMETHRIVE_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
	}
	
	/// <summary>
	/// Static push callback that reaches instance state through i, so Awake must already have run.
	/// A "soul" key wins when both keys are present. A value whose ToString is not an integer makes
	/// int.Parse throw before any reward is given. For example, additionalData holding "blood" 20
	/// adds 20 to TotalBlood and shows reward popup kind 1 with 20.
	/// </summary>
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		if (additionalData != null)
		{
			if(additionalData.ContainsKey("soul"))
			{
				i.GetBonusSoul(int.Parse(additionalData["soul"].ToString()));
				MenuControl.i.PopUpPushReward(0,int.Parse(additionalData["soul"].ToString()));
			}
			else if(additionalData.ContainsKey("blood"))
			{
				i.GetBonusBlood(int.Parse(additionalData["blood"].ToString()));
				MenuControl.i.PopUpPushReward(1,int.Parse(additionalData["blood"].ToString()));
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// AchievePlayMission runs before CheckPlayGoogleMission, which is what calls Score(). The
		// missions therefore compare the playScore cached by the previous frame's Score() call.
		if(MainControl.i.playing)
		{
			AchievePlayMission();
			CheckPlayGoogleMission();
		}
		
		// Requiring timeScale above 0 keeps the bonus from growing while the game is paused.
		if(Player.i.usingScorePlus&&Time.timeScale>0)
			scorePlus += 10;
		else
			scorePlus = scorePlus;
	}
	
	/// <summary>
	/// Recomputes and caches the run score as distance*100 + gainedSoul*10 + scorePlus. For
	/// example, distance 1200, 350 souls and a 600 bonus give 120000 + 3500 + 600 = 124100. The sum
	/// is unchecked int arithmetic, so it wraps if it passes int.MaxValue.
	/// </summary>
	public int Score()
	{
		playScore = distance*100+gainedSoul*10+scorePlus;
		return playScore;
	}
	
	/// <summary>
	/// Banks the run's souls into TotalSoul and saves locally. It adds gainedSoul without clearing
	/// it, so calling it twice before ResetPlayData adds the same souls twice.
	/// </summary>
	public void CheckData()
	{
		DataManager.instance.TotalSoul += this.gainedSoul;
		MenuControl.i.ApplySoulData();
		MenuControl.i.ApplyItemData();
		MenuControl.i.ApplySlotData();
		DataManager.instance.SaveDataInLocal();
	}
	
	/// <summary>
	/// Only records the choice, plays the tap sound and refreshes the upgrade view. Nothing is
	/// charged until PurchaseUpgrade runs.
	/// </summary>
	public void SelectUpgrade(int n)
	{
		SoundControl.i.bTap.Play();
		this.selectedUpgrade = n;
		MenuControl.i.ApplyUpgradeData(n);
	}
	
	/// <summary>
	/// Buys the next level of the selected upgrade for the selected character. The current level is
	/// both the gate (below 5) and the price index: Upgrade3 at level 2 costs upgrade3Price[2] =
	/// 2500 and becomes 3. At level 5 the method returns before any refresh, save or mission check.
	/// With too few souls it shows the popup but still falls through to the steps below.
	/// </summary>
	public void PurchaseUpgrade()
	{
		switch(selectedUpgrade)
		{
		case 1:
			if(DataManager.instance.Upgrade1[this.selectedCharacter]<5)
			{
				if(DataManager.instance.TotalSoul>=upgrade1Price[DataManager.instance.Upgrade1[this.selectedCharacter]])
				{
					DataManager.instance.TotalSoul -= upgrade1Price[DataManager.instance.Upgrade1[this.selectedCharacter]];
					DataManager.instance.Upgrade1[this.selectedCharacter]+=1;
				}
				else
				{
					MenuControl.i.AskSoulPopup();
				}
			}
			else { return; }
			break;
		case 2:
			if(DataManager.instance.Upgrade2[this.selectedCharacter]<5)
			{
				if(DataManager.instance.TotalSoul>=upgrade2Price[DataManager.instance.Upgrade2[this.selectedCharacter]])
				{
					DataManager.instance.TotalSoul -= upgrade2Price[DataManager.instance.Upgrade2[this.selectedCharacter]];
					DataManager.instance.Upgrade2[this.selectedCharacter]+=1;
				}
				else
				{
					MenuControl.i.AskSoulPopup();
				}
			}
			else { return; }
			break;
		case 3:
			if(DataManager.instance.Upgrade3[this.selectedCharacter]<5)
			{
				if(DataManager.instance.TotalSoul>=upgrade3Price[DataManager.instance.Upgrade3[this.selectedCharacter]])
				{
					DataManager.instance.TotalSoul -= upgrade3Price[DataManager.instance.Upgrade3[this.selectedCharacter]];
					DataManager.instance.Upgrade3[this.selectedCharacter]+=1;
				}
				else
				{
					MenuControl.i.AskSoulPopup();
				}
			}
			else { return; }
			break;
		case 4:
			if(DataManager.instance.Upgrade4[this.selectedCharacter]<5)
			{
				if(DataManager.instance.TotalSoul>=upgrade4Price[DataManager.instance.Upgrade4[this.selectedCharacter]])
				{
					DataManager.instance.TotalSoul -= upgrade4Price[DataManager.instance.Upgrade4[this.selectedCharacter]];
					DataManager.instance.Upgrade4[this.selectedCharacter]+=1;
				}
				else
				{
					MenuControl.i.AskSoulPopup();
				}
			}
			else { return; }
			break;
		case 5:
			if(DataManager.instance.Upgrade5[this.selectedCharacter]<5)
			{
				if(DataManager.instance.TotalSoul>=upgrade5Price[DataManager.instance.Upgrade5[this.selectedCharacter]])
				{
					DataManager.instance.TotalSoul -= upgrade5Price[DataManager.instance.Upgrade5[this.selectedCharacter]];
					DataManager.instance.Upgrade5[this.selectedCharacter]+=1;
				}
				else
				{
					MenuControl.i.AskSoulPopup();
				}
			}
			else { return; }
			break;
		case 6:
			if(DataManager.instance.Upgrade6[this.selectedCharacter]<5)
			{
				if(DataManager.instance.TotalSoul>=upgrade6Price[DataManager.instance.Upgrade6[this.selectedCharacter]])
				{
					DataManager.instance.TotalSoul -= upgrade6Price[DataManager.instance.Upgrade6[this.selectedCharacter]];
					DataManager.instance.Upgrade6[this.selectedCharacter]+=1;
				}
				else
				{
					MenuControl.i.AskSoulPopup();
				}
			}
			else { return; }
			break;
		case 7:
			if(DataManager.instance.Upgrade7[this.selectedCharacter]<5)
			{
				if(DataManager.instance.TotalSoul>=upgrade7Price[DataManager.instance.Upgrade7[this.selectedCharacter]])
				{
					DataManager.instance.TotalSoul -= upgrade7Price[DataManager.instance.Upgrade7[this.selectedCharacter]];
					DataManager.instance.Upgrade7[this.selectedCharacter]+=1;
				}
				else 
				{
					MenuControl.i.AskSoulPopup();
				}
			}
			else { return; }
			break;
		}
		// These steps run after successful and refused purchases alike. They also run for a
		// selectedUpgrade outside 1 to 7, which matches no case. Upgrade and soul data are saved
		// separately.
		MenuControl.i.ApplyUpgradeData(selectedUpgrade);
		MenuControl.i.ApplySoulData();
		DataManager.instance.SaveUpgradeData();
		DataManager.instance.SaveSoulData();
		
		// Upgrade levels feed menu missions and the basic_power and super_power achievements, so
		// these checks follow the save.
		AchieveMenuMission();
		MenuControl.i.CheckViewMission();
		CheckMenuGoogleMission();
	}
	
	/// <summary>
	/// Each item type is capped at 10 in stock. The type selects both the stock counter and
	/// itemPrice[type-1]: type 2 bought with 5000 souls leaves 1000 and raises Item2 by one. At the
	/// cap, or for a type outside 1 to 6, no branch runs, but the refresh and save below still do.
	/// </summary>
	public void PurchaseItem(int type)
	{
		if(type==1&&DataManager.instance.Item1<10)
		{
			if(DataManager.instance.TotalSoul<this.itemPrice[type-1])
			{
				MenuControl.i.AskSoulPopup();
			}
			else
			{
				DataManager.instance.Item1+=1;
				DataManager.instance.TotalSoul-=this.itemPrice[type-1];
				SoundControl.i.itemBuy.Play();
			}
		}
		if(type==2&&DataManager.instance.Item2<10)
		{
			if(DataManager.instance.TotalSoul<this.itemPrice[type-1])
			{
				MenuControl.i.AskSoulPopup();
			}
			else
			{
				DataManager.instance.Item2+=1;
				DataManager.instance.TotalSoul-=this.itemPrice[type-1];
				SoundControl.i.itemBuy.Play();
			}
		}
		if(type==3&&DataManager.instance.Item3<10)
		{
			if(DataManager.instance.TotalSoul<this.itemPrice[type-1])
			{
				MenuControl.i.AskSoulPopup();
			}
			else
			{
				DataManager.instance.Item3+=1;
				DataManager.instance.TotalSoul-=this.itemPrice[type-1];
				SoundControl.i.itemBuy.Play();
			}
		}
		if(type==4&&DataManager.instance.Item4<10)
		{
			if(DataManager.instance.TotalSoul<this.itemPrice[type-1])
			{
				MenuControl.i.AskSoulPopup();
			}
			else
			{
				DataManager.instance.Item4+=1;
				DataManager.instance.TotalSoul-=this.itemPrice[type-1];
				SoundControl.i.itemBuy.Play();
			}
		}
		if(type==5&&DataManager.instance.Item5<10)
		{
			if(DataManager.instance.TotalSoul<this.itemPrice[type-1])
			{
				MenuControl.i.AskSoulPopup();
			}
			else
			{
				DataManager.instance.Item5+=1;
				DataManager.instance.TotalSoul-=this.itemPrice[type-1];
				SoundControl.i.itemBuy.Play();
			}
		}
		if(type==6&&DataManager.instance.Item6<10)
		{
			if(DataManager.instance.TotalSoul<this.itemPrice[type-1])
			{
				MenuControl.i.AskSoulPopup();
			}
			else
			{
				DataManager.instance.Item6+=1;
				DataManager.instance.TotalSoul-=this.itemPrice[type-1];
				SoundControl.i.itemBuy.Play();
			}
		}
		// Items reach missions only through AchieveMenuMission. No achievement check follows this
		// purchase.
		MenuControl.i.ApplySoulData();
		MenuControl.i.ApplyItemData();
		DataManager.instance.SaveItemData();
		DataManager.instance.SaveSoulData();
		
		AchieveMenuMission();
		MenuControl.i.CheckViewMission();
	}
	
	/// <summary>
	/// Adds one for each slot whose sprite is not "blank". It only adds, so it relies on
	/// ResetPlayData having zeroed itemsEquipped. It must run once per run to give a count of 0 to
	/// 3.
	/// </summary>
	public void CheckPlayItems()
	{
		if(MenuControl.i.playItem1.spriteName!="blank")
			this.itemsEquipped+=1;
		if(MenuControl.i.playItem2.spriteName!="blank")
			this.itemsEquipped+=1;
		if(MenuControl.i.playItem3.spriteName!="blank")
			this.itemsEquipped+=1;
	}
	
	/// <summary>
	/// Unlocks character 1 or 2 for characterPrice[1] or characterPrice[2], and character 3 only
	/// after its story gate. The balance and the not-yet-unlocked flag are tested together, so the
	/// soul popup shows whenever either test fails.
	/// </summary>
	public void PurchaseCharacter()
	{
		if(this.selectedLockedCharacter==1)
		{
			if(DataManager.instance.TotalSoul>=characterPrice[1]&&!DataManager.instance.SomiUnlocked)
			{
				DataManager.instance.TotalSoul -= characterPrice[1];
				DataManager.instance.SomiUnlocked = true;
				MenuControl.i.ApplySoulData();
				MenuControl.i.ApplyCharacterData();
				
				AchieveMenuMission();
				MenuControl.i.CheckViewMission();
				
				// SelectCharacter is called only after AchieveMenuMission. That mission pass
				// therefore still uses the selectedCharacter that was active before the purchase.
				Player.i.SelectCharacter(1);
				DataManager.instance.SaveCharacterData();
				DataManager.instance.SaveSoulData();
			}
			else
			{
				MenuControl.i.AskSoulPopup();
			}
		}
		if(this.selectedLockedCharacter==2)
		{
			if(DataManager.instance.TotalSoul>=characterPrice[2]&&!DataManager.instance.KimUnlocked)
			{
				DataManager.instance.TotalSoul -= characterPrice[2];
				DataManager.instance.KimUnlocked = true;
				MenuControl.i.ApplySoulData();
				MenuControl.i.ApplyCharacterData();
				
				AchieveMenuMission();
				MenuControl.i.CheckViewMission();
				
				Player.i.SelectCharacter(2);
				DataManager.instance.SaveCharacterData();
				DataManager.instance.SaveSoulData();
			}
			else
			{
				MenuControl.i.AskSoulPopup();
			}
		}
		if(this.selectedLockedCharacter==3)
		{
			// Character 3 requires both other characters unlocked, the last Darae and Somi chapter
			// flags, and both KimM[33] and KimM[34]. The chapter flags come from
			// CheckStoryMission, so they reflect saved missions only after it has run. When the
			// gate fails, the Sun popup shows and nothing is charged.
			if(DataManager.instance.SomiUnlocked&&DataManager.instance.KimUnlocked
			   &&daraeM12[11]&&somiM12[11]
			   &&DataManager.instance.KimM[33]&&DataManager.instance.KimM[34])
			{
				if(DataManager.instance.TotalSoul>=characterPrice[3]&&!DataManager.instance.SunUnlocked)
				{
					DataManager.instance.TotalSoul -= characterPrice[3];
					DataManager.instance.SunUnlocked = true;
					MenuControl.i.ApplySoulData();
					MenuControl.i.ApplyCharacterData();
					
					AchieveMenuMission();
					MenuControl.i.CheckViewMission();
					
					Player.i.SelectCharacter(3);
					DataManager.instance.SaveCharacterData();
					DataManager.instance.SaveSoulData();
				}
				else
				{
					MenuControl.i.AskSoulPopup();
				}
			}
			else
				MenuControl.i.SunPurchasePopup();
		}
	}
	
	/// <summary>
	/// Buys costume slot selectedLockedCostume[selectedCharacter] for the selected character. On
	/// success it sets the matching flag for characters 0 to 3, passes the slot number to
	/// Player.i.SelectCostume, and saves character and soul data. For example, character 1 with
	/// slot 3 selected costs 200 blood and sets SomiCostume3.
	/// </summary>
	public void PurchaseCostume()
	{
		if(selectedLockedCostume[selectedCharacter]==1)
		{
			if(DataManager.instance.TotalSoul>=costumePrice[selectedCharacter,1])
			{
				DataManager.instance.TotalSoul -= costumePrice[selectedCharacter,1];
				
				if(selectedCharacter==0)
					DataManager.instance.DaraeCostume1 = true;
				if(selectedCharacter==1)
					DataManager.instance.SomiCostume1 = true;
				if(selectedCharacter==2)
					DataManager.instance.KimCostume1 = true;
				if(selectedCharacter==3)
					DataManager.instance.SunCostume1 = true;
				
				Player.i.SelectCostume(1);
				DataManager.instance.SaveCharacterData();
				DataManager.instance.SaveSoulData();
			}
			else
			{
				MenuControl.i.AskSoulPopup();
			}
		}
		// Slots 2 and 3 draw on TotalBlood instead of TotalSoul and fall back to AskBloodPopup.
		if(selectedLockedCostume[selectedCharacter]==2)
		{
			if(DataManager.instance.TotalBlood>=costumePrice[selectedCharacter,2])
			{
				DataManager.instance.TotalBlood -= costumePrice[selectedCharacter,2];
				
				if(selectedCharacter==0)
					DataManager.instance.DaraeCostume2 = true;
				if(selectedCharacter==1)
					DataManager.instance.SomiCostume2 = true;
				if(selectedCharacter==2)
					DataManager.instance.KimCostume2 = true;
				if(selectedCharacter==3)
					DataManager.instance.SunCostume2 = true;
				
				Player.i.SelectCostume(2);
				DataManager.instance.SaveCharacterData();
				DataManager.instance.SaveSoulData();
			}
			else
			{
				MenuControl.i.AskBloodPopup();
			}
		}
		if(selectedLockedCostume[selectedCharacter]==3)
		{
			if(DataManager.instance.TotalBlood>=costumePrice[selectedCharacter,3])
			{
				DataManager.instance.TotalBlood -= costumePrice[selectedCharacter,3];
				
				if(selectedCharacter==0)
					DataManager.instance.DaraeCostume3 = true;
				if(selectedCharacter==1)
					DataManager.instance.SomiCostume3 = true;
				if(selectedCharacter==2)
					DataManager.instance.KimCostume3 = true;
				if(selectedCharacter==3)
					DataManager.instance.SunCostume3 = true;
				
				Player.i.SelectCostume(3);
				DataManager.instance.SaveCharacterData();
				DataManager.instance.SaveSoulData();
			}
			else
			{
				MenuControl.i.AskBloodPopup();
			}
		}
		// Slot 4 is paid in souls again, at 300000 for every character.
		if(selectedLockedCostume[selectedCharacter]==4)
		{
			if(DataManager.instance.TotalSoul>=costumePrice[selectedCharacter,4])
			{
				DataManager.instance.TotalSoul -= costumePrice[selectedCharacter,4];
				
				if(selectedCharacter==0)
					DataManager.instance.DaraeCostume4 = true;
				if(selectedCharacter==1)
					DataManager.instance.SomiCostume4 = true;
				if(selectedCharacter==2)
					DataManager.instance.KimCostume4 = true;
				if(selectedCharacter==3)
					DataManager.instance.SunCostume4 = true;
				
				Player.i.SelectCostume(4);
				DataManager.instance.SaveCharacterData();
				DataManager.instance.SaveSoulData();
			}
			else
			{
				MenuControl.i.AskSoulPopup();
			}
		}
		// The refresh and the mission and achievement checks run whether or not anything was
		// bought. Costume slot 1 flags feed both menu missions and the costume achievements.
		MenuControl.i.ApplyCostumeData();
		MenuControl.i.SetCostumePurchaseButton();
		MenuControl.i.ApplySoulData();
		
		AchieveMenuMission();
		MenuControl.i.CheckViewMission();
		CheckMenuGoogleMission();
	}
	
	/// <summary>
	/// Credits a blood pack: n values 1 to 4 add 5, 50, 150 or 500 blood. Any other value adds
	/// nothing, but the soul refresh and save still run. The method then marks a pending slot-0
	/// save on DataManager.instance with this object as receiver.
	/// </summary>
	public void Purchased(int n)
	{
		switch(n)
		{
		case 1:
			DataManager.instance.TotalBlood += 5;
			SoundControl.i.bonusSoul.Play();
			break;
		case 2:
			DataManager.instance.TotalBlood += 50;
			SoundControl.i.bonusSoul.Play();
			break;
		case 3:
			DataManager.instance.TotalBlood += 150;
			SoundControl.i.bonusSoul.Play();
			break;
		case 4:
			DataManager.instance.TotalBlood += 500;
			SoundControl.i.bonusSoul.Play();
			break;
		}
		MenuControl.i.ApplySoulData();
		DataManager.instance.SaveSoulData();
		
		DataManager.instance.GGcEventReceiver = this.gameObject;
		// The failure flag is set before the save starts and is cleared only by updatedGGCSlot0,
		// so it stays set until that method is called.
		DataManager.instance.ReceiveGGCSlot0Failed = true;
		DataManager.instance.SaveGGCSlot0();
	}
	
	/// <summary>
	/// Adds n with no bound or sign check and saves at once. HandleNotification uses it for pushed
	/// soul rewards.
	/// </summary>
	public void GetBonusSoul(int n)
	{
		DataManager.instance.TotalSoul += n;
		MenuControl.i.ApplySoulData();
		DataManager.instance.SaveSoulData();
	}
	
	/// <summary>
	/// Same as GetBonusSoul but for TotalBlood. It refreshes the display through ApplySoulData and
	/// saves through SaveSoulData.
	/// </summary>
	public void GetBonusBlood(int n)
	{
		DataManager.instance.TotalBlood += n;
		MenuControl.i.ApplySoulData();
		DataManager.instance.SaveSoulData();
	}
	
	/// <summary>
	/// Clears the pending-save receiver and failure flag that Purchased set, then closes the popup
	/// panel.
	/// </summary>
	public void updatedGGCSlot0()
	{
		DataManager.instance.GGcEventReceiver = null;
		DataManager.instance.ReceiveGGCSlot0Failed = false;
		MenuControl.i.popupPanel.SetActive(false);
	}
	
	/// <summary>
	/// Starts the slot-0 save again on every call, with no retry limit. The receiver and failure
	/// flag stay as Purchased left them.
	/// </summary>
	public void updateGCCSlot0Failed()
	{
		DataManager.instance.SaveGGCSlot0();
	}
	
	/// <summary>
	/// Derives chapter flags from the saved mission flags, then copies every mission flag onto its
	/// tick sprite. A chapter needs its three missions plus the previous chapter, except Darae's
	/// chapter 0, which needs only DaraeM[0]; that gives Darae 1 + 11*3 = 34 missions. The lines
	/// run in chapter order, so one call cascades: with DaraeM[0] to DaraeM[6] true, daraeM12[0],
	/// [1] and [2] are all set.
	/// </summary>
	public void CheckStoryMission()
	{
		if(DataManager.instance.DaraeM[0]){daraeM12[0]=true;}
		if(DataManager.instance.DaraeM[1]&&DataManager.instance.DaraeM[2]&&DataManager.instance.DaraeM[3]&&daraeM12[0]){daraeM12[1]=true;}
		if(DataManager.instance.DaraeM[4]&&DataManager.instance.DaraeM[5]&&DataManager.instance.DaraeM[6]&&daraeM12[1]){daraeM12[2]=true;}
		if(DataManager.instance.DaraeM[7]&&DataManager.instance.DaraeM[8]&&DataManager.instance.DaraeM[9]&&daraeM12[2]){daraeM12[3]=true;}
		if(DataManager.instance.DaraeM[10]&&DataManager.instance.DaraeM[11]&&DataManager.instance.DaraeM[12]&&daraeM12[3]){daraeM12[4]=true;}
		if(DataManager.instance.DaraeM[13]&&DataManager.instance.DaraeM[14]&&DataManager.instance.DaraeM[15]&&daraeM12[4]){daraeM12[5]=true;}
		if(DataManager.instance.DaraeM[16]&&DataManager.instance.DaraeM[17]&&DataManager.instance.DaraeM[18]&&daraeM12[5]){daraeM12[6]=true;}
		if(DataManager.instance.DaraeM[19]&&DataManager.instance.DaraeM[20]&&DataManager.instance.DaraeM[21]&&daraeM12[6]){daraeM12[7]=true;}
		if(DataManager.instance.DaraeM[22]&&DataManager.instance.DaraeM[23]&&DataManager.instance.DaraeM[24]&&daraeM12[7]){daraeM12[8]=true;}
		if(DataManager.instance.DaraeM[25]&&DataManager.instance.DaraeM[26]&&DataManager.instance.DaraeM[27]&&daraeM12[8]){daraeM12[9]=true;}
		if(DataManager.instance.DaraeM[28]&&DataManager.instance.DaraeM[29]&&DataManager.instance.DaraeM[30]&&daraeM12[9]){daraeM12[10]=true;}
		if(DataManager.instance.DaraeM[31]&&DataManager.instance.DaraeM[32]&&DataManager.instance.DaraeM[33]&&daraeM12[10]){daraeM12[11]=true;}
		
		// Somi, Kim and Sun follow the three-missions-per-chapter rule from chapter 0, so their
		// chapter k covers missions 3k to 3k+2, giving 36 in total.
		if(DataManager.instance.SomiM[0]&&DataManager.instance.SomiM[1]&&DataManager.instance.SomiM[2]){somiM12[0]=true;}
		if(DataManager.instance.SomiM[3]&&DataManager.instance.SomiM[4]&&DataManager.instance.SomiM[5]&&somiM12[0]){somiM12[1]=true;}
		if(DataManager.instance.SomiM[6]&&DataManager.instance.SomiM[7]&&DataManager.instance.SomiM[8]&&somiM12[1]){somiM12[2]=true;}
		if(DataManager.instance.SomiM[9]&&DataManager.instance.SomiM[10]&&DataManager.instance.SomiM[11]&&somiM12[2]){somiM12[3]=true;}
		if(DataManager.instance.SomiM[12]&&DataManager.instance.SomiM[13]&&DataManager.instance.SomiM[14]&&somiM12[3]){somiM12[4]=true;}
		if(DataManager.instance.SomiM[15]&&DataManager.instance.SomiM[16]&&DataManager.instance.SomiM[17]&&somiM12[4]){somiM12[5]=true;}
		if(DataManager.instance.SomiM[18]&&DataManager.instance.SomiM[19]&&DataManager.instance.SomiM[20]&&somiM12[5]){somiM12[6]=true;}
		if(DataManager.instance.SomiM[21]&&DataManager.instance.SomiM[22]&&DataManager.instance.SomiM[23]&&somiM12[6]){somiM12[7]=true;}
		if(DataManager.instance.SomiM[24]&&DataManager.instance.SomiM[25]&&DataManager.instance.SomiM[26]&&somiM12[7]){somiM12[8]=true;}
		if(DataManager.instance.SomiM[27]&&DataManager.instance.SomiM[28]&&DataManager.instance.SomiM[29]&&somiM12[8]){somiM12[9]=true;}
		if(DataManager.instance.SomiM[30]&&DataManager.instance.SomiM[31]&&DataManager.instance.SomiM[32]&&somiM12[9]){somiM12[10]=true;}
		if(DataManager.instance.SomiM[33]&&DataManager.instance.SomiM[34]&&DataManager.instance.SomiM[35]&&somiM12[10]){somiM12[11]=true;}
		
		if(DataManager.instance.KimM[0]&&DataManager.instance.KimM[1]&&DataManager.instance.KimM[2]){kimM12[0]=true;}
		if(DataManager.instance.KimM[3]&&DataManager.instance.KimM[4]&&DataManager.instance.KimM[5]&&kimM12[0]){kimM12[1]=true;}
		if(DataManager.instance.KimM[6]&&DataManager.instance.KimM[7]&&DataManager.instance.KimM[8]&&kimM12[1]){kimM12[2]=true;}
		if(DataManager.instance.KimM[9]&&DataManager.instance.KimM[10]&&DataManager.instance.KimM[11]&&kimM12[2]){kimM12[3]=true;}
		if(DataManager.instance.KimM[12]&&DataManager.instance.KimM[13]&&DataManager.instance.KimM[14]&&kimM12[3]){kimM12[4]=true;}
		if(DataManager.instance.KimM[15]&&DataManager.instance.KimM[16]&&DataManager.instance.KimM[17]&&kimM12[4]){kimM12[5]=true;}
		if(DataManager.instance.KimM[18]&&DataManager.instance.KimM[19]&&DataManager.instance.KimM[20]&&kimM12[5]){kimM12[6]=true;}
		if(DataManager.instance.KimM[21]&&DataManager.instance.KimM[22]&&DataManager.instance.KimM[23]&&kimM12[6]){kimM12[7]=true;}
		if(DataManager.instance.KimM[24]&&DataManager.instance.KimM[25]&&DataManager.instance.KimM[26]&&kimM12[7]){kimM12[8]=true;}
		if(DataManager.instance.KimM[27]&&DataManager.instance.KimM[28]&&DataManager.instance.KimM[29]&&kimM12[8]){kimM12[9]=true;}
		if(DataManager.instance.KimM[30]&&DataManager.instance.KimM[31]&&DataManager.instance.KimM[32]&&kimM12[9]){kimM12[10]=true;}
		if(DataManager.instance.KimM[33]&&DataManager.instance.KimM[34]&&DataManager.instance.KimM[35]&&kimM12[10]){kimM12[11]=true;}
		
		if(DataManager.instance.SunM[0]&&DataManager.instance.SunM[1]&&DataManager.instance.SunM[2]){sunM12[0]=true;}
		if(DataManager.instance.SunM[3]&&DataManager.instance.SunM[4]&&DataManager.instance.SunM[5]&&sunM12[0]){sunM12[1]=true;}
		if(DataManager.instance.SunM[6]&&DataManager.instance.SunM[7]&&DataManager.instance.SunM[8]&&sunM12[1]){sunM12[2]=true;}
		if(DataManager.instance.SunM[9]&&DataManager.instance.SunM[10]&&DataManager.instance.SunM[11]&&sunM12[2]){sunM12[3]=true;}
		if(DataManager.instance.SunM[12]&&DataManager.instance.SunM[13]&&DataManager.instance.SunM[14]&&sunM12[3]){sunM12[4]=true;}
		if(DataManager.instance.SunM[15]&&DataManager.instance.SunM[16]&&DataManager.instance.SunM[17]&&sunM12[4]){sunM12[5]=true;}
		if(DataManager.instance.SunM[18]&&DataManager.instance.SunM[19]&&DataManager.instance.SunM[20]&&sunM12[5]){sunM12[6]=true;}
		if(DataManager.instance.SunM[21]&&DataManager.instance.SunM[22]&&DataManager.instance.SunM[23]&&sunM12[6]){sunM12[7]=true;}
		if(DataManager.instance.SunM[24]&&DataManager.instance.SunM[25]&&DataManager.instance.SunM[26]&&sunM12[7]){sunM12[8]=true;}
		if(DataManager.instance.SunM[27]&&DataManager.instance.SunM[28]&&DataManager.instance.SunM[29]&&sunM12[8]){sunM12[9]=true;}
		if(DataManager.instance.SunM[30]&&DataManager.instance.SunM[31]&&DataManager.instance.SunM[32]&&sunM12[9]){sunM12[10]=true;}
		if(DataManager.instance.SunM[33]&&DataManager.instance.SunM[34]&&DataManager.instance.SunM[35]&&sunM12[10]){sunM12[11]=true;}
		
		// Tick sprites follow the saved flags in both directions, unlike the chapter flags above,
		// which this method only ever sets to true.
		for(int i=0;i<34;i++)
		{
			if(DataManager.instance.DaraeM[i]) daraeMCheck[i].enabled = true;
			else daraeMCheck[i].enabled = false;
		}
		for(int i=0;i<36;i++)
		{
			if(DataManager.instance.SomiM[i]) somiMCheck[i].enabled = true;
			else somiMCheck[i].enabled = false;
			
			if(DataManager.instance.KimM[i]) kimMCheck[i].enabled = true;
			else kimMCheck[i].enabled = false;
			
			if(DataManager.instance.SunM[i]) sunMCheck[i].enabled = true;
			else sunMCheck[i].enabled = false;
		}
	}
	
	/// <summary>
	/// Copies text from TextControl.i into the labels: titles 0 to 11 for every character, missions
	/// 0 to 33 for Darae, and 0 to 35 for the others. Both the source arrays and the label arrays
	/// must reach those indices.
	/// </summary>
	public void ApplyMissionTexts()
	{
		daraeTitle[0].text = TextControl.i.daraeTitle[0];
		somiTitle[0].text = TextControl.i.somiTitle[0];
		kimTitle[0].text = TextControl.i.kimTitle[0];
		sunTitle[0].text = TextControl.i.sunTitle[0];
		
		for(int i=0;i<11;i++)
		{
			daraeTitle[i+1].text = TextControl.i.daraeTitle[i+1];
			somiTitle[i+1].text = TextControl.i.somiTitle[i+1];
			kimTitle[i+1].text = TextControl.i.kimTitle[i+1];
			sunTitle[i+1].text = TextControl.i.sunTitle[i+1];
		}
		
		for(int i=0;i<34;i++)
		{
			daraeMission[i].text = TextControl.i.daraeMission[i];
		}
		for(int i=0;i<36;i++)
		{
			somiMission[i].text = TextControl.i.somiMission[i];
			kimMission[i].text = TextControl.i.kimMission[i];
			sunMission[i].text = TextControl.i.sunMission[i];
		}
	}
	
	/// <summary>
	/// Reports achievements that depend on menu state. Unlike CheckPlayGoogleMission it does not
	/// consult GAchReceived, so every qualifying condition is reported again on each call.
	/// Purchases and CheckGoogleMissionOnStart call it.
	/// </summary>
	public void CheckMenuGoogleMission()
	{
		MbPresent.AchieveType type = MbPresent.AchieveType.NONE;
		
		if(DataManager.instance.TutorialPassed)
		{
			type = MbPresent.AchieveType.do_you_understand_the_game;
			DataManager.instance.reportAchievement(type);
		}
		
		// basic_power needs one character with all seven upgrades at level 1 or higher. The four
		// bracketed groups are characters 0 to 3, and any one of them is enough.
		if((DataManager.instance.Upgrade1[0]>0&&DataManager.instance.Upgrade2[0]>0
		    &&DataManager.instance.Upgrade3[0]>0&&DataManager.instance.Upgrade4[0]>0
		    &&DataManager.instance.Upgrade5[0]>0&&DataManager.instance.Upgrade6[0]>0
		    &&DataManager.instance.Upgrade7[0]>0)
		   ||
		   (DataManager.instance.Upgrade1[1]>0&&DataManager.instance.Upgrade2[1]>0
		    &&DataManager.instance.Upgrade3[1]>0&&DataManager.instance.Upgrade4[1]>0
		    &&DataManager.instance.Upgrade5[1]>0&&DataManager.instance.Upgrade6[1]>0
		    &&DataManager.instance.Upgrade7[1]>0)
		   ||
		   (DataManager.instance.Upgrade1[2]>0&&DataManager.instance.Upgrade2[2]>0
		    &&DataManager.instance.Upgrade3[2]>0&&DataManager.instance.Upgrade4[2]>0
		    &&DataManager.instance.Upgrade5[2]>0&&DataManager.instance.Upgrade6[2]>0
		    &&DataManager.instance.Upgrade7[2]>0)
		   ||
		   (DataManager.instance.Upgrade1[3]>0&&DataManager.instance.Upgrade2[3]>0
		    &&DataManager.instance.Upgrade3[3]>0&&DataManager.instance.Upgrade4[3]>0
		    &&DataManager.instance.Upgrade5[3]>0&&DataManager.instance.Upgrade6[3]>0
		    &&DataManager.instance.Upgrade7[3]>0))
		{
			type = MbPresent.AchieveType.basic_power;
			DataManager.instance.reportAchievement(type);
		}
		
		// super_power uses >4, which with the level cap of 5 means every upgrade of one character
		// is at its maximum.
		if((DataManager.instance.Upgrade1[0]>4&&DataManager.instance.Upgrade2[0]>4
		    &&DataManager.instance.Upgrade3[0]>4&&DataManager.instance.Upgrade4[0]>4
		    &&DataManager.instance.Upgrade5[0]>4&&DataManager.instance.Upgrade6[0]>4
		    &&DataManager.instance.Upgrade7[0]>4)
		   ||
		   (DataManager.instance.Upgrade1[1]>4&&DataManager.instance.Upgrade2[1]>4
		    &&DataManager.instance.Upgrade3[1]>4&&DataManager.instance.Upgrade4[1]>4
		    &&DataManager.instance.Upgrade5[1]>4&&DataManager.instance.Upgrade6[1]>4
		    &&DataManager.instance.Upgrade7[1]>4)
		   ||
		   (DataManager.instance.Upgrade1[2]>4&&DataManager.instance.Upgrade2[2]>4
		    &&DataManager.instance.Upgrade3[2]>4&&DataManager.instance.Upgrade4[2]>4
		    &&DataManager.instance.Upgrade5[2]>4&&DataManager.instance.Upgrade6[2]>4
		    &&DataManager.instance.Upgrade7[2]>4)
		   ||
		   (DataManager.instance.Upgrade1[3]>4&&DataManager.instance.Upgrade2[3]>4
		    &&DataManager.instance.Upgrade3[3]>4&&DataManager.instance.Upgrade4[3]>4
		    &&DataManager.instance.Upgrade5[3]>4&&DataManager.instance.Upgrade6[3]>4
		    &&DataManager.instance.Upgrade7[3]>4))
		{
			type = MbPresent.AchieveType.super_power;
			DataManager.instance.reportAchievement(type);
		}
		// Costume slot 1 of each character maps to that character's own achievement.
		if(DataManager.instance.DaraeCostume1)
		{
			type = MbPresent.AchieveType.you_became_the_demon;
			DataManager.instance.reportAchievement(type);
		}
		if(DataManager.instance.SomiCostume1)
		{
			type = MbPresent.AchieveType.i_am_fearless;
			DataManager.instance.reportAchievement(type);
		}
		if(DataManager.instance.KimCostume1)
		{
			type = MbPresent.AchieveType.playing_doctor;
			DataManager.instance.reportAchievement(type);
		}
		if(DataManager.instance.SunCostume1)
		{
			type = MbPresent.AchieveType.i_also_used_to_be_a_student;
			DataManager.instance.reportAchievement(type);
		}
	}
	
	/// <summary>
	/// Runs every frame of a run. Each check reports only while GAchReceived for that type is
	/// false, so the enum's integer values must be valid indices into GAchReceived. Distance and
	/// soul thresholds use &gt;=, but score thresholds use &gt;, so a score of exactly 300000 does
	/// not earn novice_in_escape.
	/// </summary>
	public void CheckPlayGoogleMission()
	{
		MbPresent.AchieveType type = MbPresent.AchieveType.NONE;
		
		if(gainedSoul>=100)
		{
			type = MbPresent.AchieveType.soul;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(distance>=500)
		{
			type = MbPresent.AchieveType.novice_runner;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		// Any frame in which gaugeD on MenuControl.i is enabled earns soul_shards. The gauge's
		// state is read directly rather than from a counter in this class.
		if(MenuControl.i.gaugeD.enabled)
		{
			type = MbPresent.AchieveType.soul_shards;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(distance>=1500)
		{
			type = MbPresent.AchieveType.run;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(gainedSoul>=3000)
		{
			type = MbPresent.AchieveType.souls_are_a_good_thing;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(distance>=5000)
		{
			type = MbPresent.AchieveType.athlete;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(distance>=8000)
		{
			type = MbPresent.AchieveType.bronze_medal;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(distance>=10000)
		{
			type = MbPresent.AchieveType.silver_medal;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(distance>=12000)
		{
			type = MbPresent.AchieveType.gold_medal;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(usedBlood>0)
		{
			type = MbPresent.AchieveType.resurrection;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(usedBlood>1)
		{
			type = MbPresent.AchieveType.two_times_resurrection;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(distance>=2500)
		{
			type = MbPresent.AchieveType.steady_run;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		// Each Score() call recomputes and recaches playScore, so within one frame these four
		// calls see the same value.
		if(Score()>300000)
		{
			type = MbPresent.AchieveType.novice_in_escape;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(Score()>500000)
		{
			type = MbPresent.AchieveType.beginning_expert;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(Score()>1000000)
		{
			type = MbPresent.AchieveType.accepted_expert;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
		if(Score()>1500000)
		{
			type = MbPresent.AchieveType.accepted_legend;
			if(!DataManager.instance.GAchReceived[(int)type])
			{
				DataManager.instance.reportAchievement(type);
			}
		}
	}
	
	/// <summary>
	/// Runs the menu achievement checks plus two that rest on lifetime counters loaded by
	/// LoadMissionConditionData, so it must follow LoadData. item_power needs each of the six item
	/// kinds used at least once by any character; gUsedSlow of {0,0,3,0}, for example, satisfies
	/// the slow requirement.
	/// </summary>
	public void CheckGoogleMissionOnStart()
	{
		CheckMenuGoogleMission();
		
		MbPresent.AchieveType type = MbPresent.AchieveType.NONE;
		
		if((gUsedShield[0]>0||gUsedShield[1]>0||gUsedShield[2]>0||gUsedShield[3]>0)
		   &&(gUsedBoost[0]>0||gUsedBoost[1]>0||gUsedBoost[2]>0||gUsedBoost[3]>0)
		   &&(gUsedMagnet[0]>0||gUsedMagnet[1]>0||gUsedMagnet[2]>0||gUsedMagnet[3]>0)
		   &&(gUsedSlow[0]>0||gUsedSlow[1]>0||gUsedSlow[2]>0||gUsedSlow[3]>0)
		   &&(gUsedSoulPlus[0]>0||gUsedSoulPlus[1]>0||gUsedSoulPlus[2]>0||gUsedSoulPlus[3]>0)
		   &&(gUsedScorePlus[0]>0||gUsedScorePlus[1]>0||gUsedScorePlus[2]>0||gUsedScorePlus[3]>0))
		{
			type = MbPresent.AchieveType.item_power;
			DataManager.instance.reportAchievement(type);
		}
		
		// gCatched above 9 means ten or more catches in total.
		if(gCatched>9)
		{
			type = MbPresent.AchieveType.seonyeong_is_weird;
			DataManager.instance.reportAchievement(type);
		}
	}
	
	/// <summary>
	/// Grants the selected character's missions whose conditions come from menu state: upgrade
	/// levels, costumes, slot unlocks and character unlocks. Each test pairs a chapter flag with a
	/// not-yet-done check, so each popup shows once. This method saves nothing itself;
	/// ResetPlayData later calls DataManager.instance.SaveMissionData.
	/// </summary>
	public void AchieveMenuMission()
	{
		switch(this.selectedCharacter)
		{
		case 0:
			// For example, with daraeM12[1] set and Upgrade7[0] at 1, DaraeM[4] turns true and
			// popup (0,4) shows. A later call skips the mission because its flag is now set.
			if(daraeM12[1]&&!DataManager.instance.DaraeM[4]&&DataManager.instance.Upgrade7[0]>0)
			{
				DataManager.instance.DaraeM[4] = true;
				MenuControl.i.PopUpMissionAchieved(0,4);
			}
			if(daraeM12[2]&&!DataManager.instance.DaraeM[7]&&DataManager.instance.Upgrade5[0]>0)
			{
				DataManager.instance.DaraeM[7] = true;
				MenuControl.i.PopUpMissionAchieved(0,7);
			}
			if(daraeM12[3]&&!DataManager.instance.DaraeM[10]&&DataManager.instance.Upgrade3[0]>0)
			{
				DataManager.instance.DaraeM[10] = true;
				MenuControl.i.PopUpMissionAchieved(0,10);
			}
			if(daraeM12[4]&&!DataManager.instance.DaraeM[13]&&DataManager.instance.Upgrade7[0]>2)
			{
				DataManager.instance.DaraeM[13] = true;
				MenuControl.i.PopUpMissionAchieved(0,13);
			}
			// DaraeM[14], [20] and [23] are also checked in AchievePlayMission. The not-yet-done
			// test keeps them from being granted twice.
			if(daraeM12[4]&&!DataManager.instance.DaraeM[14]&&usedBlood>0)
			{
				DataManager.instance.DaraeM[14] = true;
				MenuControl.i.PopUpMissionAchieved(0,14);
			}
			if(daraeM12[5]&&!DataManager.instance.DaraeM[16]&&DataManager.instance.Upgrade5[0]>2)
			{
				DataManager.instance.DaraeM[16] = true;
				MenuControl.i.PopUpMissionAchieved(0,16);
			}
			if(daraeM12[6]&&!DataManager.instance.DaraeM[19]&&DataManager.instance.Upgrade3[0]>2)
			{
				DataManager.instance.DaraeM[19] = true;
				MenuControl.i.PopUpMissionAchieved(0,19);
			}
			if(daraeM12[6]&&!DataManager.instance.DaraeM[20]&&usedBlood>1)
			{
				DataManager.instance.DaraeM[20] = true;
				MenuControl.i.PopUpMissionAchieved(0,20);
			}
			if(daraeM12[7]&&!DataManager.instance.DaraeM[22]&&DataManager.instance.Upgrade7[0]>4)
			{
				DataManager.instance.DaraeM[22] = true;
				MenuControl.i.PopUpMissionAchieved(0,22);
			}
			if(daraeM12[7]&&!DataManager.instance.DaraeM[23]&&usedBlood>2)
			{
				DataManager.instance.DaraeM[23] = true;
				MenuControl.i.PopUpMissionAchieved(0,23);
			}
			// DaraeM[24] needs either slot 2 or slot 3 unlocked, while DaraeM[31] below needs
			// both.
			if(daraeM12[7]&&!DataManager.instance.DaraeM[24])
			{
				if(DataManager.instance.Slot2Unlock||DataManager.instance.Slot3Unlock)
				{
					DataManager.instance.DaraeM[24] = true;
					MenuControl.i.PopUpMissionAchieved(0,24);
				}
			}
			if(daraeM12[8]&&!DataManager.instance.DaraeM[27]&&DataManager.instance.Upgrade5[0]>4)
			{
				DataManager.instance.DaraeM[27] = true;
				MenuControl.i.PopUpMissionAchieved(0,27);
			}
			if(daraeM12[9]&&!DataManager.instance.DaraeM[28]&&DataManager.instance.Upgrade3[0]>4)
			{
				DataManager.instance.DaraeM[28] = true;
				MenuControl.i.PopUpMissionAchieved(0,28);
			}
			if(daraeM12[9]&&!DataManager.instance.DaraeM[30]&&DataManager.instance.DaraeCostume1)
			{
				DataManager.instance.DaraeM[30] = true;
				MenuControl.i.PopUpMissionAchieved(0,30);
			}
			if(daraeM12[10]&&!DataManager.instance.DaraeM[31]&&DataManager.instance.Slot2Unlock&&DataManager.instance.Slot3Unlock)
			{
				DataManager.instance.DaraeM[31] = true;
				MenuControl.i.PopUpMissionAchieved(0,31);
			}
			break;
		case 1:
			// SomiM[0] has no chapter gate, because chapter 0 missions need no earlier chapter. It
			// is also checked during play.
			if(!DataManager.instance.SomiM[0]&&catched>0)
			{
				DataManager.instance.SomiM[0] = true;
				MenuControl.i.PopUpMissionAchieved(1,0);
			}
			if(somiM12[0]&&!DataManager.instance.SomiM[3]&&DataManager.instance.Upgrade1[1]>0)
			{
				DataManager.instance.SomiM[3] = true;
				MenuControl.i.PopUpMissionAchieved(1,3);
			}
			if(somiM12[1]&&!DataManager.instance.SomiM[6]&&DataManager.instance.Upgrade4[1]>0)
			{
				DataManager.instance.SomiM[6] = true;
				MenuControl.i.PopUpMissionAchieved(1,6);
			}
			if(somiM12[2]&&!DataManager.instance.SomiM[9]&&DataManager.instance.Upgrade6[1]>0)
			{
				DataManager.instance.SomiM[9] = true;
				MenuControl.i.PopUpMissionAchieved(1,9);
			}
			if(somiM12[3]&&!DataManager.instance.SomiM[12]&&DataManager.instance.Upgrade1[1]>2)
			{
				DataManager.instance.SomiM[12] = true;
				MenuControl.i.PopUpMissionAchieved(1,12);
			}
			if(somiM12[4]&&!DataManager.instance.SomiM[15]&&DataManager.instance.Upgrade4[1]>2)
			{
				DataManager.instance.SomiM[15] = true;
				MenuControl.i.PopUpMissionAchieved(1,15);
			}
			if(somiM12[5]&&!DataManager.instance.SomiM[18]&&DataManager.instance.Upgrade6[1]>2)
			{
				DataManager.instance.SomiM[18] = true;
				MenuControl.i.PopUpMissionAchieved(1,18);
			}
			if(somiM12[6]&&!DataManager.instance.SomiM[21]&&DataManager.instance.Upgrade1[1]>4)
			{
				DataManager.instance.SomiM[21] = true;
				MenuControl.i.PopUpMissionAchieved(1,21);
			}
			if(somiM12[7]&&!DataManager.instance.SomiM[24]&&DataManager.instance.Upgrade4[1]>4)
			{
				DataManager.instance.SomiM[24] = true;
				MenuControl.i.PopUpMissionAchieved(1,24);
			}
			if(somiM12[8]&&!DataManager.instance.SomiM[27]&&DataManager.instance.Upgrade6[1]>4)
			{
				DataManager.instance.SomiM[27] = true;
				MenuControl.i.PopUpMissionAchieved(1,27);
			}
			if(somiM12[9]&&!DataManager.instance.SomiM[31]&&DataManager.instance.SomiCostume1)
			{
				DataManager.instance.SomiM[31] = true;
				MenuControl.i.PopUpMissionAchieved(1,31);
			}
			break;
		case 2:
			if(kimM12[0]&&!DataManager.instance.KimM[3]&&DataManager.instance.Upgrade2[2]>0)
			{
				DataManager.instance.KimM[3] = true;
				MenuControl.i.PopUpMissionAchieved(2,3);
			}
			if(kimM12[1]&&!DataManager.instance.KimM[6]&&DataManager.instance.Upgrade3[2]>0)
			{
				DataManager.instance.KimM[6] = true;
				MenuControl.i.PopUpMissionAchieved(2,6);
			}
			if(kimM12[2]&&!DataManager.instance.KimM[9]&&DataManager.instance.Upgrade7[2]>0)
			{
				DataManager.instance.KimM[9] = true;
				MenuControl.i.PopUpMissionAchieved(2,9);
			}
			if(kimM12[3]&&!DataManager.instance.KimM[12]&&DataManager.instance.Upgrade2[2]>2)
			{
				DataManager.instance.KimM[12] = true;
				MenuControl.i.PopUpMissionAchieved(2,12);
			}
			if(kimM12[4]&&!DataManager.instance.KimM[15]&&DataManager.instance.Upgrade3[2]>2)
			{
				DataManager.instance.KimM[15] = true;
				MenuControl.i.PopUpMissionAchieved(2,15);
			}
			if(kimM12[5]&&!DataManager.instance.KimM[18]&&DataManager.instance.Upgrade7[2]>2)
			{
				DataManager.instance.KimM[18] = true;
				MenuControl.i.PopUpMissionAchieved(2,18);
			}
			if(kimM12[6]&&!DataManager.instance.KimM[21]&&DataManager.instance.Upgrade2[2]>4)
			{
				DataManager.instance.KimM[21] = true;
				MenuControl.i.PopUpMissionAchieved(2,21);
			}
			if(kimM12[7]&&!DataManager.instance.KimM[24]&&DataManager.instance.Upgrade3[2]>4)
			{
				DataManager.instance.KimM[24] = true;
				MenuControl.i.PopUpMissionAchieved(2,24);
			}
			if(kimM12[8]&&!DataManager.instance.KimM[27]&&DataManager.instance.Upgrade7[2]>4)
			{
				DataManager.instance.KimM[27] = true;
				MenuControl.i.PopUpMissionAchieved(2,27);
			}
			if(kimM12[9]&&!DataManager.instance.KimM[31]&&DataManager.instance.KimCostume1)
			{
				DataManager.instance.KimM[31] = true;
				MenuControl.i.PopUpMissionAchieved(2,31);
			}
			break;
		case 3:
			if(sunM12[0]&&!DataManager.instance.SunM[3]&&DataManager.instance.Upgrade1[3]>0)
			{
				DataManager.instance.SunM[3] = true;
				MenuControl.i.PopUpMissionAchieved(3,3);
			}
			if(sunM12[1]&&!DataManager.instance.SunM[6]&&DataManager.instance.Upgrade4[3]>0)
			{
				DataManager.instance.SunM[6] = true;
				MenuControl.i.PopUpMissionAchieved(3,6);
			}
			if(sunM12[2]&&!DataManager.instance.SunM[9]&&DataManager.instance.Upgrade5[3]>0)
			{
				DataManager.instance.SunM[9] = true;
				MenuControl.i.PopUpMissionAchieved(3,9);
			}
			if(sunM12[3]&&!DataManager.instance.SunM[12]&&DataManager.instance.Upgrade1[3]>2)
			{
				DataManager.instance.SunM[12] = true;
				MenuControl.i.PopUpMissionAchieved(3,12);
			}
			if(sunM12[4]&&!DataManager.instance.SunM[15]&&DataManager.instance.Upgrade4[3]>2)
			{
				DataManager.instance.SunM[15] = true;
				MenuControl.i.PopUpMissionAchieved(3,15);
			}
			if(sunM12[5]&&!DataManager.instance.SunM[18]&&DataManager.instance.Upgrade5[3]>2)
			{
				DataManager.instance.SunM[18] = true;
				MenuControl.i.PopUpMissionAchieved(3,18);
			}
			if(sunM12[6]&&!DataManager.instance.SunM[21]&&DataManager.instance.Upgrade1[3]>4)
			{
				DataManager.instance.SunM[21] = true;
				MenuControl.i.PopUpMissionAchieved(3,21);
			}
			if(sunM12[7]&&!DataManager.instance.SunM[24]&&DataManager.instance.Upgrade4[3]>4)
			{
				DataManager.instance.SunM[24] = true;
				MenuControl.i.PopUpMissionAchieved(3,24);
			}
			if(sunM12[8]&&!DataManager.instance.SunM[27]&&DataManager.instance.Upgrade3[3]>4)
			{
				DataManager.instance.SunM[27] = true;
				MenuControl.i.PopUpMissionAchieved(3,27);
			}
			if(sunM12[9]&&!DataManager.instance.SunM[31]&&DataManager.instance.SunCostume1)
			{
				DataManager.instance.SunM[31] = true;
				MenuControl.i.PopUpMissionAchieved(3,31);
			}
			break;
		}
		
		// These three unlock missions run for any selected character. Unlocking Somi, Kim or Sun
		// therefore completes the previous character's mission even while another character is
		// selected.
		if(daraeM12[10]&&!DataManager.instance.DaraeM[33]&&DataManager.instance.SomiUnlocked)
		{
			DataManager.instance.DaraeM[33] = true;
			MenuControl.i.PopUpMissionAchieved(0,33);
		}
		if(somiM12[10]&&!DataManager.instance.SomiM[35]&&DataManager.instance.KimUnlocked)
		{
			DataManager.instance.SomiM[35] = true;
			MenuControl.i.PopUpMissionAchieved(1,35);
		}
		if(kimM12[10]&&!DataManager.instance.KimM[35]&&DataManager.instance.SunUnlocked)
		{	
			DataManager.instance.KimM[35] = true;
			MenuControl.i.PopUpMissionAchieved(2,35);
		}
	}
	
	/// <summary>
	/// Called every frame of a run, it grants the selected character's missions from per-run values
	/// and lifetime counters. The per-run values are souls, distance, score, items and gauges. It
	/// does not recompute chapter flags, so finishing a chapter's three missions mid-run opens the
	/// next chapter only after CheckStoryMission runs again.
	/// </summary>
	public void AchievePlayMission()
	{
		switch(this.selectedCharacter)
		{
		case 0:
			// DaraeM[0] follows TutorialPassed. The tutorial achievement is reported only if not
			// yet received, and TutorialPassed is written through ES2 at once, unlike the mission
			// flags.
			if(!DataManager.instance.DaraeM[0]&&DataManager.instance.TutorialPassed)
			{
				DataManager.instance.DaraeM[0] = true;
				MbPresent.AchieveType type = MbPresent.AchieveType.do_you_understand_the_game;
				if(!DataManager.instance.GAchReceived[(int)type])
				{
					DataManager.instance.reportAchievement(type);
					DataManager.instance.TutorialPassed = true;
					DataManager.instance.GGcEventReceiver = this.gameObject;
				}
				MenuControl.i.PopUpMissionAchieved(0,0);
				ES2.Save<bool>(DataManager.instance.TutorialPassed, "Gamedata.txt?tag=tutorialpassed");
			}
			if(daraeM12[0]&&!DataManager.instance.DaraeM[1]&&gainedSoul>=100)
			{
				DataManager.instance.DaraeM[1] = true;
				MenuControl.i.PopUpMissionAchieved(0,1);
			}
			if(daraeM12[0]&&!DataManager.instance.DaraeM[2]&&MenuControl.i.gaugeA.enabled)
			{
				DataManager.instance.DaraeM[2] = true;
				MenuControl.i.PopUpMissionAchieved(0,2);
			}
			if(daraeM12[0]&&!DataManager.instance.DaraeM[3]&&distance>=500)
			{
				DataManager.instance.DaraeM[3] = true;
				MenuControl.i.PopUpMissionAchieved(0,3);
			}
			if(daraeM12[1]&&!DataManager.instance.DaraeM[5]&&MenuControl.i.gaugeB.enabled)
			{
				DataManager.instance.DaraeM[5] = true;
				MenuControl.i.PopUpMissionAchieved(0,5);
			}
			if(daraeM12[1]&&!DataManager.instance.DaraeM[6]&&distance>=1000)
			{
				DataManager.instance.DaraeM[6] = true;
				MenuControl.i.PopUpMissionAchieved(0,6);
			}
			if(daraeM12[2]&&!DataManager.instance.DaraeM[8]&&gainedSoul>=500)
			{
				DataManager.instance.DaraeM[8] = true;
				MenuControl.i.PopUpMissionAchieved(0,8);
			}
			if(daraeM12[2]&&!DataManager.instance.DaraeM[9]&&MenuControl.i.gaugeC.enabled)
			{
				DataManager.instance.DaraeM[9] = true;
				MenuControl.i.PopUpMissionAchieved(0,9);
			}
			if(daraeM12[3]&&!DataManager.instance.DaraeM[11]&&distance>=1500)
			{
				DataManager.instance.DaraeM[11] = true;
				MenuControl.i.PopUpMissionAchieved(0,11);
			}
			// usedShield[0] is Darae's lifetime count, so a shield used in any earlier saved run
			// also satisfies this mission.
			if(daraeM12[3]&&!DataManager.instance.DaraeM[12]&&usedShield[0]>0)
			{
				DataManager.instance.DaraeM[12] = true;
				MenuControl.i.PopUpMissionAchieved(0,12);
			}
			if(daraeM12[4]&&!DataManager.instance.DaraeM[14]&&usedBlood>0)
			{
				DataManager.instance.DaraeM[14] = true;
				MenuControl.i.PopUpMissionAchieved(0,14);
			}
			if(daraeM12[4]&&!DataManager.instance.DaraeM[15]&&usedMagnet[0]>0)
			{
				DataManager.instance.DaraeM[15] = true;
				MenuControl.i.PopUpMissionAchieved(0,15);
			}
			if(daraeM12[5]&&!DataManager.instance.DaraeM[17]&&gainedSoul>=1000)
			{
				DataManager.instance.DaraeM[17] = true;
				MenuControl.i.PopUpMissionAchieved(0,17);
			}
			if(daraeM12[5]&&!DataManager.instance.DaraeM[18]&&usedBoost[0]>0)
			{
				DataManager.instance.DaraeM[18] = true;
				MenuControl.i.PopUpMissionAchieved(0,18);
			}
			if(daraeM12[6]&&!DataManager.instance.DaraeM[20]&&usedBlood>1)
			{
				DataManager.instance.DaraeM[20] = true;
				MenuControl.i.PopUpMissionAchieved(0,20);
			}
			// playScore is the value cached by the last Score() call, and Update makes that call
			// after this method.
			if(daraeM12[6]&&!DataManager.instance.DaraeM[21]&&playScore>=50000)
			{
				DataManager.instance.DaraeM[21] = true;
				MenuControl.i.PopUpMissionAchieved(0,21);
			}
			if(daraeM12[7]&&!DataManager.instance.DaraeM[23]&&usedBlood>2)
			{
				DataManager.instance.DaraeM[23] = true;
				MenuControl.i.PopUpMissionAchieved(0,23);
			}
			// Needs at least two equipped items and exactly two used in the run.
			if(daraeM12[8]&&!DataManager.instance.DaraeM[25]&&itemsEquipped>1&&itemsUsed==2)
			{
				DataManager.instance.DaraeM[25] = true;
				MenuControl.i.PopUpMissionAchieved(0,25);
			}
			if(daraeM12[8]&&!DataManager.instance.DaraeM[26]&&playScore>=100000)
			{
				DataManager.instance.DaraeM[26] = true;
				MenuControl.i.PopUpMissionAchieved(0,26);
			}
			if(daraeM12[9]&&!DataManager.instance.DaraeM[29]&&playScore>=150000)
			{
				DataManager.instance.DaraeM[29] = true;
				MenuControl.i.PopUpMissionAchieved(0,29);
			}
			if(daraeM12[10]&&!DataManager.instance.DaraeM[32]&&playScore>=300000)
			{
				DataManager.instance.DaraeM[32] = true;
				MenuControl.i.PopUpMissionAchieved(0,32);
			}
			break;
		case 1:
			if(!DataManager.instance.SomiM[0]&&catched>0)
			{
				DataManager.instance.SomiM[0] = true;
				MenuControl.i.PopUpMissionAchieved(1,0);
			}
			if(!DataManager.instance.SomiM[1]&&gainedSoul>=500)
			{
				DataManager.instance.SomiM[1] = true;
				MenuControl.i.PopUpMissionAchieved(1,1);
			}
			// Index 1 of each counter is Somi's. avoidedShutter[1]>1 needs at least two shutters
			// avoided, counted across saved runs.
			if(!DataManager.instance.SomiM[2]&&avoidedShutter[1]>1)
			{
				DataManager.instance.SomiM[2] = true;
				MenuControl.i.PopUpMissionAchieved(1,2);
			}
			if(somiM12[0]&&!DataManager.instance.SomiM[4]&&dieByShutter[1]>0)
			{
				DataManager.instance.SomiM[4] = true;
				MenuControl.i.PopUpMissionAchieved(1,4);
			}
			if(somiM12[0]&&!DataManager.instance.SomiM[5]&&gainedSoul>=1000)
			{
				DataManager.instance.SomiM[5] = true;
				MenuControl.i.PopUpMissionAchieved(1,5);
			}
			if(somiM12[1]&&!DataManager.instance.SomiM[7]&&dieByEasel[1]>0)
			{
				DataManager.instance.SomiM[7] = true;
				MenuControl.i.PopUpMissionAchieved(1,7);
			}
			if(somiM12[1]&&!DataManager.instance.SomiM[8]&&gainedSoul>=1500)
			{
				DataManager.instance.SomiM[8] = true;
				MenuControl.i.PopUpMissionAchieved(1,8);
			}
			if(somiM12[2]&&!DataManager.instance.SomiM[10]&&avoidedPot[1]>2)
			{
				DataManager.instance.SomiM[10] = true;
				MenuControl.i.PopUpMissionAchieved(1,10);
			}
			if(somiM12[2]&&!DataManager.instance.SomiM[11]&&usedSlow[1]>0)
			{
				DataManager.instance.SomiM[11] = true;
				MenuControl.i.PopUpMissionAchieved(1,11);
			}
			if(somiM12[3]&&!DataManager.instance.SomiM[13]&&avoidedStove[1]>4)
			{
				DataManager.instance.SomiM[13] = true;
				MenuControl.i.PopUpMissionAchieved(1,13);
			}
			if(somiM12[3]&&!DataManager.instance.SomiM[14]&&distance>=1500)
			{
				DataManager.instance.SomiM[14] = true;
				MenuControl.i.PopUpMissionAchieved(1,14);
			}
			if(somiM12[4]&&!DataManager.instance.SomiM[16]&&usedSoulPlus[1]>0)
			{
				DataManager.instance.SomiM[16] = true;
				MenuControl.i.PopUpMissionAchieved(1,16);
			}
			if(somiM12[4]&&!DataManager.instance.SomiM[17]&&distance>=2000)
			{
				DataManager.instance.SomiM[17] = true;
				MenuControl.i.PopUpMissionAchieved(1,17);
			}
			if(somiM12[5]&&!DataManager.instance.SomiM[19]&&usedScorePlus[1]>0)
			{
				DataManager.instance.SomiM[19] = true;
				MenuControl.i.PopUpMissionAchieved(1,19);
			}
			if(somiM12[5]&&!DataManager.instance.SomiM[20]&&MenuControl.i.gaugeD.enabled)
			{
				DataManager.instance.SomiM[20] = true;
				MenuControl.i.PopUpMissionAchieved(1,20);
			}
			if(somiM12[6]&&!DataManager.instance.SomiM[22]&&distance>=2500)
			{
				DataManager.instance.SomiM[22] = true;
				MenuControl.i.PopUpMissionAchieved(1,22);
			}
			if(somiM12[6]&&!DataManager.instance.SomiM[23]&&gainedItem6>0)
			{
				DataManager.instance.SomiM[23] = true;
				MenuControl.i.PopUpMissionAchieved(1,23);
			}
			if(somiM12[7]&&!DataManager.instance.SomiM[25]&&gainedItem3>0)
			{
				DataManager.instance.SomiM[25] = true;
				MenuControl.i.PopUpMissionAchieved(1,25);
			}
			if(somiM12[7]&&!DataManager.instance.SomiM[26]&&playScore>=60000)
			{
				DataManager.instance.SomiM[26] = true;
				MenuControl.i.PopUpMissionAchieved(1,26);
			}
			if(somiM12[8]&&!DataManager.instance.SomiM[28]&&distanceWith4Gauges>500)
			{
				DataManager.instance.SomiM[28] = true;
				MenuControl.i.PopUpMissionAchieved(1,28);
			}
			if(somiM12[8]&&!DataManager.instance.SomiM[29]&&playScore>=120000)
			{
				DataManager.instance.SomiM[29] = true;
				MenuControl.i.PopUpMissionAchieved(1,29);
			}
			if(somiM12[9]&&!DataManager.instance.SomiM[30]&&gainedItem5>0)
			{
				DataManager.instance.SomiM[30] = true;
				MenuControl.i.PopUpMissionAchieved(1,30);
			}
			if(somiM12[9]&&!DataManager.instance.SomiM[32]&&playScore>=180000)
			{
				DataManager.instance.SomiM[32] = true;
				MenuControl.i.PopUpMissionAchieved(1,32);
			}
			if(somiM12[10]&&!DataManager.instance.SomiM[33]&&distanceWith4Gauges>600)
			{
				DataManager.instance.SomiM[33] = true;
				MenuControl.i.PopUpMissionAchieved(1,33);
			}
			if(somiM12[10]&&!DataManager.instance.SomiM[34]&&playScore>=360000)
			{
				DataManager.instance.SomiM[34] = true;
				MenuControl.i.PopUpMissionAchieved(1,34);
			}
			break;
		case 2:
			// Kim's missions read index 2 of the counters. For example, dieByDesk[2]>1 needs two
			// or more deaths by desk.
			if(!DataManager.instance.KimM[0]&&dieByDesk[2]>1)
			{
				DataManager.instance.KimM[0] = true;
				MenuControl.i.PopUpMissionAchieved(2,0);
			}
			if(!DataManager.instance.KimM[1]&&dieByPot[2]>1)
			{
				DataManager.instance.KimM[1] = true;
				MenuControl.i.PopUpMissionAchieved(2,1);
			}
			if(!DataManager.instance.KimM[2]&&gainedSoul>=1000)
			{
				DataManager.instance.KimM[2] = true;
				MenuControl.i.PopUpMissionAchieved(2,2);
			}
			if(kimM12[0]&&!DataManager.instance.KimM[4]&&dieByFall[2]>1)
			{
				DataManager.instance.KimM[4] = true;
				MenuControl.i.PopUpMissionAchieved(2,4);
			}
			if(kimM12[0]&&!DataManager.instance.KimM[5]&&gainedSoul>=1500)
			{
				DataManager.instance.KimM[5] = true;
				MenuControl.i.PopUpMissionAchieved(2,5);
			}
			if(kimM12[1]&&!DataManager.instance.KimM[7]&&gainedSoul>=2000)
			{
				DataManager.instance.KimM[7] = true;
				MenuControl.i.PopUpMissionAchieved(2,7);
			}
			if(kimM12[1]&&!DataManager.instance.KimM[8]&&avoidedStatue[2]>2)
			{
				DataManager.instance.KimM[8] = true;
				MenuControl.i.PopUpMissionAchieved(2,8);
			}
			if(kimM12[2]&&!DataManager.instance.KimM[10]&&avoidedRoot[2]>2)
			{
				DataManager.instance.KimM[10] = true;
				MenuControl.i.PopUpMissionAchieved(2,10);
			}
			if(kimM12[2]&&!DataManager.instance.KimM[11]&&usedShield[2]>1)
			{
				DataManager.instance.KimM[11] = true;
				MenuControl.i.PopUpMissionAchieved(2,11);
			}
			if(kimM12[3]&&!DataManager.instance.KimM[13]&&avoidedOrgan[2]>2)
			{
				DataManager.instance.KimM[13] = true;
				MenuControl.i.PopUpMissionAchieved(2,13);
			}
			if(kimM12[3]&&!DataManager.instance.KimM[14]&&usedBoost[2]>1)
			{
				DataManager.instance.KimM[14] = true;
				MenuControl.i.PopUpMissionAchieved(2,14);
			}
			if(kimM12[4]&&!DataManager.instance.KimM[16]&&usedMagnet[2]>1)
			{
				DataManager.instance.KimM[16] = true;
				MenuControl.i.PopUpMissionAchieved(2,16);
			}
			if(kimM12[4]&&!DataManager.instance.KimM[17]&&gainedItem1>1)
			{
				DataManager.instance.KimM[17] = true;
				MenuControl.i.PopUpMissionAchieved(2,17);
			}
			if(kimM12[5]&&!DataManager.instance.KimM[19]&&gainedItem3>1)
			{
				DataManager.instance.KimM[19] = true;
				MenuControl.i.PopUpMissionAchieved(2,19);
			}
			if(kimM12[5]&&!DataManager.instance.KimM[20]&&distance>=2500)
			{
				DataManager.instance.KimM[20] = true;
				MenuControl.i.PopUpMissionAchieved(2,20);
			}
			if(kimM12[6]&&!DataManager.instance.KimM[22]&&gainedItem2>1)
			{
				DataManager.instance.KimM[22] = true;
				MenuControl.i.PopUpMissionAchieved(2,22);
			}
			if(kimM12[6]&&!DataManager.instance.KimM[23]&&distance>=3000)
			{
				DataManager.instance.KimM[23] = true;
				MenuControl.i.PopUpMissionAchieved(2,23);
			}
			if(kimM12[7]&&!DataManager.instance.KimM[25]&&distance>=3500)
			{
				DataManager.instance.KimM[25] = true;
				MenuControl.i.PopUpMissionAchieved(2,25);
			}
			if(kimM12[7]&&!DataManager.instance.KimM[26]&&playScore>=80000)
			{
				DataManager.instance.KimM[26] = true;
				MenuControl.i.PopUpMissionAchieved(2,26);
			}
			if(kimM12[8]&&!DataManager.instance.KimM[28]&&distanceWith4Gauges>600)
			{
				DataManager.instance.KimM[28] = true;
				MenuControl.i.PopUpMissionAchieved(2,28);
			}
			if(kimM12[8]&&!DataManager.instance.KimM[29]&&playScore>=160000)
			{
				DataManager.instance.KimM[29] = true;
				MenuControl.i.PopUpMissionAchieved(2,29);
			}
			if(kimM12[9]&&!DataManager.instance.KimM[30]&&distanceWith4Gauges>700)
			{
				DataManager.instance.KimM[30] = true;
				MenuControl.i.PopUpMissionAchieved(2,30);
			}
			if(kimM12[9]&&!DataManager.instance.KimM[32]&&playScore>=320000)
			{
				DataManager.instance.KimM[32] = true;
				MenuControl.i.PopUpMissionAchieved(2,32);
			}
			if(kimM12[10]&&!DataManager.instance.KimM[33]&&distanceWith4Gauges>800)
			{
				DataManager.instance.KimM[33] = true;
				MenuControl.i.PopUpMissionAchieved(2,33);
			}
			if(kimM12[10]&&!DataManager.instance.KimM[34]&&playScore>=600000)
			{
				DataManager.instance.KimM[34] = true;
				MenuControl.i.PopUpMissionAchieved(2,34);
			}
			break;
		case 3:
			// Sun's counters are index 3. For example, dieByStove[3]>2 needs three or more deaths
			// by stove.
			if(!DataManager.instance.SunM[0]&&dieByStove[3]>2)
			{
				DataManager.instance.SunM[0] = true;
				MenuControl.i.PopUpMissionAchieved(3,0);
			}
			if(!DataManager.instance.SunM[1]&&dieByOrgan[3]>2)
			{
				DataManager.instance.SunM[1] = true;
				MenuControl.i.PopUpMissionAchieved(3,1);
			}
			if(!DataManager.instance.SunM[2]&&gainedSoul>=1500)
			{
				DataManager.instance.SunM[2] = true;
				MenuControl.i.PopUpMissionAchieved(3,2);
			}
			if(sunM12[0]&&!DataManager.instance.SunM[4]&&dieByLight[3]>2)
			{
				DataManager.instance.SunM[4] = true;
				MenuControl.i.PopUpMissionAchieved(3,4);
			}
			if(sunM12[0]&&!DataManager.instance.SunM[5]&&gainedSoul>=2000)
			{
				DataManager.instance.SunM[5] = true;
				MenuControl.i.PopUpMissionAchieved(3,5);
			}
			if(sunM12[1]&&!DataManager.instance.SunM[7]&&gainedSoul>=2500)
			{
				DataManager.instance.SunM[7] = true;
				MenuControl.i.PopUpMissionAchieved(3,7);
			}
			if(sunM12[1]&&!DataManager.instance.SunM[8]&&avoidedEasel[3]>4)
			{
				DataManager.instance.SunM[8] = true;
				MenuControl.i.PopUpMissionAchieved(3,8);
			}
			if(sunM12[2]&&!DataManager.instance.SunM[10]&&avoidedDesk[3]>4)
			{
				DataManager.instance.SunM[10] = true;
				MenuControl.i.PopUpMissionAchieved(3,10);
			}
			if(sunM12[2]&&!DataManager.instance.SunM[11]&&usedSlow[3]>1)
			{
				DataManager.instance.SunM[11] = true;
				MenuControl.i.PopUpMissionAchieved(3,11);
			}
			if(sunM12[3]&&!DataManager.instance.SunM[13]&&avoidedLight[3]>4)
			{
				DataManager.instance.SunM[13] = true;
				MenuControl.i.PopUpMissionAchieved(3,13);
			}
			if(sunM12[3]&&!DataManager.instance.SunM[14]&&usedSoulPlus[3]>1)
			{
				DataManager.instance.SunM[14] = true;
				MenuControl.i.PopUpMissionAchieved(3,14);
			}
			if(sunM12[4]&&!DataManager.instance.SunM[16]&&usedScorePlus[3]>1)
			{
				DataManager.instance.SunM[16] = true;
				MenuControl.i.PopUpMissionAchieved(3,16);
			}
			if(sunM12[4]&&!DataManager.instance.SunM[17]&&gainedItem5>2)
			{
				DataManager.instance.SunM[17] = true;
				MenuControl.i.PopUpMissionAchieved(3,17);
			}
			if(sunM12[5]&&!DataManager.instance.SunM[19]&&gainedItem4>2)
			{
				DataManager.instance.SunM[19] = true;
				MenuControl.i.PopUpMissionAchieved(3,19);
			}
			if(sunM12[5]&&!DataManager.instance.SunM[20]&&distance>=3500)
			{
				DataManager.instance.SunM[20] = true;
				MenuControl.i.PopUpMissionAchieved(3,20);
			}
			if(sunM12[6]&&!DataManager.instance.SunM[22]&&gainedItem6>2)
			{
				DataManager.instance.SunM[22] = true;
				MenuControl.i.PopUpMissionAchieved(3,22);
			}
			if(sunM12[6]&&!DataManager.instance.SunM[23]&&distance>=4000)
			{
				DataManager.instance.SunM[23] = true;
				MenuControl.i.PopUpMissionAchieved(3,23);
			}
			if(sunM12[7]&&!DataManager.instance.SunM[25]&&distance>=4500)
			{
				DataManager.instance.SunM[25] = true;
				MenuControl.i.PopUpMissionAchieved(3,25);
			}
			if(sunM12[7]&&!DataManager.instance.SunM[26]&&playScore>=100000)
			{
				DataManager.instance.SunM[26] = true;
				MenuControl.i.PopUpMissionAchieved(3,26);
			}
			if(sunM12[8]&&!DataManager.instance.SunM[28]&&distanceWith4Gauges>800)
			{
				DataManager.instance.SunM[28] = true;
				MenuControl.i.PopUpMissionAchieved(3,28);
			}
			if(sunM12[8]&&!DataManager.instance.SunM[29]&&playScore>=200000)
			{
				DataManager.instance.SunM[29] = true;
				MenuControl.i.PopUpMissionAchieved(3,29);
			}
			if(sunM12[9]&&!DataManager.instance.SunM[30]&&distanceWith4Gauges>900)
			{
				DataManager.instance.SunM[30] = true;
				MenuControl.i.PopUpMissionAchieved(3,30);
			}
			if(sunM12[9]&&!DataManager.instance.SunM[32]&&playScore>=500000)
			{
				DataManager.instance.SunM[32] = true;
				MenuControl.i.PopUpMissionAchieved(3,32);
			}
			if(sunM12[10]&&!DataManager.instance.SunM[33]&&distanceWith4Gauges>1000)
			{
				DataManager.instance.SunM[33] = true;
				MenuControl.i.PopUpMissionAchieved(3,33);
			}
			if(sunM12[10]&&!DataManager.instance.SunM[34]&&playScore>=1000000)
			{
				DataManager.instance.SunM[34] = true;
				MenuControl.i.PopUpMissionAchieved(3,34);
			}
			// SunM[35] also depends on the equipped costume: selectedCostume[3] must be 1 and
			// distanceWith4Gauges must be above 2000.
			if(sunM12[10]&&!DataManager.instance.SunM[35]&&selectedCostume[3]==1&&distanceWith4Gauges>2000)
			{
				DataManager.instance.SunM[35] = true;
				MenuControl.i.PopUpMissionAchieved(3,35);
			}
			break;
		}
	}
	
	public string CheckEvent()
	{
		if((System.DateTime.Today.Year==2015&&System.DateTime.Today.Month==2&&System.DateTime.Today.Day>15)
		   ||(System.DateTime.Today.Year==2015&&System.DateTime.Today.Month==3&&System.DateTime.Today.Day<16))
		{//2015.2.16~2015.3.15
			return "Nothing";
		}
		else return "Nothing";
	}
	
	/// <summary>
	/// Writes each option under its own tag in Gamedata.txt through ES2. LoadOptionData reads the
	/// same tags back.
	/// </summary>
	public void SaveOptionData()
	{
		ES2.Save<float>(this.tiltSensitivity, "Gamedata.txt?tag=tiltsensitivity");
		ES2.Save<bool>(this.bgmOn, "Gamedata.txt?tag=bgmon");
		ES2.Save<bool>(this.soundOn, "Gamedata.txt?tag=soundon");
		ES2.Save<bool>(this.vibrationOn, "Gamedata.txt?tag=vibrationon");
		ES2.Save<bool>(this.tutorialOn, "Gamedata.txt?tag=tutorialon");
		ES2.Save<bool>(this.pushOn, "Gamedata.txt?tag=pushon");
	}
	
	public void SaveNoticeData()
	{
		ES2.Save<bool>(MenuControl.i.noticeSeolShowed, "Gamedata.txt?tag=noticeSeol");
	}
	
	/// <summary>
	/// Persists the lifetime counters. Each tag must match LoadMissionConditionData exactly, or a
	/// value saved here is never read back.
	/// </summary>
	public void SaveMissionConditionData()
	{
		ES2.Save<int>(this.gUsedShield, "Gamedata.txt?tag=gusedshield");
		ES2.Save<int>(this.gUsedBoost, "Gamedata.txt?tag=gusedboost");
		ES2.Save<int>(this.gUsedMagnet, "Gamedata.txt?tag=gusedmagnet");
		ES2.Save<int>(this.gUsedSlow, "Gamedata.txt?tag=gusedslow");
		ES2.Save<int>(this.gUsedSoulPlus, "Gamedata.txt?tag=gusedsoulplus");
		ES2.Save<int>(this.gUsedScorePlus, "Gamedata.txt?tag=gusedscoreplus");
		
		ES2.Save<int>(this.usedShield, "Gamedata.txt?tag=usedshield");
		ES2.Save<int>(this.usedBoost, "Gamedata.txt?tag=usedboost");
		ES2.Save<int>(this.usedMagnet, "Gamedata.txt?tag=usedmagnet");
		ES2.Save<int>(this.usedSlow, "Gamedata.txt?tag=usedslow");
		ES2.Save<int>(this.usedSoulPlus, "Gamedata.txt?tag=usedsoulplus");
		ES2.Save<int>(this.usedScorePlus, "Gamedata.txt?tag=usedscoreplus");
		
		ES2.Save<int>(this.avoidedShutter, "Gamedata.txt?tag=avoidedshutter");
		ES2.Save<int>(this.avoidedPot, "Gamedata.txt?tag=avoidedpot");
		ES2.Save<int>(this.avoidedStove, "Gamedata.txt?tag=avoidedstove");
		ES2.Save<int>(this.avoidedStatue, "Gamedata.txt?tag=avoidedstatue");
		ES2.Save<int>(this.avoidedRoot, "Gamedata.txt?tag=avoidedroot");
		ES2.Save<int>(this.avoidedOrgan, "Gamedata.txt?tag=avoidedorgan");
		ES2.Save<int>(this.avoidedEasel, "Gamedata.txt?tag=avoidedeasel");
		ES2.Save<int>(this.avoidedDesk, "Gamedata.txt?tag=avoideddesk");
		ES2.Save<int>(this.avoidedLight, "Gamedata.txt?tag=avoidedlight");
		
		ES2.Save<int>(this.dieByShutter, "Gamedata.txt?tag=diebyshutter");
		ES2.Save<int>(this.dieByEasel, "Gamedata.txt?tag=diebyeasel");
		ES2.Save<int>(this.dieByDesk, "Gamedata.txt?tag=diebydesk");
		ES2.Save<int>(this.dieByPot, "Gamedata.txt?tag=diebypot");
		ES2.Save<int>(this.dieByFall, "Gamedata.txt?tag=diebyfall");
		ES2.Save<int>(this.dieByStove, "Gamedata.txt?tag=diebystove");
		ES2.Save<int>(this.dieByOrgan, "Gamedata.txt?tag=diebyorgan");
		ES2.Save<int>(this.dieByLight, "Gamedata.txt?tag=diebylight");
		
		ES2.Save<int>(this.catched, "Gamedata.txt?tag=catched");
		ES2.Save<int>(this.gCatched, "Gamedata.txt?tag=gcatched");
		ES2.Save<bool>(this.facedGhost, "Gamedata.txt?tag=facedghost");
	}
	
	/// <summary>
	/// Saves the selected character and the whole per-character costume array.
	/// </summary>
	public void SaveSelectedCharacterData()
	{
		ES2.Save<int>(this.selectedCharacter, "Gamedata.txt?tag=selectedcharacter");
		ES2.Save<int>(this.selectedCostume, "Gamedata.txt?tag=selectedcostume");
	}
	
	/// <summary>
	/// Loads options, lifetime counters, selection and notice state. Start calls it after parsing
	/// the balance tables and before refreshing the menu.
	/// </summary>
	public void LoadData()
	{
		LoadOptionData();
		LoadMissionConditionData();
		LoadSelectedCharacterData();
		LoadNoticeData();
	}
	
	/// <summary>
	/// Each field keeps its default when its tag is missing, so a first launch sees sensitivity 0.5
	/// and every toggle on.
	/// </summary>
	public void LoadOptionData()
	{
		if (ES2.Exists("Gamedata.txt?tag=tiltsensitivity"))
		{
			this.tiltSensitivity = ES2.Load<float>("Gamedata.txt?tag=tiltsensitivity");
		}
		
		if (ES2.Exists("Gamedata.txt?tag=bgmon"))
		{
			this.bgmOn = ES2.Load<bool>("Gamedata.txt?tag=bgmon");
		}
		if (ES2.Exists("Gamedata.txt?tag=soundon"))
		{
			this.soundOn = ES2.Load<bool>("Gamedata.txt?tag=soundon");
		}
		if (ES2.Exists("Gamedata.txt?tag=vibrationon"))
		{
			this.vibrationOn = ES2.Load<bool>("Gamedata.txt?tag=vibrationon");
		}
		if (ES2.Exists("Gamedata.txt?tag=tutorialon"))
		{
			this.tutorialOn = ES2.Load<bool>("Gamedata.txt?tag=tutorialon");
		}
		if (ES2.Exists("Gamedata.txt?tag=pushon"))
		{
			this.pushOn = ES2.Load<bool>("Gamedata.txt?tag=pushon");
		}
	}
	
	/// <summary>
	/// LoadArray replaces each array object with the saved one, so the array's length comes from
	/// the file. These arrays are indexed by character 0 to 3, so a saved array shorter than 4
	/// makes those reads throw.
	/// </summary>
	public void LoadMissionConditionData()
	{
		if (ES2.Exists("Gamedata.txt?tag=gusedshield"))
		{
			this.gUsedShield = ES2.LoadArray<int>("Gamedata.txt?tag=gusedshield");
		}
		if (ES2.Exists("Gamedata.txt?tag=gusedboost"))
		{
			this.gUsedBoost = ES2.LoadArray<int>("Gamedata.txt?tag=gusedboost");
		}
		if (ES2.Exists("Gamedata.txt?tag=gusedmagnet"))
		{
			this.gUsedMagnet = ES2.LoadArray<int>("Gamedata.txt?tag=gusedmagnet");
		}
		if (ES2.Exists("Gamedata.txt?tag=gusedslow"))
		{
			this.gUsedSlow = ES2.LoadArray<int>("Gamedata.txt?tag=gusedslow");
		}
		if (ES2.Exists("Gamedata.txt?tag=gusedsoulplus"))
		{
			this.gUsedSoulPlus = ES2.LoadArray<int>("Gamedata.txt?tag=gusedsoulplus");
		}
		if (ES2.Exists("Gamedata.txt?tag=gusedscoreplus"))
		{
			this.gUsedScorePlus = ES2.LoadArray<int>("Gamedata.txt?tag=gusedscoreplus");
		}
		
		if (ES2.Exists("Gamedata.txt?tag=usedshield"))
		{
			this.usedShield = ES2.LoadArray<int>("Gamedata.txt?tag=usedshield");
		}
		if (ES2.Exists("Gamedata.txt?tag=usedboost"))
		{
			this.usedBoost = ES2.LoadArray<int>("Gamedata.txt?tag=usedboost");
		}
		if (ES2.Exists("Gamedata.txt?tag=usedmagnet"))
		{
			this.usedMagnet = ES2.LoadArray<int>("Gamedata.txt?tag=usedmagnet");
		}
		if (ES2.Exists("Gamedata.txt?tag=usedslow"))
		{
			this.usedSlow = ES2.LoadArray<int>("Gamedata.txt?tag=usedslow");
		}
		if (ES2.Exists("Gamedata.txt?tag=usedsoulplus"))
		{
			this.usedSoulPlus = ES2.LoadArray<int>("Gamedata.txt?tag=usedsoulplus");
		}
		if (ES2.Exists("Gamedata.txt?tag=usedscoreplus"))
		{
			this.usedScorePlus = ES2.LoadArray<int>("Gamedata.txt?tag=usedscoreplus");
		}
		
		if (ES2.Exists("Gamedata.txt?tag=avoidedshutter"))
		{
			this.avoidedShutter = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedshutter");
		}
		if (ES2.Exists("Gamedata.txt?tag=avoidedpot"))
		{
			this.avoidedPot = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedpot");
		}
		if (ES2.Exists("Gamedata.txt?tag=avoidedstove"))
		{
			this.avoidedStove = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedstove");
		}
		if (ES2.Exists("Gamedata.txt?tag=avoidedstatue"))
		{
			this.avoidedStatue = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedstatue");
		}
		if (ES2.Exists("Gamedata.txt?tag=avoidedroot"))
		{
			this.avoidedRoot = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedroot");
		}
		if (ES2.Exists("Gamedata.txt?tag=avoidedorgan"))
		{
			this.avoidedOrgan = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedorgan");
		}
		if (ES2.Exists("Gamedata.txt?tag=avoidedeasel"))
		{
			this.avoidedEasel = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedeasel");
		}
		if (ES2.Exists("Gamedata.txt?tag=avoideddesk"))
		{
			this.avoidedDesk = ES2.LoadArray<int>("Gamedata.txt?tag=avoideddesk");
		}
		if (ES2.Exists("Gamedata.txt?tag=avoidedlight"))
		{
			this.avoidedLight = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedlight");
		}
		
		if (ES2.Exists("Gamedata.txt?tag=diebyshutter"))
		{
			this.dieByShutter = ES2.LoadArray<int>("Gamedata.txt?tag=diebyshutter");
		}
		if (ES2.Exists("Gamedata.txt?tag=diebyeasel"))
		{
			this.dieByEasel = ES2.LoadArray<int>("Gamedata.txt?tag=diebyeasel");
		}
		if (ES2.Exists("Gamedata.txt?tag=diebydesk"))
		{
			this.dieByDesk = ES2.LoadArray<int>("Gamedata.txt?tag=diebydesk");
		}
		if (ES2.Exists("Gamedata.txt?tag=diebypot"))
		{
			this.dieByPot = ES2.LoadArray<int>("Gamedata.txt?tag=diebypot");
		}
		if (ES2.Exists("Gamedata.txt?tag=diebyfall"))
		{
			this.dieByFall = ES2.LoadArray<int>("Gamedata.txt?tag=diebyfall");
		}
		if (ES2.Exists("Gamedata.txt?tag=diebystove"))
		{
			this.dieByStove = ES2.LoadArray<int>("Gamedata.txt?tag=diebystove");
		}
		if (ES2.Exists("Gamedata.txt?tag=diebyorgan"))
		{
			this.dieByOrgan = ES2.LoadArray<int>("Gamedata.txt?tag=diebyorgan");
		}
		if (ES2.Exists("Gamedata.txt?tag=diebylight"))
		{
			this.dieByLight = ES2.LoadArray<int>("Gamedata.txt?tag=diebylight");
		}
		
		if (ES2.Exists("Gamedata.txt?tag=catched"))
		{
			this.catched = ES2.Load<int>("Gamedata.txt?tag=catched");
		}
		if (ES2.Exists("Gamedata.txt?tag=gcatched"))
		{
			this.gCatched = ES2.Load<int>("Gamedata.txt?tag=gcatched");
		}
		
		if (ES2.Exists("Gamedata.txt?tag=facedghost"))
		{
			this.facedGhost = ES2.Load<bool>("Gamedata.txt?tag=facedghost");
		}
	}
	
	/// <summary>
	/// selectedCostume is replaced by the loaded array, exactly as the counters are.
	/// </summary>
	public void LoadSelectedCharacterData()
	{
		if (ES2.Exists("Gamedata.txt?tag=selectedcharacter"))
		{
			this.selectedCharacter = ES2.Load<int>("Gamedata.txt?tag=selectedcharacter");
		}
		
		if (ES2.Exists("Gamedata.txt?tag=selectedcostume"))
		{
			this.selectedCostume = ES2.LoadArray<int>("Gamedata.txt?tag=selectedcostume");
		}
	}
	
	/// <summary>
	/// Writes into MenuControl.i, so that reference must already be set when LoadData runs from
	/// Start.
	/// </summary>
	public void LoadNoticeData()
	{
		if (ES2.Exists("Gamedata.txt?tag=noticeSeol"))
			MenuControl.i.noticeSeolShowed = ES2.Load<bool>("Gamedata.txt?tag=noticeSeol");
	}
	
	/// <summary>
	/// Zeroes the per-run values for the next run, then saves mission flags and lifetime counters.
	/// Lifetime arrays, catched and the chapter flags are left unchanged.
	/// </summary>
	public void ResetPlayData()
	{
		gainedSoul = 0;
		tempSoul = 0;
		distance  = 0;
		scorePlus = 0;
		soulMultiply = 1;
		usedBlood = 0;
		itemsEquipped = 0;
		itemsUsed = 0;
		gainedItem1 = 0;
		gainedItem2 = 0;
		gainedItem3 = 0;
		gainedItem4 = 0;
		gainedItem5 = 0;
		gainedItem6 = 0;
		distanceWith4Gauges = 0;
		
		// Saving here persists the mission flags granted during the run. CheckData has to be
		// called before this method, since gainedSoul was zeroed above.
		DataManager.instance.SaveMissionData();
		SaveMissionConditionData();
	}
}
