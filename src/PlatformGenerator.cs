/*
 * Builds the course for a side-scrolling runner by loading road pieces from Resources and chaining
 * them along x. Each piece is placed so that its "leftend" child sits on currentRightMost, which
 * is the world x of the previous piece's "rightend". FixedUpdate compares the runner's x plus
 * forwardOffset with that edge and, according to iPlatformType, appends a tutorial, level,
 * endless, QTE or shape-shift piece, then destroys pieces left far behind. Handlers subscribed to
 * GameEventManager in Start switch iPlatformType, and some clear the course and lay a replacement,
 * while iPlatformMode holds the mode to return to afterwards. Nothing is generated until a runner
 * is set, which OnGameStartState does while choosing the scene, the piece order and the first
 * piece.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class PlatformGenerator : MonoBehaviour {
	
	

	int[] sceneOrder1 = new int[]{1,2,3,4};
	int[] sceneOrder2 = new int[]{2,1,4,3};
	int[] sceneOrder3 = new int[]{4,3,2,1};
	int[] sceneOrder4 = new int[]{3,4,1,2};
	int[] sceneOrder5 = new int[]{3,5,4,6,2,1};
	
	// No file gives these orders: they take the scene's pieces of that difficulty listed below, with the
	// blood-bottle piece where the other scenes' orders have it (second in easy and normal, first in hard).
	int[] iceworldEasyTrunkOrder1 = new int[]{2,15,3,4};
	int[] iceworldEasyTrunkOrder2 = new int[]{11,15,14,2};
	int[] forestNormalTrunkOrder1 = new int[]{9,13,11,12};
	int[] forestNormalTrunkOrder2 = new int[]{12,13,11,9};
	int[] desertNormalTrunkOrder2;
	int[] forestHardTrunkOrder1 = new int[]{13,3,6,7};
	int[] foresthardTrunkOrder2 = new int[]{13,8,10,11};
	int[] iceworldHardTrunkOrder1 = new int[]{15,6,7,8};
	int[] iceworldHardTrunkOrder2 = new int[]{15,9,10,12};
	
	int[] forestEasyTrunks = new int[]{2,3,5,9,12};
	int[] forestNormalTrunks = new int[]{9,11,12,13};
	int[] forestHardTrunks = new int[]{3,6,7,8,10,11};
	int[] forestBianshenTrunks = new int[]{4};
	int[] forestXuepingTrunks = new int[]{13};
	
	int[] desertEasyTrunks = new int[]{2 ,4 ,6 ,7 ,11 ,13 ,15 ,19 ,22};
	int[] desertNormalTrunks = new int[]{2 ,5,12 ,15 ,7 };
	int[] desertHardTrunks = new int[]{3,5 ,9 ,10 ,12 ,14 ,16,17 ,18 ,21 };
	int[] desertBianshenTrunks = new int[]{8 , 20};
	int[] desertXuepingTrunks = new int[]{ 23};
	
	
	int[] dungeonEasyTrunks = new int[]{2,4,9,14,18};
	int[] dungeonNormalTrunks = new int[]{2,4,8};
	int[] dungeonHardTrunks = new int[]{3,5,6,7,8,11,12,13,15,17};
	int[] dungeonBianshenTrunks = new int[]{10,16};
	int[] dungeonXuepingTrunks = new int[]{19};
	
	int[] palaceEasyTrunks = new int[]{2,4,6,9,12,17};
	int[] palaceNormalTrunks = new int[]{1,2,7,10};
	int[] palaceHardTrunks = new int[]{3,5,7,10,11,13,14,15,16,18};
	int[] palaceBianshenTrunks = new int[]{8,19};
	int[] palaceXuepingTrunks = new int[]{20};
	
	int[] palaceOutEasyTrunks = new int[]{2,4,8,9,12,16,17,18};
	int[] palaceOutNormalTrunks = new int[]{2,5,6,8};
	int[] palaceOutHardTrunks = new int[]{3,5,7,10,11,13,14,15,19,21};
	int[] palaceOutBianshenTrunks = new int[]{6,20};
	int[] palaceOutXuepingTrunks = new int[]{22};
	
	int[] iceworldEasyTrunks = new int[]{2,3,4,11,14};
	int[] iceworldNormalTrunks = new int[]{1,2,4,5};
	int[] iceworldHardTrunks = new int[]{6,7,8,9,10,12};
	int[] iceworldBianshenTrunks = new int[]{5,13};
	int[] iceworldXuepingTrunks = new int[]{15};
	
	
	/// <summary>
	/// The numbers in these order arrays are piece numbers, not array positions.
	/// GenerateRandomTrunkOrder pads each to two digits and collects, in order, every name of the
	/// scene's name array that contains it. So forestEasyTrunkOrder1 {2,13,3,5,4,6} becomes
	/// positions {1,14,2,4,3,5} of strForestTrunkArray. A number whose piece has parts expands to
	/// several positions, as 11 in forest gives 10 and 11 ("ForestTrunk11-1", "ForestTrunk11-2").
	/// </summary>
	int[] forestEasyTrunkOrder1 = new int[]{2,13,3,5,4,6};
	int[] forestEasyTrunkOrder2 = new int[]{7,13,8,9,4,12};
	
	int[] desertEasyTrunkOrder1 = new int[]{7,23,15,24,8,3};
	int[] desertEasyTrunkOrder2 = new int[]{6,23,26,2,20,19};
	
	
	int[] dungeonEasyTrunkOrder1 = new int[]{23,19,18,10};
	int[] dungeonEasyTrunkOrder2 = new int[]{21,19,20,16};
	
	int[] palaceOutEasyTrunkOrder1 = new int[]{2,22,4,6,15};
	int[] palaceOutEasyTrunkOrder2 = new int[]{16,22,10,20,16,18};
	
	int[] palaceEasyTrunkOrder1 = new int[]{12,20,2,8,17};
	int[] palaceEasyTrunkOrder2 = new int[]{2,20,6,19,17};
	
	/// <summary>
	/// For the desert, desertNormalTrunkOrder1 is the one normal order GenerateRandomTrunkOrder
	/// takes, without a coin flip.
	/// </summary>
	int[] desertNormalTrunkOrder1 = new int[]{22,23,21,9,8,10,4,14};	
	int[] dungeonNormalTrunkOrder1 = new int[]{2,19,5,6,10,9,17};	
	int[] dungeonNormalTrunkOrder2 = new int[]{5,19,14,16,17,2,6};
	int[] palaceOutNormalTrunkOrder1 = new int[]{8,22,19,6,3};	
	int[] palaceOutNormalTrunkOrder2 = new int[]{9,22,21,20,17,8,13};	
	int[] palaceNormalTrunkOrder1 = new int[]{15,20,3,8,4,9};	
	int[] palaceNormalTrunkOrder2 = new int[]{18,20,4,19,11,15};
	int[] iceWorldNormalTrunkOrder1 = new int[]{4,15,7,8,5,10,11};
	int[] iceWorldNormalTrunkOrder2 = new int[]{9,15,10,13,4,7,8};
	
	int[] desertHardTrunkOrder1 = new int[]{23,5,16,8,12};
	int[] desertHardTrunkOrder2 = new int[]{23,13,11,20,17,18};
	int[] dungeonHardTrunkOrder1 = new int[]{19,3,8,10,7,11};
	int[] dungeonHardTrunkOrder2 = new int[]{19,12,16,13,15};
	int[] palaceOutHardTrunkOrder1 = new int[]{22,5,6,11,7,14};
	int[] palaceOutHardTrunkOrder2 = new int[]{22,13,20,12,13};
	int[] palaceHardTrunkOrder1 = new int[]{20,5,7,8,16};
	int[] palaceHardTrunkOrder2 = new int[]{20,10,13,19,14,5,7};
	
	
	
	
	
	/// <summary>
	/// Filled by GetShapeShiftReplacePlatform from the current scene. Each scene's list below holds
	/// one name, so a forced shape-shift lays one piece. GenerateFirstShapeShiftPlatform places
	/// index 0 and sets the count to 1, and the next GenerateShapeShiftPlatform finds 1 &gt;
	/// Length-1 = 0 and restores iPlatformMode.
	/// </summary>
	string[] strShapeShiftTrunks;
	/// <summary>
	/// Names of the tutorial or level pieces. iCurrentTrunkOrder holds positions in this array, and
	/// the chosen name is loaded from "Guankaroads/".
	/// </summary>
	string[] strCurrentAdventureTrunkArray;
	/// <summary>
	/// OnGameStartState takes entry iCurrentLevel-1 as a level's first piece, so level 1 starts
	/// with "guanqia01-1". The 26 entries cover levels 1 to 26.
	/// </summary>
	string[] strAdventureDefaultTrunks = new string[]{"guanqia01-1","guanqia02-1","guanqia03-1","guanqia04-1","guanqia05-1","guanqia06-1","guanqia07-1","guanqia08-1","guanqia09-1",
		"guanqia10-1","guanqia11-1","guanqia12-1","guanqia13-1","guanqia14-1","guanqia15-1","guanqia16-1","guanqia17-1","guanqia18-1","guanqia19-1","guanqia20-1",
		"guanqia21-1","guanqia22-1","guanqia23-1","guanqia24-1","guanqia25-1","guanqia26-1"};//26
	
	/// <summary>
	/// OnGameStartState lays entry 0 as the tutorial's first piece.
	/// AdventureLevelData.tutorialChunkOrder indexes into this array for the scripted pieces that
	/// follow.
	/// </summary>
	string[] strTutorialTrunks = new string[]{"start","tutor_1","tutor_2","tutor_3","tutor_4","tutor_5"};
	/// <summary>
	/// GenerateTutorialPlatform picks one of these with Random.Range(0, 5). Its int overload
	/// excludes the upper bound, so any of the five can come up.
	/// </summary>
	string[] strTutorialLoopTrunks = new string[]{"xunhuan_1","xunhuan_2","xunhuan_21","xunhuan_22","xunhuan_23"};
		/// <summary>
		/// Indexed by scene number minus one, in the same scene numbering as the name arrays: scene
		/// 1 gives "Forest_qte" and scene 6 gives "Snow_qte".
		/// </summary>
		string[] strQteLoopTrunks = new string[]{"Forest_qte","Desert_qte","Dungeon_qte","Palace_qte","Palaceoutside_qte","Snow_qte"};	
	string[] strShapeShiftDesertTrunks = new string[]{"DesertTrunk"};
	string[] strShapeShiftForestTrunks = new string[]{"ForestTrunk"};
	string[] strShapeShiftDungeonTrunks = new string[]{"DungeonTrunk"};
	string[] strShapeShiftPalaceTrunks = new string[]{"PalaceTrunk"};
	string[] strShapeShiftPalaceOutTrunks = new string[]{"PalaceoutsideTrunk"};
	string[] strShapeShiftIceTrunks = new string[]{"SnowTrunk"};
	
	
	/// <summary>
	/// GetCurrentLevelTrunk returns one of these lists for levels 1 to 26.
	/// AdventureLevelData.iCurrentChunkOrder is read as positions in the returned list.
	/// </summary>
	string[] strAdventureLevel1Trunks = new string[]{"guanqia01-1","guanqia01-2","guanqia01-3"};
	string[] strAdventureLevel2Trunks=new string[]{"guanqia02-1","guanqia02-2","guanqia02-3"};
	string[] strAdventureLevel3Trunks=new string[]{"guanqia03-1","guanqia03-2","guanqia03-3","guanqia03-4","guanqia03-5"};
	string[] strAdventureLevel4Trunks=new string[]{"guanqia04-1","guanqia04-2","guanqia04-3","guanqia04-4","guanqia04-5"};
	string[] strAdventureLevel5Trunks=new string[]{"guanqia05-1","guanqia05-2","guanqia05-3","guanqia05-4","guanqia05-5"};
	string[] strAdventureLevel6Trunks=new string[]{"guanqia06-1","guanqia06-2","guanqia06-3","guanqia06-4"};
	string[] strAdventureLevel7Trunks=new string[]{"guanqia07-1","guanqia07-2","guanqia07-3","guanqia07-4","guanqia07-5"};
	string[] strAdventureLevel8Trunks=new string[]{"guanqia08-1","guanqia08-2","guanqia08-3","guanqia08-4","guanqia08-5","guanqia08-6"};
	string[] strAdventureLevel9Trunks=new string[]{"guanqia09-1","guanqia09-2","guanqia09-3","guanqia09-4","guanqia09-5"};
	string[] strAdventureLevel10Trunks=new string[]{"guanqia10-1","guanqia10-2","guanqia10-3","guanqia10-4","guanqia10-5","guanqia10-6","guanqia10-7"};
	string[] strAdventureLevel11Trunks=new string[]{"guanqia11-1","guanqia11-2","guanqia11-3","guanqia11-4","guanqia11-5","guanqia11-6","guanqia11-7"};
	string[] strAdventureLevel12Trunks=new string[]{"guanqia12-1","guanqia12-2","guanqia12-3","guanqia12-4","guanqia12-5"};
	string[] strAdventureLevel13Trunks=new string[]{"guanqia13-1","guanqia13-2","guanqia13-3","guanqia13-4","guanqia13-5","guanqia13-6","guanqia13-7"};
	string[] strAdventureLevel14Trunks=new string[]{"guanqia14-1","guanqia14-2","guanqia14-3","guanqia14-4","guanqia14-5","guanqia14-6","guanqia14-7","guanqia14-8"};
	string[] strAdventureLevel15Trunks=new string[]{"guanqia15-1","guanqia15-2","guanqia15-3","guanqia15-4","guanqia15-5","guanqia15-6","guanqia15-7","guanqia15-8"};
	string[] strAdventureLevel16Trunks=new string[]{"guanqia16-1","guanqia16-2","guanqia16-3","guanqia16-4","guanqia16-5","guanqia16-6","guanqia16-7"};
	string[] strAdventureLevel17Trunks=new string[]{"guanqia17-1","guanqia17-2","guanqia17-3","guanqia17-4","guanqia17-5","guanqia17-6"};
	string[] strAdventureLevel18Trunks=new string[]{"guanqia18-1","guanqia18-2","guanqia18-3","guanqia18-4","guanqia18-5","guanqia18-6"};
	string[] strAdventureLevel19Trunks=new string[]{"guanqia19-1","guanqia19-2","guanqia19-3","guanqia19-4","guanqia19-5","guanqia19-6"};
	string[] strAdventureLevel20Trunks=new string[]{"guanqia20-1","guanqia20-2","guanqia20-3","guanqia20-4","guanqia20-5","guanqia20-6","guanqia20-7"};
	string[] strAdventureLevel21Trunks=new string[]{"guanqia21-1","guanqia21-2","guanqia21-3","guanqia21-4","guanqia21-5","guanqia21-6","guanqia21-7","guanqia21-8"};
	string[] strAdventureLevel22Trunks=new string[]{"guanqia22-1","guanqia22-2","guanqia22-3","guanqia22-4","guanqia22-5","guanqia22-6","guanqia22-7","guanqia22-8","guanqia22-9"};
	string[] strAdventureLevel23Trunks=new string[]{"guanqia23-1","guanqia23-2","guanqia23-3","guanqia23-4","guanqia23-5","guanqia23-6"};
	string[] strAdventureLevel24Trunks=new string[]{"guanqia24-1","guanqia24-2","guanqia24-3","guanqia24-4","guanqia24-5","guanqia24-6","guanqia24-7"};
	string[] strAdventureLevel25Trunks=new string[]{"guanqia25-1","guanqia25-2","guanqia25-3","guanqia25-4","guanqia25-5"};
	string[] strAdventureLevel26Trunks=new string[]{"guanqia26-1","guanqia26-2","guanqia26-3","guanqia26-4","guanqia26-5"};
		 
	/// <summary>
	/// GenerateRandomTrunkOrder turns order numbers into positions in this array by matching names,
	/// and iCurrentTrunkOrder stores those positions for endless play. A name with a "-n" suffix is
	/// one part of a piece. GeneratePlatform adds spaceOffset only before a "-1" or unsuffixed
	/// name, and IsRebornTrunk compares the number before the dash. The five name arrays below
	/// follow the same layout.
	/// </summary>
	string[] strForestTrunkArray = new string[]{
	"ForestTrunk01","ForestTrunk02","ForestTrunk03","ForestTrunk04","ForestTrunk05","ForestTrunk06","ForestTrunk07","ForestTrunk08","ForestTrunk09","ForestTrunk10"
	,"ForestTrunk11-1","ForestTrunk11-2","ForestTrunk12-1","ForestTrunk12-2","ForestTrunk13"
	};//15
	
	
	string[] strDesertTrunkArray = new string[]{
	        "DesertTrunk01","DesertTrunk02","DesertTrunk03","DesertTrunk04","DesertTrunk05","DesertTrunk06","DesertTrunk07",
	        "DesertTrunk08-1","DesertTrunk08-2","DesertTrunk09","DesertTrunk10","DesertTrunk11","DesertTrunk12-1","DesertTrunk12-2",
	        "DesertTrunk13","DesertTrunk14","DesertTrunk15","DesertTrunk16","DesertTrunk17","DesertTrunk18","DesertTrunk19","DesertTrunk20",
	        "DesertTrunk21","DesertTrunk22","DesertTrunk23","DesertTrunk24","DesertTrunk25","DesertTrunk26"
		
			};//28	
	
	string[] strDungeonTrunkArray = new string[]{
		"DungeonTrunk01","DungeonTrunk02","DungeonTrunk03","DungeonTrunk04","DungeonTrunk05","DungeonTrunk06",
		 "DungeonTrunk07-1","DungeonTrunk07-3","DungeonTrunk08","DungeonTrunk09","DungeonTrunk10-1","DungeonTrunk10-2","DungeonTrunk11","DungeonTrunk12-1"
		,"DungeonTrunk12-2","DungeonTrunk13","DungeonTrunk14-1","DungeonTrunk14-2","DungeonTrunk15-1","DungeonTrunk15-2","DungeonTrunk16",
		"DungeonTrunk17","DungeonTrunk18-1","DungeonTrunk18-2","DungeonTrunk18-3","DungeonTrunk19","DungeonTrunk20-1","DungeonTrunk20-2",
		"DungeonTrunk20-3","DungeonTrunk21-1","DungeonTrunk21-2","DungeonTrunk22-1","DungeonTrunk22-2","DungeonTrunk23"};//34
		
		
		
	string[] strPalaceTrunkArray = new string[]{
	       "PalaceTrunk01","PalaceTrunk02-1","PalaceTrunk02-2","PalaceTrunk03-1","PalaceTrunk03-2","PalaceTrunk04-1","PalaceTrunk04-2","PalaceTrunk05",
	       "PalaceTrunk06-1","PalaceTrunk06-2","PalaceTrunk07-1","PalaceTrunk07-2","PalaceTrunk07-3","PalaceTrunk08","PalaceTrunk09-1","PalaceTrunk09-2",
	       "PalaceTrunk10","PalaceTrunk11-1","PalaceTrunk11-2","PalaceTrunk12","PalaceTrunk13","PalaceTrunk14","PalaceTrunk15","PalaceTrunk16-1",
	       "PalaceTrunk16-2","PalaceTrunk16-3","PalaceTrunk17","PalaceTrunk18","PalaceTrunk19","PalaceTrunk20","PalaceTrunk21-1",
	       "PalaceTrunk21-2","PalaceTrunk22-1","PalaceTrunk22-2"};//34
	
	string[] strPalaceoutTrunkArray = new string[]{
		 "PalaceoutsideTrunk01","PalaceoutsideTrunk02","PalaceoutsideTrunk03-1","PalaceoutsideTrunk03-2","PalaceoutsideTrunk03-3","PalaceoutsideTrunk04-1",
		 "PalaceoutsideTrunk04-2","PalaceoutsideTrunk05-1","PalaceoutsideTrunk05-2","PalaceoutsideTrunk06","PalaceoutsideTrunk07","PalaceoutsideTrunk08",
		 "PalaceoutsideTrunk09","PalaceoutsideTrunk10-1","PalaceoutsideTrunk10-2","PalaceoutsideTrunk11","PalaceoutsideTrunk12","PalaceoutsideTrunk13-1","PalaceoutsideTrunk13-2",
		 "PalaceoutsideTrunk14","PalaceoutsideTrunk15","PalaceoutsideTrunk16","PalaceoutsideTrunk17","PalaceoutsideTrunk18","PalaceoutsideTrunk19-1","PalaceoutsideTrunk19-2",
		 "PalaceoutsideTrunk20","PalaceoutsideTrunk21-1","PalaceoutsideTrunk21-2","PalaceoutsideTrunk22"};//30
		 
	string[] strIceworldTrunkArray = new string[]{
		 "SnowTrunk01","SnowTrunk02","SnowTrunk03-1","SnowTrunk03-2","SnowTrunk04","SnowTrunk05","SnowTrunk06","SnowTrunk07","SnowTrunk08","SnowTrunk09","SnowTrunk10-1",
		 "SnowTrunk10-2","SnowTrunk11","SnowTrunk12-1","SnowTrunk12-2","SnowTrunk12-3","SnowTrunk12-4","SnowTrunk13","SnowTrunk14","SnowTrunk15"
	};//20
	
	
	
	/// <summary>
	/// Endless scene numbers in play order, from 1 to 6 as GeneratePlatform maps them to name
	/// arrays. GeneratePlatform steps through it with iCurrentGameScendIndex.
	/// </summary>
	int[] iCurrentSceneOrder;
	/// <summary>
	/// Current scene number. It also selects the QTE road, the shape-shift list, the background,
	/// the water and the desert buildings, and it is copied to GameState.iCurrentGameScene.
	/// </summary>
	int iCurrentGameScene;
	/// <summary>
	/// Position in iCurrentSceneOrder of the scene being played.
	/// </summary>
	int iCurrentGameScendIndex;
	/// <summary>
	/// Position in iCurrentTrunkOrder of the next piece to lay. FixedUpdate and GetRebornPoint
	/// increment it after generating a level or endless piece, and GenerateTutorialPlatform
	/// increments it itself after a scripted piece.
	/// </summary>
	int iCurrentTrunkIndex;
	GameObject[] iCurrentTrunkArray;
	int[] iCurrentTrunkOrder;
	
	int iCongraIndex = 2;
	public GameObject dungeonDefaultTrunk;
	GameObject runner;
	public Vector3 startPoint;
	Vector3 runnerPosition;
	GameObject currentPlatform;
	/// <summary>
	/// World x of the right end of the last placed piece. Each new piece starts here, and
	/// FixedUpdate generates one when the runner's x plus forwardOffset passes it.
	/// </summary>
	float currentRightMost;
	/// <summary>
	/// How far ahead of the runner the course is kept built; a larger value lays pieces earlier.
	/// </summary>
	public float forwardOffset;
	float qteforwardoffset=2.5f;
	/// <summary>
	/// Gap added in endless play before a piece that starts a new piece, but not between the parts
	/// of one piece.
	/// </summary>
	public float spaceOffset;
	/// <summary>
	/// How far behind the runner a piece's right end must be before FixedUpdate destroys the piece.
	/// </summary>
	public float removeDistance;

	/// <summary>
	/// Placed pieces in left-to-right order, with the newest piece last. GetRebornPoint relies on
	/// this order.
	/// </summary>
	List<GameObject> platformList =new List<GameObject>();
	List<GameObject> qtePlatformList =new List<GameObject>();
	/// <summary>
	/// In tutorial mode, true makes the next piece a random loop piece and false makes it the next
	/// scripted piece. After a scripted piece it returns to true.
	/// </summary>
	bool bNeedLoopPlatform =true;
	Runner runnerClass;
	GameObject iCurrentBg;
	GameObject iNextBg;
	
	public GameObject[] bgPrefabs;
	
	/// <summary>
	/// Renderers of the outgoing and incoming backgrounds, which UpdateAlpha fades against each
	/// other.
	/// </summary>
	private Renderer[] oldBgs;
	private Renderer[] newBgs;
	
	
	
	/// <summary>
	/// ChangeBackground shows this object only while the scene is 3.
	/// </summary>
	public GameObject water;
	
	GameLogic gameLogic;
	
	
    /// <summary>
    /// Scratch vectors for resizing colliders, shared by the tutorial and QTE generators.
    /// </summary>
    Vector3 boxsize=Vector3.zero;
    Vector3 offset=Vector3.zero;
	
	/// <summary>
	/// Active only while the scene is 2; set at game start and on each scene change.
	/// </summary>
	public GameObject desertBuldings;
	/// <summary>
	/// Count of QTE road pieces laid since HandleReplacePlatform last reset it.
	/// </summary>
	int iQteRoadCount;
   
     public void SetRunner(GameObject value)
	{
		runner=value;
		
	}
   
   public GameObject GetRunner()
	{
		return runner;
	}
   
	
	// Use this for initialization
	void Start () {
	
		iCongraIndex = UnityEngine.Random.Range(2,4);
		
		
		// Each subscription has a matching removal in OnDestroy, so these static events stop
		// calling this component once it is destroyed.
		GameEventManager.EndTutorialLoop += HandleEndTutorialLoop;
		GameEventManager.EnterQteMode += HandleEnterQteMode;
		GameEventManager.ExitQteMode += HandleExitQteMode;
		
		GameEventManager.ReplacePlatform += HandleReplacePlatform;
		GameEventManager.ShapeShiftReplacePlatform +=HandleShapeShiftReplacePlatform;
		
		
		GameEventManager.EnterBossMode +=HandleEnterBossMode;
		GameEventManager.ExitBossMode += HandleExitBossMode;
		GameEventManager.ReplaceBossPlatform +=HandleReplaceBossPlatform;
		
		
		GameEventManager.TransformIntoOther += HandleTransformIntoOther;
		
		
		// Level play (adventure without endless) generates level pieces and returns to that mode
		// after interruptions; every other run is endless. The tutorial then overrides only the
		// type and keeps adventure as the mode. When HandleEndTutorialLoop later restores
		// iPlatformMode, FixedUpdate switches to level pieces.
		if(GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
		{
			iPlatformType = PLATFORM_ADVENTRUE;
			iPlatformMode =PLATFORM_ADVENTRUE;
		}else
		{
			iPlatformType = PLATFORM_ENDLESS;
			iPlatformMode = PLATFORM_ENDLESS;
		}
			
		if(GameState.isTutorialMode)
		{
			iPlatformType = PLATFORM_TUTORIAL;
			iPlatformMode = PLATFORM_ADVENTRUE;
		}
			
	}
	
	
	/// <summary>
	/// Swaps the runner for another character at the same position. Ids 1 to 4 set Runner.id, and
	/// any other id keeps the previous name. The old object is destroyed, the previous character is
	/// recorded in GameState, and the prefab from "Characters/" plus the id is instantiated. If
	/// that prefab is missing, runner stays null and FixedUpdate does nothing.
	/// </summary>
	void HandleTransformIntoOther (int id)
	{
		
		switch(id)
		{
		   case 1:
		   Runner.id = "Feifei";
		   break;
		   case 2:
		   Runner.id ="Bobe";
		   break;
		   case 3:
		   Runner.id ="Slowpoke";
		   break;
		   case 4:
		   Runner.id ="StrongPig";
		   break;
		}
		
		Debug.Log("HandleTransformIntoOther " + id);
		
		// The position is taken before Destroy and the null assignment, so the new character
		// appears where the old one stood. This local hides the public startPoint field.
		Vector3 startPoint = runner.transform.position;
		
		Destroy(runner);
		runner=null;
		 
		GameState.iCharacterBeforeSwitch=GameState.iCurrentCharacter;
		
		GameState.iCurrentCharacter = id;
		 
		
		Object prefab = Resources.Load ("Characters/" + Runner.id);
		if (prefab != null)
		{
			
			runner = (GameObject)Instantiate (prefab);
			
			runner.transform.position=startPoint;
			prefab = null;
			StartCoroutine(MakeRunnerStart());
			
		}
		else
		{
			Debug.LogWarning ("Character prefab which is named " + this.name + " can be found.");
		}
		
		
		
	}
	
	
	/// <summary>
	/// The wait spans at least one frame, so the new runner's own Start has run before StartRun and
	/// CallGamestart are called on it.
	/// </summary>
	IEnumerator MakeRunnerStart()
	{
		yield return new WaitForSeconds(0.01f);
		runner.GetComponent<ActionCtrl>().StartRun();
		runner.GetComponent<Runner>().CallGamestart();
	}
	
	/// <summary>
	/// Boss replacement shares the QTE reset: it clears the course and lays the scene's QTE road
	/// under the runner.
	/// </summary>
	void HandleReplaceBossPlatform ()
	{
		Debug.Log("HandleReplaceBossPlatform");
		HandleReplacePlatform();
	}
	
	/// <summary>
	/// Ends a boss fight. Generation returns to iPlatformMode, the scene music restarts, and the
	/// boss kill counters are raised and saved. In the tutorial it goes back to tutorial pieces
	/// with bNeedLoopPlatform false, so the next piece is the scripted one.
	/// </summary>
	void HandleExitBossMode ()
	{
		Debug.Log("handleExitBossMode" + iPlatformMode);
		iPlatformType = iPlatformMode;
		SoundManager.PlayGameBgSound(iCurrentGameScene);
		bInBossMode = false;
		
		//for count
		var achievement= AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_BOSS);
		achievement.currentCount++;
		achievement.SaveAttribute();
		
		// The daily task lookup can return null, so the task is counted only when it is found.
		DailyTaskAttribute task =  DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_KILL_6_BOSS);
		if(task!=null)
		{
			task.currentCount++;
			task.SaveAttribute();
		}
		
		if(GameState.isTutorialMode)
		{
			iPlatformType = PLATFORM_TUTORIAL;
			bNeedLoopPlatform = false;
		}
		
		
	}
	
	/// <summary>
	/// While iPlatformType is PLATFORM_BOSS, FixedUpdate appends the scene's QTE road pieces
	/// through GenerateQtePlatform.
	/// </summary>
	void HandleEnterBossMode ()
	{
		Debug.Log("HandleEnterBossMode");
		iPlatformType = PLATFORM_BOSS;
		bInBossMode =true;
	}
	
	
	
	bool bInForceShapeShife;
	/// <summary>
	/// Position of the next piece in strShapeShiftTrunks. A value of zero makes FixedUpdate rebuild
	/// the course with GenerateFirstShapeShiftPlatform.
	/// </summary>
	int iShapeShiftPlatformCount;
	GameObject shiftGo;
	
	/// <summary>
	/// Scene numbers outside 1 to 6 leave strShapeShiftTrunks as it was.
	/// </summary>
	void GetShapeShiftReplacePlatform()
	{
		if(iCurrentGameScene == 1)
		{
			strShapeShiftTrunks = strShapeShiftForestTrunks;
			
		}else if(iCurrentGameScene == 2)
		{
			strShapeShiftTrunks = strShapeShiftDesertTrunks;
		}else if(iCurrentGameScene == 3)
		{
			strShapeShiftTrunks = strShapeShiftDungeonTrunks;
			
		}else if(iCurrentGameScene == 4)
		{
			strShapeShiftTrunks = strShapeShiftPalaceTrunks;
			
		}else if(iCurrentGameScene == 5)
		{
			strShapeShiftTrunks = strShapeShiftPalaceOutTrunks;
		}else if(iCurrentGameScene == 6)
		{
			strShapeShiftTrunks = strShapeShiftIceTrunks;
		}
	}
	
	
	/// <summary>
	/// Only sets state. The course is rebuilt on the next FixedUpdate, which sees
	/// PLATFORM_FORCESHIFT with a zero count.
	/// </summary>
	void HandleShapeShiftReplacePlatform ()
	{
		Debug.Log("HandleShapeShiftReplacePlatform");
		bInForceShapeShife = true;
		iShapeShiftPlatformCount = 0;
		iPlatformType = PLATFORM_FORCESHIFT;
	}
	
	
	/// <summary>
	/// Resets the camera's yaw to 0, clears the course and lays the scene's first shape-shift piece
	/// at the runner. Unlike the other modes, FixedUpdate calls this and GenerateShapeShiftPlatform
	/// on every step without a distance check, until the list runs out.
	/// </summary>
	void GenerateFirstShapeShiftPlatform()
	{
		iShapeShiftPlatformCount = 0;
	   if(platformList!=null)
		{
			Vector3 localEulerAngles =Camera.main.transform.localEulerAngles;
			localEulerAngles.y = 0 ;
		    Camera.main.transform.localEulerAngles = localEulerAngles;
			// Every placed piece is a child of this object, so this loop destroys the whole
			// course. Destroy takes effect at the end of the frame.
			for(int i=0;i<transform.childCount;i++)
			{
				GameObject go = transform.GetChild(i).gameObject;
				Destroy(go);
				go = null;
			}

	        for(int i=0;i<platformList.Count;i++)
			{
				GameObject go = platformList[i];
				platformList.RemoveAt(i);
				Destroy(go);
				go =null;
			}
			
			
			Debug.Log ("GenerateFirstShapeShiftPlatform ");
	
			GetShapeShiftReplacePlatform();
	
			string path = "bianshenroads/" + strShapeShiftTrunks[iShapeShiftPlatformCount];
			
			 
		 
			GameObject go2=null;
			Object prefab = Resources.Load(path);
			
			go2 = (GameObject)Instantiate(prefab);
			prefab =null;
			go2.transform.parent = transform;
			go2.transform.position = Vector3.zero;
			go2.transform.eulerAngles = new Vector3(0, 0, 0);
			go2.transform.localScale= Vector3.one;
	   
	       Transform leftEnd = go2.transform.FindChild("leftend");
	       Transform rightEnd = go2.transform.FindChild("rightend");
	       Vector3 newPosition=Vector3.zero;
			
			// With the runner at x 100 and leftend and rightend at local x -5 and 20, the piece
			// goes to 104.5 and currentRightMost becomes 124.5.
			newPosition.x =  runner.transform.position.x -  leftEnd.localPosition.x - 0.5f;
	
	
			go2.transform.position = newPosition;
			currentRightMost = go2.transform.position.x + rightEnd.localPosition.x ;
		
	
		    Debug.Log(" HandleReplacePlatform runnerPosition x " + runnerPosition.x + " forward " + qteforwardoffset +" right most " + currentRightMost);
			
			platformList.Add(go2);
			iShapeShiftPlatformCount++;
			
		}
	}
	
	
	
	
	/// <summary>
	/// Clears the course and lays the scene's QTE road with its pivot at the runner's x. It then
	/// counts this as the first QTE piece and makes the runner's rigidbody non-kinematic. With the
	/// runner at 100 and rightend at local x 40, currentRightMost becomes 140, and later QTE pieces
	/// chain on from there.
	/// </summary>
	void HandleReplacePlatform ()
	{
		Debug.Log("HandleReplacePlatform");
		if(platformList!=null)
		{
			Vector3 localEulerAngles =Camera.main.transform.localEulerAngles;
			localEulerAngles.y = 0 ;
		    Camera.main.transform.localEulerAngles = localEulerAngles;
			for(int i=0;i<transform.childCount;i++)
			{
				GameObject go = transform.GetChild(i).gameObject;
				Destroy(go);
				go = null;
			}
			
	        for(int i=0;i<platformList.Count;i++)
			{
				GameObject go = platformList[i];
				platformList.RemoveAt(i);
				Destroy(go);
				go =null;
			}
			
	
			// Expects a scene from 1 to 6, because strQteLoopTrunks is indexed from zero.
			string path = "qteroad/" + strQteLoopTrunks[iCurrentGameScene-1];
			
			 
		 
			GameObject go2=null;
			Object prefab = Resources.Load(path);
			
			go2 = (GameObject)Instantiate(prefab);
			prefab =null;
			go2.transform.parent = transform;
			go2.transform.position = Vector3.zero;
			go2.transform.eulerAngles = new Vector3(0, 0, 0);
			go2.transform.localScale= Vector3.one;
	   
	       Transform leftEnd = go2.transform.FindChild("leftend");
	       Transform rightEnd = go2.transform.FindChild("rightend");
	       Vector3 newPosition=Vector3.zero;
			
			newPosition.x =  runner.transform.position.x ;
	
	
			go2.transform.position = newPosition;
			currentRightMost = newPosition.x + rightEnd.localPosition.x ;
		
			iQteRoadCount=0;
			
			platformList.Add(go2);
			iQteRoadCount++;
			
			runner.rigidbody.isKinematic=false;
		}
	}

	/// <summary>
	/// Returns generation to the base mode, and pieces then continue from currentRightMost.
	/// </summary>
	void HandleExitQteMode ()
	{
		
		bInQteMode=false;
		 
		 
		iPlatformType = iPlatformMode;
		
	}

	/// <summary>
	/// Only switches the generator. A new road under the runner comes from the ReplacePlatform
	/// event.
	/// </summary>
	void HandleEnterQteMode ()
	{
		iPlatformType = PLATFORM_QTE;
	}

	/// <summary>
	/// Any value but 5 ends the current loop stretch: the next tutorial piece will be the scripted
	/// one, and the camera is moved and zoomed. The value 5 leaves the tutorial, sends the runner
	/// to the main scene and restores iPlatformMode as the generator.
	/// </summary>
	void HandleEndTutorialLoop(int param)
	{
		if(param != 5)
		{
			bNeedLoopPlatform=false;		
			Camera.main.GetComponent<CameraTrack>().RotateCamera(0.1f, 0f, 0f, 0.6f);
			Camera.main.GetComponent<CameraTrack>().MoveCameraY(0.9f, -2.5f, 0.6f, 0);
			
			Camera.main.GetComponent<CameraTrick>().ZoomOut(0.6f, 20f);
		}else
		{
			
			runner.GetComponent<ActionCtrl>().GotoMainScene();
			GameState.isTutorialMode = false;
			

			iPlatformType = iPlatformMode;
		}			
	}
	
	
	/// <summary>
	/// Removes every handler Start added. It also clears GameState.isTutorialMode, which Start
	/// reads when choosing the mode.
	/// </summary>
	void OnDestroy()
	{
		GameEventManager.EndTutorialLoop -= HandleEndTutorialLoop;
		GameEventManager.EnterQteMode -= HandleEnterQteMode;
		GameEventManager.ExitQteMode -= HandleExitQteMode;
		GameEventManager.ReplacePlatform -= HandleReplacePlatform;
		GameEventManager.ShapeShiftReplacePlatform -= HandleShapeShiftReplacePlatform;
		GameEventManager.EnterBossMode -=HandleEnterBossMode;
		GameEventManager.ExitBossMode -= HandleExitBossMode;
		GameEventManager.ReplaceBossPlatform -=HandleReplaceBossPlatform;
		GameEventManager.TransformIntoOther -= HandleTransformIntoOther;
		
		if(GameState.isTutorialMode)
		{
			GameState.isTutorialMode =false;
		}
		
		for(int i=0;i<platformList.Count;i++)
		{
			GameObject go = platformList[i];
			platformList.Remove(go);
		
			go =null;
		}
	}
	
	/// <summary>
	/// Counts wraps of iCurrentSceneOrder in endless play; it is incremented only in
	/// GeneratePlatform.
	/// </summary>
	int sceneLoopCount=0;
	
	
	
	/// <summary>
	/// Builds an endless scene's piece order as positions in its name array. Three independent coin
	/// flips pick one of two fixed orders for each of easy, normal and hard. bFirst forces easy;
	/// otherwise iSceneId 0 or 1 gives easy, 2 gives normal and any other value gives hard.
	/// </summary>
	int[] GenerateRandomTrunkOrder(int iScene,int iSceneId,bool bFirst=false)
	{
		
		Debug.Log("GenerateRandomTrunkOrder called "+ iScene + "  " );
		
		
		int[] trunkOrder = null;
		
		
		
		string[] strTrunkArray = null;
		int[] trunkOrderEasy = null;
		int[] trunkOrderNormal = null;
		int[] trunkOrderHard = null;
		
		
		float value= UnityEngine.Random.value;
		float value2 =UnityEngine.Random.value;
		float value3 =UnityEngine.Random.value;
		
		// Scene numbers run from 1 to 6. Any other value leaves the orders and the name array
		// null.
		if(iScene == 1)
		{
			if (value < 0.5f)
			{
				trunkOrderEasy = forestEasyTrunkOrder1;
				
			}else
			{
				trunkOrderEasy = forestEasyTrunkOrder2;
			}
			
			
			
			
			if(value2 <0.5f)
			{
				
				trunkOrderNormal= forestNormalTrunkOrder1;
			}else
			{
				
				trunkOrderNormal= forestNormalTrunkOrder2;				
			}
			
			if(value3<0.5f)
			{
				
				trunkOrderHard= forestHardTrunkOrder1;
			}else
			{
				
				trunkOrderHard= foresthardTrunkOrder2;
			}
			
			
			strTrunkArray = strForestTrunkArray;
		}else if(iScene == 2)
		{
			
			if (value < 0.5f)
			{
				trunkOrderEasy = desertEasyTrunkOrder1;
				
			}else
			{
				trunkOrderEasy = desertEasyTrunkOrder2;
			}
			
			trunkOrderNormal = desertNormalTrunkOrder1;
			
			if(value3<0.5f)
			{
				
				trunkOrderHard= desertHardTrunkOrder1;
			
			}else
			{
				
				trunkOrderHard= desertHardTrunkOrder2;
			}
			
			strTrunkArray = strDesertTrunkArray;
		}else if(iScene == 3)
		{
			
			if (value < 0.5f)
			{
				trunkOrderEasy = dungeonEasyTrunkOrder1;
				
			}else
			{
				trunkOrderEasy = dungeonEasyTrunkOrder2;
			}
			
			
			if(value2 <0.5f)
			{
				
				trunkOrderNormal= dungeonNormalTrunkOrder1;
			}else
			{
				
				trunkOrderNormal= dungeonNormalTrunkOrder2;				
			}
			
			if(value3<0.5f)
			{
				
				trunkOrderHard= dungeonHardTrunkOrder1;
			}else
			{
				
				trunkOrderHard= dungeonHardTrunkOrder2;
			}
			
			
			strTrunkArray = strDungeonTrunkArray;
		}else if(iScene == 4)
		{
			
			if (value < 0.5f)
			{
				trunkOrderEasy = palaceEasyTrunkOrder1;
				
			}else
			{
				trunkOrderEasy = palaceEasyTrunkOrder2;
			}
			
			
			if(value2 <0.5f)
			{
				
				trunkOrderNormal= palaceNormalTrunkOrder1;
			}else
			{
				
				trunkOrderNormal= palaceNormalTrunkOrder2;				
			}
			
			if(value3<0.5f)
			{
				
				trunkOrderHard= palaceHardTrunkOrder1;
			}else
			{
				
				trunkOrderHard= palaceHardTrunkOrder2;
			}
			strTrunkArray = strPalaceTrunkArray;
		}else if(iScene == 5)
		{
			
			if (value < 0.5f)
			{
				trunkOrderEasy = palaceOutEasyTrunkOrder1;
				
			}else
			{
				trunkOrderEasy = palaceOutEasyTrunkOrder2;
			}
			
			
			if(value2 <0.5f)
			{
				
				trunkOrderNormal= palaceOutNormalTrunkOrder1;
			}else
			{
				
				trunkOrderNormal= palaceOutNormalTrunkOrder2;				
			}
			
			if(value3<0.5f)
			{
				
				trunkOrderHard= palaceOutHardTrunkOrder1;
			}else
			{
				
				trunkOrderHard= palaceOutHardTrunkOrder2;
			}	
			strTrunkArray = strPalaceoutTrunkArray;
		}else if(iScene == 6)
		{
			if (value < 0.5f)
			{
				trunkOrderEasy = iceworldEasyTrunkOrder1;
				
			}else
			{
				trunkOrderEasy = iceworldEasyTrunkOrder2;
			}
						
			if(value2 <0.5f)
			{
				
				trunkOrderNormal= iceWorldNormalTrunkOrder1;
			}else
			{
				
				trunkOrderNormal= iceWorldNormalTrunkOrder2;				
			}
			
			if(value3<0.5f)
			{
				
				trunkOrderHard= iceworldHardTrunkOrder1;
			}else
			{
				
				trunkOrderHard= iceworldHardTrunkOrder2;
			}

			strTrunkArray = strIceworldTrunkArray;
		}
		
		if(bFirst)
		{
			trunkOrder = trunkOrderEasy;
			
		}else
		{
			if(iSceneId == 1 ||  iSceneId==0)
			{
				trunkOrder = trunkOrderEasy;
			}else if(iSceneId== 2)
			{
				trunkOrder = trunkOrderNormal;
			}else
			{
				trunkOrder = trunkOrderHard;
			}
		}
		
		// Each number is padded to two digits and matched with Contains against every name, so the
		// parts of a piece come out in array order. forestNormalTrunkOrder1 {9,13,11,12} maps "09"
		// to 8, "13" to 14, "11" to 10 and 11, and "12" to 12 and 13, giving {8,14,10,11,12,13}.
		List<int> list = new List<int>();
		for(int i=0;i<trunkOrder.Length;i++)
		{
			string pre= trunkOrder[i].ToString().PadLeft(2,'0');
			for(int j=0;j<strTrunkArray.Length;j++)
			{
				if(strTrunkArray[j].Contains(pre))
				{
					list.Add(j);
				}
			}

		}
		int[] iResult =  list.ToArray();
		return iResult;
	}
	
	public void CompleteCurrentScene()
	{
		
	}
	
	
	
	bool bInQteMode;
	bool bInBossMode;
	/// <summary>
	/// Selects which generator FixedUpdate runs. iPlatformMode is the mode it returns to after QTE,
	/// boss, shape-shift and tutorial stretches.
	/// </summary>
	int iPlatformType;
	
	static int PLATFORM_ENDLESS =1;
	static int PLATFORM_TUTORIAL =2;
	static int PLATFORM_FORCESHIFT =3;
	static int PLATFORM_QTE =4;
	static int PLATFORM_BOSS =5;
	
	
	
	/// <summary>
	/// This field has no initializer, so it keeps the int default 0, which differs from the five
	/// constants above.
	/// </summary>
	static int PLATFORM_ADVENTRUE;
	
	int iPlatformMode;
	
	public Vector3 GetQtePlatformPos()
	{
		return qteFirstPlatformPos;
	}
	
	/// <summary>
	/// On each step, every mode but forced shape-shift adds at most one piece, and only when the
	/// runner's x plus forwardOffset is past currentRightMost. With forwardOffset 30, the runner at
	/// 75 and currentRightMost 100, the sum is 105 &gt; 100, so a piece is added. Level and endless
	/// pieces advance iCurrentTrunkIndex here, not in their generators.
	/// </summary>
	void FixedUpdate()
	{
		// Unity's null test on a GameObject also treats a destroyed runner as missing. So nothing
		// runs until OnGameStartState, SetRunner or a character swap supplies a runner.
		if(!runner)
		{
			return;
		}
			
		runnerPosition = this.runner.transform.position;
		
		if(iPlatformType == PLATFORM_TUTORIAL)
		{
			if(runnerPosition.x + forwardOffset > currentRightMost)
			{
				GenerateTutorialPlatform();
			}
		}else	if(iPlatformType == PLATFORM_ADVENTRUE)
		{
			if(runnerPosition.x + forwardOffset > currentRightMost)
			{
				GenerateAdventurePlatform();
				iCurrentTrunkIndex++;
			}
		}else	if(iPlatformType == PLATFORM_ENDLESS)
		{
			if(runnerPosition.x + forwardOffset > currentRightMost)
			{
				GeneratePlatform();
			    iCurrentTrunkIndex++;
			}
		}else	if(iPlatformType == PLATFORM_QTE)
		{
			if(runnerPosition.x +forwardOffset > currentRightMost)
			{
				GenerateQtePlatform();
			}
		}else	if(iPlatformType == PLATFORM_FORCESHIFT)
		{
			if(iShapeShiftPlatformCount == 0)
			{
				GenerateFirstShapeShiftPlatform();
			}else
			{
				GenerateShapeShiftPlatform();
			}
		}else	if(iPlatformType == PLATFORM_BOSS)
		{
			if(runnerPosition.x + forwardOffset > currentRightMost)
			{
				GenerateQtePlatform();
			}
		}
	    
	    
	    
		// Pieces whose right end is more than removeDistance behind the runner are destroyed, and
		// entries that are already null are passed over. In the tutorial, only pieces with
		// "xunhuan" or "tutor" in their name are removed, so the "start" piece stays in the list.
		for(int i=0;i<platformList.Count;i++)
		{
			GameObject go =	platformList[i];
			if(go == null)
			{
				continue;
			}
			
			Transform rightEnd = go.transform.FindChild("rightend");

			
			if(rightEnd.position.x + removeDistance < runnerPosition.x)
			{
				if(GameState.isTutorialMode)
				{
					if(go.name.Contains("xunhuan") ||  go.name.Contains("tutor"))
					{
						platformList.RemoveAt(i);
						Destroy(go);
						go = null;
					}
				}else
				{
					platformList.RemoveAt(i);
					Destroy(go);
					go = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds the next tutorial piece: a random loop piece while bNeedLoopPlatform is set, otherwise
	/// the next scripted piece from iCurrentTrunkOrder. Once the index is past the end of the order
	/// it adds nothing, so the tutorial course ends there.
	/// </summary>
	void GenerateTutorialPlatform(){
		
		if(iCurrentTrunkIndex > iCurrentTrunkOrder.Length-1)
		{	
			return;
		}
		GameObject go=null;
		
		
		if(bNeedLoopPlatform )
		{
			int idx = UnityEngine.Random.Range(0, 5);
			string path = "Guankaroads/" + strTutorialLoopTrunks[idx];
			
			
			go = (GameObject)Instantiate(Resources.Load(path,typeof(GameObject)));
			 
		
		}else
		{
			string path = "Guankaroads/" + strCurrentAdventureTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
			go = (GameObject)Instantiate(Resources.Load(path,typeof(GameObject)));
			 
			
			
			iCurrentTrunkIndex++;
			
			bNeedLoopPlatform = true;
		}
		
		// firstCollider is found only for the tutorial's first piece. On each tutorial piece
		// added, its width grows by 40 and its center moves by 20, so its left edge stays put. A
		// collider of size 10 at center 0 spans -5 to 5, and it becomes size 50 at center 20,
		// spanning -5 to 45.
		if(firstCollider!=null)
		{
			if(firstCollider.size.x > 0)
			{
				boxsize = firstCollider.size;
				offset = firstCollider.center;
			    boxsize.x += 40;
				offset.x += 20;
				firstCollider.size = boxsize;
				firstCollider.center = offset;
			}
		}
		
		
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale= Vector3.one; 
		
		Transform leftEnd = go.transform.FindChild("leftend");

        Transform rightEnd = go.transform.FindChild("rightend");
		
		Vector3 newPosition=Vector3.zero;

		// The piece sits at the origin, so this shift puts leftend on currentRightMost. With
		// currentRightMost 120 and leftend and rightend at -4 and 26, the piece goes to 124 and
		// currentRightMost becomes 150. Both ends move together, so their difference is the same
		// before and after the move.
		newPosition.x = currentRightMost - leftEnd.position.x;


		go.transform.position = newPosition;
		currentRightMost = currentRightMost + rightEnd.position.x - leftEnd.position.x ;
		
		platformList.Add(go);
		
	}
	
	BoxCollider firstCollider;
	int testcount;
	BoxCollider qteBoxcollider;
	Vector3 qteBoxSize;
	Vector3 qteBoxoffset;
	
	Vector3 qteFirstPlatformPos;
	
	/// <summary>
	/// Appends one QTE road piece after currentRightMost, as the other generators do. It then
	/// leaves only the newest piece's "road1" collider enabled, resized to width 30 with a center
	/// set from the piece's length.
	/// </summary>
	public void GenerateQtePlatform()
	{
		
		
		string path = "qteroad/" + strQteLoopTrunks[iCurrentGameScene-1];
		 
		GameObject go=null;
		Object prefab = Resources.Load(path);
		go = (GameObject)Instantiate(prefab);
		prefab =null;
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale= Vector3.one;

		Transform leftEnd = go.transform.FindChild("leftend");
       
		Transform rightEnd = go.transform.FindChild("rightend");
		
		Vector3 newPosition=Vector3.zero;

		newPosition.x = currentRightMost - leftEnd.position.x ;

		go.transform.position = newPosition;
		
		currentRightMost = currentRightMost + rightEnd.position.x - leftEnd.position.x ;

		platformList.Add(go);
		
		iQteRoadCount++;
		
		if(iQteRoadCount==0)
		{
			
		  qteBoxcollider = go.transform.FindChild("road1").GetComponent<BoxCollider>();
		  boxsize = qteBoxcollider.size;
		  offset = qteBoxcollider.center;
		  
		  qteFirstPlatformPos = newPosition;

		}else if( iQteRoadCount > 0)
		{

		
			
			// Setting the parent made the new piece the last child. Stopping at childCount-1
			// therefore keeps its collider enabled while the earlier QTE roads' colliders are
			// turned off.
			for(int i=0;i<transform.childCount-1;i++)
			{
				GameObject go2 =	transform.GetChild(i).gameObject;
				if(go2 != null)
				{
					if(go2.name.Contains("qte"))
					  {
						BoxCollider previousCollider = go2.transform.FindChild("road1").GetComponent<BoxCollider>();
						previousCollider.enabled=false;
					  }
					
				}			
				
			}
			
			
			BoxCollider mycollider = go.transform.FindChild("road1").GetComponent<BoxCollider>();
			Transform boxtran = go.transform.FindChild("road1");
		  boxsize = mycollider.size;
		  offset = mycollider.center;
			
			boxsize.x = 30;
			
		  // The center depends on whether road1 is turned around on y. With leftend and rightend
		  // at local x -10 and 40 (length 50), an unturned road gets center x 25 + 2 - 15 = 12,
		  // and a turned one gets -25 + 15 = -10.
		  float angle = boxtran.transform.localEulerAngles.y;
		if(Mathf.Approximately(angle, -180)||Mathf.Approximately(angle, 180))
		  {
		    offset.x = -( rightEnd.localPosition.x-leftEnd.localPosition.x)/2  + 15 ;
			 

			}else
			{
				 offset.x = ( rightEnd.localPosition.x-leftEnd.localPosition.x)/2 + 2 - 15  ;
			}
		  
		  mycollider.size = boxsize;
		  mycollider.center = offset;
		  
		}
		
	}
	
	
	
	/// <summary>
	/// Lays the next piece of the scene's shape-shift list. When the list is used up, it restores
	/// iPlatformMode and lays nothing.
	/// </summary>
	void GenerateShapeShiftPlatform()
	{
		 GetShapeShiftReplacePlatform();
		
		if( iShapeShiftPlatformCount > strShapeShiftTrunks.Length -1)
		{
			bInForceShapeShife = false;
			iPlatformType = iPlatformMode;
			
			return;
		}
		
		string path = "bianshenroads/" + strShapeShiftTrunks[iShapeShiftPlatformCount];
		 
		GameObject go=null;
		Object prefab = Resources.Load(path);
		go = (GameObject)Instantiate(prefab);
		prefab =null;
		// Releases assets that are no longer referenced after each load; GenerateAdventurePlatform
		// does the same.
		Resources.UnloadUnusedAssets();
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale= Vector3.one;

		Transform leftEnd = go.transform.FindChild("leftend");

        Transform rightEnd = go.transform.FindChild("rightend");
		

		
		Vector3 newPosition=Vector3.zero;

		 
		newPosition.x = currentRightMost - leftEnd.position.x ;

		go.transform.position = newPosition;
		
		currentRightMost = currentRightMost + rightEnd.position.x - leftEnd.position.x ;

		platformList.Add(go);
		
		iShapeShiftPlatformCount++;
		
	}
	
	
	/// <summary>
	/// Lays the level piece at iCurrentTrunkIndex, and the caller advances the index. Past the end
	/// of the order it does nothing, so a level's course ends after its last piece.
	/// </summary>
	void GenerateAdventurePlatform()
	{
		if(iCurrentTrunkIndex > iCurrentTrunkOrder.Length-1)
		{	
			return;
		}
		
		string path = "Guankaroads/" + strCurrentAdventureTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		 
		GameObject go=null;
		Object prefab = Resources.Load(path);
		go = (GameObject)Instantiate(prefab);
		prefab =null;
		Resources.UnloadUnusedAssets();
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale= Vector3.one;

		Transform leftEnd = go.transform.FindChild("leftend");

        Transform rightEnd = go.transform.FindChild("rightend");
		

		
		Vector3 newPosition=Vector3.zero;

		newPosition.x = currentRightMost - leftEnd.position.x ;

		go.transform.position = newPosition;
		
		currentRightMost = currentRightMost + rightEnd.position.x - leftEnd.position.x ;

		platformList.Add(go);
		
	}
	
	
	/// <summary>
	/// Lays the next endless piece. When the current order is used up, it first moves to the next
	/// scene: the piece index returns to 0, a new order is built, and the background, buildings,
	/// water and music change.
	/// </summary>
	void GeneratePlatform()
	{
		
		if(iCurrentTrunkOrder!=null && iCurrentTrunkIndex > iCurrentTrunkOrder.Length-1)
		{
			iCurrentTrunkIndex =0;
			iCurrentGameScendIndex ++;
			// prindex is taken before the wrap and passed to GenerateRandomTrunkOrder as the
			// difficulty. From index 0, the first change gives prindex 1, which is easy. After the
			// wrap, an index of 0 or 1 is raised by 2, so index 1 becomes 3 and
			// iCurrentSceneOrder[3] is the next scene. The change after that gives prindex 4,
			// which is hard.
			int prindex = iCurrentGameScendIndex;
			
			iCurrentGameScendIndex = iCurrentGameScendIndex % iCurrentSceneOrder.Length;
			
			if(iCurrentGameScendIndex==0)
			{
				sceneLoopCount++;
			}
			
		    if(iCurrentGameScendIndex <2)
			{
				iCurrentGameScendIndex +=2;
			}
			
			iCurrentGameScene = iCurrentSceneOrder[iCurrentGameScendIndex];
			
			iCurrentTrunkOrder = GenerateRandomTrunkOrder(iCurrentGameScene,prindex);
			
			StartCoroutine(ChangeBackground());	
			GameState.iCurrentGameScene =  iCurrentGameScene;
			
			SoundManager.PlayGameBgSound(iCurrentGameScene);
			
		}
		
		GameObject go=null;
		
		string path=null;
		if(iCurrentGameScene == 1)
		{
			
			path = "newroad/" + strForestTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
			
		}else if(iCurrentGameScene == 2)
		{
			path = "newroad/" + strDesertTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}else if(iCurrentGameScene == 3)
		{
			path = "newroad/" + strDungeonTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];			
		}else if(iCurrentGameScene == 4)
		{
			path = "newroad/" + strPalaceTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}else if(iCurrentGameScene == 5)
		{
			path = "newroad/" + strPalaceoutTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}else if(iCurrentGameScene == 6)
		{
			path = "newroad/" + strIceworldTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}
		
		go = (GameObject)Instantiate(Resources.Load(path,typeof(GameObject)));
		
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale= Vector3.one;

		Transform leftEnd = go.transform.FindChild("leftend");

        Transform rightEnd = go.transform.FindChild("rightend");

		// Spawned names end in "(Clone)", which has no dash, so spaceOffset goes before unsuffixed
		// pieces and first parts. "ForestTrunk11-1(Clone)" gets a gap, while
		// "ForestTrunk11-2(Clone)" is joined straight on.
		if(go.name.Contains("-1") ||  !go.name.Contains("-"))
		{
			currentRightMost += spaceOffset;
		}
		Vector3 newPosition=Vector3.zero;

		newPosition.x = currentRightMost - leftEnd.position.x ;




		go.transform.position = newPosition;
		currentRightMost = currentRightMost + rightEnd.position.x - leftEnd.position.x ;

		platformList.Add(go);
		
	}
	
	
	
	
	/// <summary>
	/// Returns the piece names for levels 1 to 26, or null for any other level.
	/// </summary>
	string[] GetCurrentLevelTrunk(int level)
	{
		if(level == 1)
		{
			return strAdventureLevel1Trunks;
		}else if(level == 2)
		{
			return strAdventureLevel2Trunks;
		}else if(level == 3)
		{
			return strAdventureLevel3Trunks;
		}else if(level == 4)
		{
			return strAdventureLevel4Trunks;
		}else if(level == 5)
		{
			return strAdventureLevel5Trunks;
		}else if(level == 6)
		{
			return strAdventureLevel6Trunks;
		}else if(level == 7)
		{
			return strAdventureLevel7Trunks;
		}else if(level == 8)
		{
			return strAdventureLevel8Trunks;
		}else if(level == 9)
		{
			return strAdventureLevel9Trunks;
		}else if(level == 10)
		{
			return strAdventureLevel10Trunks;
		}else if(level == 11)
		{
			return strAdventureLevel11Trunks;
		}else if(level == 12)
		{
			return strAdventureLevel12Trunks;
		}else if(level == 13)
		{
			return strAdventureLevel13Trunks;
		}else if(level == 14)
		{
			return strAdventureLevel14Trunks;
		}else if(level == 15)
		{
			return strAdventureLevel15Trunks;
		}else if(level == 16)
		{
			return strAdventureLevel16Trunks;
		}else if(level == 17)
		{
			return strAdventureLevel17Trunks;
		}else if(level == 18)
		{
			return strAdventureLevel18Trunks;
		}else if(level == 19)
		{
			return strAdventureLevel19Trunks;
		}else if(level == 20)
		{
			return strAdventureLevel20Trunks;
		}else if(level == 21)
		{
			return strAdventureLevel21Trunks;
		}else if(level == 22)
		{
			return strAdventureLevel22Trunks;
		}else if(level == 23)
		{
			return strAdventureLevel23Trunks;
		}else if(level == 24)
		{
			return strAdventureLevel24Trunks;
		}else if(level == 25)
		{
			return strAdventureLevel25Trunks;
		}else if(level == 26)
		{
			return strAdventureLevel26Trunks;
		}
		return null;
	}
	
	/// <summary>
	/// Returns a Resources path under "scene bg/" for the current scene's background. A scene
	/// outside 1 to 6 gives the folder path alone.
	/// </summary>
	string GetRandomBgPath()
	{
		string strResult = string.Empty;
		if(iCurrentGameScene == 1)
		{
			string[] strBgName = new string[]{"Forest Background","Forest Background1","Forest Background2","Forest Background3"};
			
			int index =UnityEngine.Random.Range(0,1);
			
			strResult = strBgName[index] ;
			
		}else if(iCurrentGameScene == 2)
		{
			string[] strBgName = new string[]{"Desert Background","Desert Background1","Desert Background2"};
			
			int index =UnityEngine.Random.Range(0,1);
			
			strResult = strBgName[index] ;
			
			
		}else if(iCurrentGameScene == 3)
		{
			string[] strBgName = new string[]{"Dungeon Background","Dungeon Background1","Dungeon Background2"};
			
			int index =UnityEngine.Random.Range(0,1);
			
			strResult = strBgName[index] ;
		}else if(iCurrentGameScene == 4)
		{
			strResult = "Palace Background";
		}else if(iCurrentGameScene == 5)
		{
			string[] strBgName = new string[]{"PalaceOut Background","PalaceOut Background1","PalaceOut Background2"};
			
			int index =UnityEngine.Random.Range(0,1);
			
			strResult = strBgName[index] ;
		}else if(iCurrentGameScene == 6)
		{
			string[] strBgName = new string[]{"Snow Background","Snow Background1"};
			
			int index =UnityEngine.Random.Range(0,1);
			
			strResult = strBgName[index] ;
		}
		string path = "scene bg/" + strResult;
		
		return path;
		
		
	}
	
	/// <summary>
	/// Sets up a run. It finds the runner by tag, picks the scene and piece order for tutorial,
	/// level or endless play, loads the background and lays the first piece at the origin. Endless
	/// runs start with the scene's first name-array entry and then follow the order from position
	/// 0.
	/// </summary>
	public void OnGameStartState()
	{
		runner = GameObject.FindWithTag("runner");
		if(runner!=null)
		{
			runnerClass = runner.GetComponent<Runner>();
		}
		
		runnerPosition = runner.transform.position;
		
		
		if(GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
		{
			if(GameState.isTutorialMode)
			{
				
				iCurrentGameScene =1;
				iCurrentTrunkOrder = AdventureLevelData.tutorialChunkOrder;
				strCurrentAdventureTrunkArray = strTutorialTrunks;
				
				bNeedLoopPlatform =true;
				
			}else
			{
			   iCurrentGameScene  = AdventureLevelData.iCurrentScene;
				
				 iCurrentTrunkOrder = AdventureLevelData.iCurrentChunkOrder;
				
				strCurrentAdventureTrunkArray  = GetCurrentLevelTrunk(AdventureLevelData.iCurrentLevel);
				
				
				
			}
		}else
		{
			
			
			// When GameData.bXMEanble is set, the scene order comes from
			// MathUitl.BuildRandomSequence; otherwise GenerateSceneOrder builds it.
			if(GameData.bXMEanble)
			{
				int[] array =  MathUitl.BuildRandomSequence(1,6);
				iCurrentSceneOrder= array;
			}else
			{
				GenerateSceneOrder();
			}
			 
			
			
			
			iCurrentGameScene = iCurrentSceneOrder[0];
			
			// bFirst forces the easy order for the opening scene.
			iCurrentTrunkOrder = GenerateRandomTrunkOrder(iCurrentGameScene,0,true);
			
		}
		
		
		
		
		GameObject go = null;
		
		
		
		// StartCoroutine runs LoadBg up to its first yield at once, so the background exists
		// before the course is built.
		StartCoroutine(LoadBg());
		
		
		
		if(GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
		{
				
				if(GameState.isTutorialMode)
				{
					Object prefab = Resources.Load("Guankaroads/" + strTutorialTrunks[0]);
					 go = (GameObject)Instantiate(prefab);
					prefab =null;
					
					firstCollider=	go.transform.FindChild("lu2_10").GetComponent<BoxCollider>();
				}else
				{
					go = (GameObject)Instantiate(Resources.Load("Guankaroads/" + strAdventureDefaultTrunks[AdventureLevelData.iCurrentLevel-1]));
				}	
				

		}else
		{
		 
			 
			string	path=null;
			
			if(iCurrentGameScene == 1)
			{
				path = "newroad/" + strForestTrunkArray[0];
			}else if(iCurrentGameScene == 2)
			{
				path = "newroad/" + strDesertTrunkArray[0];
			}else if(iCurrentGameScene == 3)
			{
				path = "newroad/" + strDungeonTrunkArray[0];
				
			}else if(iCurrentGameScene == 4)
			{
				path = "newroad/" + strPalaceTrunkArray[0];
			}else if(iCurrentGameScene == 5)
			{
				path = "newroad/" + strPalaceoutTrunkArray[0];
			}else if(iCurrentGameScene == 6)
			{
				path = "newroad/" + strIceworldTrunkArray[0];
			}
			
			
			go = (GameObject)Instantiate(Resources.Load(path,typeof(GameObject)));
		}
		 

		
		
		
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale= Vector3.one;

		Transform leftEnd = go.transform.FindChild("leftend");

        Transform rightEnd = go.transform.FindChild("rightend");
				
        // The piece is at the origin, so its rightend world x is where the next piece starts.
        currentRightMost = rightEnd.position.x ;
		
		GameState.iCurrentGameScene =iCurrentGameScene;
		
		SoundManager.PlayGameBgSound(iCurrentGameScene);
		gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		
		
		platformList.Add(go);
		
		if(iCurrentGameScene == 2)
		{
			desertBuldings.gameObject.SetActive(true);
		}else
		{
			desertBuldings.gameObject.SetActive(false);
		}
		
	}
	
	
	/// <summary>
	/// Shows the "/hudie" scene object only in scene 1. It then loads the scene background under
	/// the main camera at local origin and keeps it as iCurrentBg for the next cross-fade.
	/// </summary>
	IEnumerator LoadBg(){
		
		
		
		string bgPath = GetRandomBgPath();
		if(iCurrentGameScene != 1)
		{
			GameObject.Find("/hudie").SetActive(false);
		}else
		{
			GameObject.Find("/hudie").SetActive(true);
		}
		
		if(bgPath!=string.Empty)
		{
			Debug.Log(" LoadBg file path  " +Application.persistentDataPath + "/scenebg_0525_v1.1.assetbundle");
			
			
				Object prefab = Resources.Load(bgPath);
				GameObject bg = (GameObject)Instantiate(prefab);
			    
			    bg.transform.parent = Camera.main.transform;
			  bg.transform.localPosition = Vector3.zero;
			    
			    
				iCurrentBg = bg;
				
				
				prefab=null;
				Resources.UnloadUnusedAssets();
				
				yield return null;
		}
	}
	
	
	/// <summary>
	/// Builds the endless scene order. The first scene comes from one of five 0.2-wide bands of
	/// Random.value, so 0.45 gives 3. The second is drawn from 1 to 4 and the third from 2 to 5
	/// (the int overload excludes the upper bound), each redrawn until it differs from the earlier
	/// ones. Scenes from MathUitl.BuildRandomSequence(2,5) that are not yet used follow, in that
	/// sequence's order.
	/// </summary>
	void GenerateSceneOrder()
	{
		float value =UnityEngine.Random.value;
		int firstscene =1;
		if(value <0.2f)
		{
			firstscene  =1;
		}else  if(value >=0.2f && value < 0.4f)
		{
			firstscene =2;
		}else if(value >=0.4f && value < 0.6f)
		{
			firstscene = 3;
		}else if(value >=0.6f && value< 0.8f)
		{
			firstscene =4;
		}else
		{
			firstscene =5;
		}
		
		int secondscene = UnityEngine.Random.Range(1,5);
		while(secondscene == firstscene)
		{
			secondscene =  UnityEngine.Random.Range(1,5);
		}
		int thirdscene = UnityEngine.Random.Range(2,6);
		while(thirdscene == firstscene || thirdscene == secondscene)
		{
			thirdscene = UnityEngine.Random.Range(2,6);
		}
		
		int[] seed2to5 = MathUitl.BuildRandomSequence(2,5);
		
		
		List<int> list = new List<int>();
		for(int i=0;i<seed2to5.Length;i++)
		{
			if(seed2to5[i]!= firstscene && seed2to5[i]!=thirdscene && seed2to5[i] != secondscene)
			{
				list.Add(seed2to5[i]);
			}
		}
		
		int[] reminders = list.ToArray();
		int[] totalOrder = new int[3+reminders.Length];
		totalOrder[0] = firstscene;
		totalOrder[1] = secondscene;
		totalOrder[2] = thirdscene;
		
		for(int i=3;i<totalOrder.Length;i++)
		{
			totalOrder[i] = reminders[i-3];
		}
		
		
		iCurrentSceneOrder = totalOrder;
	}
	
	/// <summary>
	/// Loads the next scene's background under the camera and sets alpha 0 on each of its renderers
	/// that has a "_Color" property. It then switches the water and desert buildings for the new
	/// scene and starts the fade. oldBgs is read from iCurrentBg, so a background must already be
	/// loaded.
	/// </summary>
	IEnumerator ChangeBackground(){
		string bgPath = GetRandomBgPath();
		Debug.Log(" ChangeBackground file path  " +Application.persistentDataPath + "/scenebg_0525_v1.1.assetbundle");
				oldBgs  = iCurrentBg.GetComponentsInChildren<Renderer>();
				
				Object prefab = Resources.Load(bgPath);
				
				iNextBg = (GameObject)Instantiate(prefab);
				
				prefab = null;
				
				Resources.UnloadUnusedAssets();
				
				iNextBg.transform.parent = Camera.main.transform;
				iNextBg.transform.localPosition = Vector3.zero;
				iNextBg.transform.localEulerAngles = Vector3.zero;
				
				newBgs = iNextBg.GetComponentsInChildren<Renderer>();
		
		if(iCurrentGameScene == 3)
		{
			water.SetActive(true);
		}else
		{
			water.SetActive(false);
		}
		
		if(iCurrentGameScene == 2)
		{
			desertBuldings.gameObject.SetActive(true);
		}else
		{
			desertBuldings.gameObject.SetActive(false);
		}
		
		foreach(Renderer r in newBgs)
		{
			
			if(r.material.HasProperty("_Color"))
			{
				Color color = r.material.GetColor("_Color");
				color.a = 0;
				
				r.material.SetColor("_Color",color);
			}
		}
		
		TransformBackground();
		
		yield return null;
		
	}
	
	/// <summary>
	/// Tweens a value from 1 to 0 linearly over 2 seconds on this object. It calls UpdateAlpha with
	/// the value on each update and OnComplete at the end.
	/// </summary>
	void TransformBackground()
	{
		iTween.ValueTo(gameObject,iTween.Hash("time",2,"from",1,"to",0,"onupdatetarget",gameObject,"onupdate","UpdateAlpha"
		, "easetype" , iTween.EaseType.linear,"oncomplete","OnComplete"));
		
	}
	
	/// <summary>
	/// Old renderers get alpha value and new ones get 1 - value. At 0.25, the old background is at
	/// 0.25 and the new one at 0.75.
	/// </summary>
	void UpdateAlpha(float value)
	{
		foreach(Renderer r in oldBgs)
		{
			if(r.material.HasProperty("_Color"))
			{
				Color color = r.material.GetColor("_Color");
				color.a = value;
				
				r.material.SetColor("_Color",color);
			}
			
			
		}
		
		foreach(Renderer r in newBgs)
		{
			
			if(r.material.HasProperty("_Color"))
			{
				Color color = r.material.GetColor("_Color");
				color.a = 1-value;
				
				r.material.SetColor("_Color",color);
			}
		}
	}
	
	/// <summary>
	/// After the fade, the old background is destroyed and the new one's ScrollPicture components
	/// are enabled. The new background becomes iCurrentBg for the next change.
	/// </summary>
	void OnComplete()
	{
		Destroy(iCurrentBg);
		
		ScrollPicture[] picture = iNextBg.GetComponentsInChildren<ScrollPicture>();
		foreach(ScrollPicture p in picture)
		{
			p.enabled=true;
		}
		
		iCurrentBg = iNextBg;
		iCurrentBg.transform.localEulerAngles = Vector3.zero;
	}
	
	IEnumerator CongraArchieveEx(){
		yield return new WaitForSeconds(3);
		
	}
	
	/// <summary>
	/// Revives the runner. The full-screen enemy clear is scheduled 1.3 seconds ahead and the
	/// camera is paused. The runner is moved to GetRebornPoint unless that returned zero, and it
	/// gets 70% of GameData.MaxLifeHP. It is hidden for 0.8 seconds under a light effect, then
	/// shown again running and with gravity.
	/// </summary>
	public IEnumerator RunnerReborn()
	{
		
		Invoke("ClearEnemyAfterFreeReborn",1.3f);
		
		Camera.main.GetComponent<CameraTrack>().GamePause();
		
		Vector3 rebornPoint = GetRebornPoint();
		if(rebornPoint != Vector3.zero)
		{
			runner.transform.position = rebornPoint;
			runner.collider.enabled = true;
		}
		
		runner.GetComponent<Runner>().lifeHP = GameData.MaxLifeHP * 0.7f;
		runner.SetActive(false);
		
		Object prefab = Resources.Load("Animations/plane_guangsu");
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = runner.transform;
		go.transform.localPosition = new Vector3(0.1f,0.1f,0);
		go.GetComponent<RebornLight>().runner = runner.transform;
		prefab = null;
		yield return new WaitForSeconds(0.8f);
		
		runner.rigidbody.velocity = Vector3.zero;
		
		runner.GetComponent<ActionCtrl>().OnTriggerFlash();
		runner.SetActive(true);
		// Setting Y and then toggling it leaves Y free whatever it was before, while X stays
		// frozen. The later pair unfreezes X the same way, so the runner is held on x for 0.5
		// seconds.
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
		runner.rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;
		runner.GetComponent<ActionCtrl>().UseGravity(true);
		runner.GetComponent<ActionCtrl>().EnableHandleFailLevel(false);
		runner.GetComponent<ActionCtrl>().CanTap = true;
		runner.GetComponent<Runner>().SubState(RunnerState.Dead);
		
		runner.animation.Play("run");
		
		SoundManager.PlaySfxRebornDrop();
		
		yield return new WaitForSeconds(0.5f);
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		runner.rigidbody.constraints ^= RigidbodyConstraints.FreezePositionX;
		Camera.main.GetComponent<CameraTrack>().GameResume();
	}
	
	void ClearEnemyAfterFreeReborn()
	{
		SoundManager.PlaySfxClearFullEnemy();
		GameEventManager.TriggerClearFullScreenEnemy();
	}
	
	/// <summary>
	/// Finds the piece around the runner, using runnerPosition from the last FixedUpdate, then
	/// walks forward to the end of a whole piece. It returns a point 0.8 before that piece's right
	/// end. The list is first compacted so destroyed entries do not break indexing. An empty list
	/// gives Vector3.zero, which RunnerReborn takes as no move.
	/// </summary>
	public Vector3 GetRebornPoint()
	{

		if(platformList != null && platformList.Count > 0)
		{
			float runnerX = runnerPosition.x;
			int platformCount = platformList.Count;
			GameObject platform;
			Transform lastChild=null,child;
			
			GameObject[] olds = platformList.ToArray();
			platformList.Clear();
			for(int i=0;i<olds.Length;i++)
			{
				if(olds[i]!=null)
				{
					platformList.Add(olds[i]);
				}
			}
			platformCount = platformList.Count;
			int tunkIdx = 0;
			for (int i = 0; i < platformCount; ++i)
			{
				platform = platformList[i];
				child = platform.transform.FindChild("leftend");
				Transform childhR = platform.transform.FindChild("rightend");
				
				
				
				// A piece matches when it contains the runner's x, or when the runner is in the
				// gap between the previous piece's right end and this piece's left end. The last
				// match wins.
				if(  ( (childhR.position.x > runnerX && child.position.x < runnerX) || (lastChild!=null && lastChild.position.x < runnerX && child.position.x > runnerX)))
				{
					tunkIdx = i;
				}
				lastChild = childhR;
			}
			
			string curPlatformName;
			// Moves forward until a piece that ends a whole piece is found: a single piece, or the
			// last part of a multi-part piece. If the list runs out, a new piece of the level, or
			// else an endless one, is generated, which also advances the piece index.
			do
			{
				if(tunkIdx < platformList.Count-1)
				{
				    curPlatformName = platformList[tunkIdx+1].name;
				}else
				{
					if(iPlatformType == PLATFORM_ADVENTRUE)
					{
						GenerateAdventurePlatform();
					}else
					{
						GeneratePlatform();
					}
				    // Matches the increment FixedUpdate makes after generating a level or endless
				    // piece.
				    iCurrentTrunkIndex++;
				    curPlatformName = platformList[platformList.Count-1].name;
				}
			}while(!IsRebornTrunk(platformList[tunkIdx++].name, curPlatformName  ));
			
			// Get the reborn trunk and reborn point.
			platform = platformList[tunkIdx-1];
			Transform rightEnd = platform.transform.FindChild("rightend");
			
			// Tweens on the camera are stopped and all HOTween tweens are completed before the
			// camera is placed, so they do not move it afterwards.
			iTween.Stop(Camera.main.gameObject);
            HOTween.Complete();
			Camera.main.transform.position = new Vector3(rightEnd.position.x - 0.8f, 0.9f, -2.5f);
			Camera.main.transform.localEulerAngles = new Vector3(0.1f, 0, 0);
			Camera.main.fieldOfView = 30;
			// Viewport z is the distance from the camera to the plane z = 1, which is 3.5 for the
			// camera at z -2.5 facing forward. The reborn y is the world y three quarters of the
			// way up the screen at that distance.
			float ld =  Camera.main.WorldToViewportPoint(new Vector3(0,0,1)).z;
			float rebornpointy =Camera.main.ViewportToWorldPoint(new Vector3(0,0.75f,ld)).y;
			
			
			return new Vector3(rightEnd.position.x - 0.8f, rebornpointy, 1);
		}
		return Vector3.zero;
	}
	
	
	/// <summary>
	/// Tells whether trunkName ends a whole piece, given the name of the piece after it. For parted
	/// pieces it compares the number between "Trunk" and the dash. "ForestTrunk11-1(Clone)"
	/// followed by "ForestTrunk11-2(Clone)" gives "11" and "11", so false; followed by
	/// "ForestTrunk12-1(Clone)" it gives "11" and "12", so true. A following name without a dash
	/// gives true, and an empty one gives false.
	/// </summary>
	bool IsRebornTrunk(string trunkName,string nextTrunkName="")
	{
		// Names without "-" are whole pieces and count as reborn points at once, and so are a level's
		// pieces ("guanqia03-2"), whose dash numbers the level's pieces, not the parts of one piece.
		bool bCaculatePosition =	trunkName.Contains("-") && trunkName.Contains("Trunk");
		if(!bCaculatePosition)
		{
			return true;
		}
		
		string keyword = "Trunk";
		string strId = trunkName.Substring(trunkName.IndexOf(keyword)+keyword.Length);
		
		if(nextTrunkName!=string.Empty)
		{
			if(!nextTrunkName.Contains("-"))
			{
				return true;
			}else
			{
			    string nextStrId = nextTrunkName.Substring( nextTrunkName.IndexOf(keyword) + keyword.Length );
				string strId2 = strId.Substring(0,strId.IndexOf("-"));
				string strId3 = nextStrId.Substring(0,nextStrId.IndexOf("-"));
				if(strId2 != strId3)
				{
					return true;
				}
				
			}
		}

		
		
		return false;
	}
}
