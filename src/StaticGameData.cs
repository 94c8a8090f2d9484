/*
 * Fixed game tables read through static fields: damage ratios, range data, rewards per map, ranks,
 * score conversion factors, item names, achievement thresholds and war goody collections. The
 * static constructor indexes mapInfos by name into mapInfoByMapName. Some tables are tied together
 * by strings: goody names repeat the item names, and the achievement maps repeat map names.
 */
using Valbezo;
using System.Collections.Generic;
using UnityEngine;


public class StaticGameData {
	
	// Special friendly fire rule
	public static readonly float coverDamageRatio = 0.1f;
	
	/// <summary>
	/// Read as [damage type, armor type]: six rows in the order the row comments give, and seven
	/// armor columns. For example, a Rocket against armor column 4 deals 0.1 of its damage, and a
	/// Flame against column 1 deals half. The fourth row is all zeros.
	/// </summary>
	public static readonly float[,] damageRatioPerArmorDamageType = new float[6,7] { // Weapon DamageType x MobArmor
		{0f, 1f, 1f, 1f, 1f, 1f, 0f}, // Projectile
		{0f, 1f, 1f, 1f, 0.1f, 0.4f, 0f}, // Rocket
		{0f, 1f, 1f, 1f, 1f, 1f, 0f}, // Explosion
		{0f, 0f, 0f, 0f, 0f, 0f, 0f}, // VulnerableToLaser = No Use

		{0f, 0f, 0f, 0f, 0f, 0.1f, 0f}, // BomberStrike
		{0f, 0.5f, 0.5f, 0.5f, 0f, 0.1f, 0f} // Flame
	};
	
	/// <summary>
	/// Four RangeData entries, each with a colour of alpha 0.3 and a list of unit names. Only the
	/// first also takes a RangeData.Entry.
	/// </summary>
	public static readonly RangeData[] ranges = {
		
		new RangeData(0, 0.5f, 0.25f, 0.5625f, new Color(0.25f, 0.03f, 0.35f, 0.3f),
		              new string [] {"M41", "HtTank", "T64", "M44", "SpecOps", "Corp", "Sapper", "Rifleman", "MachineGunner", "Flamethrower", "Sniper", "Gunner", "Bazooka", "Shotgun"},
		              new RangeData.Entry(RangeData.ERange.BAZOOKAIST, 33, 77, false, 30, true, true)),
		
		new RangeData(0.25f, 1f, 0.3f, 0.65f, new Color(0.63f, 0, 0, 0.3f),
		              new string [] {"M41", "HtTank", "T64", "M44", "SpecOps", "Corp", "Sapper", "Gunner", "Bazooka", "Shotgun"}),
		
		new RangeData(0.28f, 0.95f, 0.40f, -0.5f, new Color(0f, 0.24f, 0.5f, 0.3f),
		              new string [] {"M41", "HtTank", "T64", "M44", "SpecOps", "Corp", "Sapper"}),
		
		new RangeData(-0.5f, -0.18f, 0.3f, 0.65f, new Color(0f, 0f, 1f, 0.3f),
		              new string [] {"MachineGunner", "Flamethrower", "Flamethrower", "Flamethrower", "Flamethrower", "Flamethrower", "Flamethrower", "Flamethrower", "Extendable", "Rocket", "Rocket", "Rocket", "Rocket", "Bazooka", "Burning", "Bomber"})};
	
	/// <summary>
	/// Read each row through the MapInfo constructor: name, experience bonus at the first win,
	/// whether an air-support item is given and which one, then the service cross, service star and
	/// soldier medal amounts. Example: Valbezo Canyon P1 gives 100 bonus experience, 50 for the
	/// service cross and 2000 for the service star.
	/// </summary>
	public static readonly MapInfo[] mapInfos =  {
		new MapInfo("Valbezo Training Camp P1", 0, true, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 1500, 30),	// Tuto mission (00)
		new MapInfo("Valbezo Village P1", 0, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),			// Normal (01) 
		new MapInfo("Valbezo Lake P1", 50, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 1500, 30),
		new MapInfo("Valbezo Chopper Coast P1", 50, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 30, 1500, 30),
		new MapInfo("Valbezo Snow Lost P1", 100, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 30, 2000, 30),
		new MapInfo("Valbezo Canyon P1", 100, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 50, 2000, 30),		// Normal (05) / Hard (07)
		new MapInfo("Valbezo Gulf Coast P1", 200, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 50, 2500, 30),	// Hard (06)
		new MapInfo("Valbezo Farm P1", 200, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),			// Normal (09)
		new MapInfo("Valbezo Castle P1", 200, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 75, 2500, 30),
		new MapInfo("Valbezo CloudCoaster P1", 300, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 75, 3000, 30),	// Normal (11)
		new MapInfo("OMO Intro", 300, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),					// Normal (12) => Not in use because of no victory mission
		new MapInfo("OMO Training Camp P1", 500, true, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),		// Normal (Not in use)
		new MapInfo("OMO Village P1", 1000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),			// Normal (14)
		new MapInfo("OMO Lake P1", 1000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 1500, 30),
		new MapInfo("OMO Chopper Coast P1", 1500, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 1500, 30),
		new MapInfo("OMO P1 Snow Lost", 1500, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 2000, 30),
		new MapInfo("OMO Canyon P1", 2000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 2000, 30),
		new MapInfo("OMO Gulf Coast P1", 2000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),
		new MapInfo("OMO Farm P1", 3000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),
		new MapInfo("OMO Castle P1", 3000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 2500, 30),
		new MapInfo("OMO Cloud Coaster P1", 3000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 3000, 30),  // Normal (25)
		new MapInfo("HTValbezo Intro", 5000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),				// Normal (26) => Not in use because of no victory mission
		new MapInfo("HTValbezo Intro Mission", 5000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),      // Normal (Not in use)
		new MapInfo("HTValbezo Village P1", 10000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30), 	// Normal (27)
		new MapInfo("HTValbezo Lake P1", 10000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 1500, 30),
		new MapInfo("HTValbezo Chopper Coast P1", 15000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 1500, 30),
		new MapInfo("HTValbezo Snow Lost P1", 15000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 2000, 30),
		new MapInfo("Valbezo Mars P1", 20000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 2000, 30),
		new MapInfo("HTValbezo Canyon P1", 20000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 2000, 30),
		new MapInfo("HTValbezo Gulf Coast P1", 30000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),
		new MapInfo("HTValbezo Farm P1", 30000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 0, 30),
		new MapInfo("HTValbezo Castle P1", 30000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 2500, 30),
		new MapInfo("HTValbezo Cloud Coaster P1", 50000, false, AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES, 0, 3000, 30) // Normal (37)
	};

	/// <summary>
	/// Filled from mapInfos. Every mapName above is distinct, which a dictionary keyed by name needs.
	/// </summary>
	public static readonly Dictionary<string, MapInfo> mapInfoByMapName = new Dictionary<string, MapInfo>();

	/// <summary>
	/// Dictionary.Add throws on a repeated name, which would make the whole type fail to
	/// initialise.
	/// </summary>
	static StaticGameData() {
		foreach (MapInfo mapInfo in mapInfos) {
			mapInfoByMapName.Add(mapInfo.mapName, mapInfo);
		}
	}
    
	/// <summary>
	/// Each rank: its name key, its sprite and the experience it starts at, listed in ascending order.
	/// </summary>
	public static readonly ScoreManager.Level[] levels = {
		new ScoreManager.Level("T_RANK_1", "rank_1", 0),
		new ScoreManager.Level("T_RANK_2", "rank_2", 3500),
		new ScoreManager.Level("T_RANK_3", "rank_3", 13000),
		new ScoreManager.Level("T_RANK_4", "rank_4", 50000),
		new ScoreManager.Level("T_RANK_5", "rank_5", 195000)
	};
	 
	/// <summary>
	/// Experience earned per point of score: 100000 points give about 14.9 on easy and 29.7 on
	/// hard, so the hard factor is about twice the easy one.
	/// </summary>
	public static readonly float scoreToXpFactorEasy = 0.000148667f;
	public static readonly float scoreToXpFactorHard = 0.00029724f;

	/// <summary>
	/// The hard factor is four times the easy one: 1000 points give 25 on easy and 100 on hard.
	/// </summary>
	public static readonly float scoreToDollarBonusFactorEasy = 0.025f;
	public static readonly float scoreToDollarBonusFactorHard = 0.1f;

	public static readonly int formulaConstantForLotteryDollarReward = 450;
	public static readonly int formulaDiceForLotteryDollarReward = 100;
	public static readonly int formulaStepForLotteryDollarReward = 50;

	/// <summary>
	/// These five names are the goody names of the first collection below, in the same order.
	/// </summary>
	public static readonly string airSupportSupplies = "AirSupport01Supplies";
	public static readonly string airSupportFieldRepair = "AirSupport02FieldRepair";
	public static readonly string airSupportAmmoRecovery = "AirSupport03AmmoRecovery";
	public static readonly string airSupportAreaBombing = "AirSupport04AreaBombing";
	public static readonly string airSupportIncendiaryBombing = "AirSupport05IncendiaryBombing";
	/// <summary>
	/// The air-support item names in AirSupportManager.EDropType order.
	/// </summary>
	public static readonly string[] airSupportItemNames = { airSupportSupplies, airSupportFieldRepair, airSupportAmmoRecovery, airSupportAreaBombing, airSupportIncendiaryBombing };
	/// <summary>
	/// Dollars and BigLottery are also goody names in the second collection.
	/// </summary>
	public static readonly string dollars = "Dollars";
	public static readonly string smallLottery = "SmallLottery";
	public static readonly string bigLottery = "BigLottery";
	public static readonly string warGoodie = "WarGoodie";

	/// <summary>
	/// Both strings equal mapName entries of mapInfos above.
	/// </summary>
	public static readonly string achievement01map = "Valbezo Farm P1"; // Achievement_CompleteThisMap
	public static readonly string achievement09map = "OMO Cloud Coaster P1"; // Achievement_SupportThisMap
	public static readonly int achievement06money = 20000; // Achievement_GreedyBoy
	public static readonly int achievement10minutetime = 10; // Achievement_DontTouchMe
	public static readonly int achievement11number = 20; // Achievement_Executioner
	public static readonly int achievement12number = 100; // Achievement_WarHoarder
	/// <summary>
	/// Cap on the saved goody count of one collection. GiveAWarGoody stops raising the count at 24
	/// but still raises its event.
	/// </summary>
	public static readonly int maxNumberOfWarGoodyPerLevel = 24; 
	
	/// <summary>
	/// Weights within each collection sum to about 1: 6+2+4+1+1 = 14 fourteenths, 2/3 + 1/3, and
	/// 100/100. So each collection's Probability is about 1, and RandomIndex picks each collection
	/// a third of the time. A collection's Name is part of its save key, so renaming it reads its
	/// count as 0 again.
	/// </summary>
	public static readonly WarGoodiesManager.WarGoodyCollection[] warGoodyCollections = new WarGoodiesManager.WarGoodyCollection[] { 
		new WarGoodiesManager.WarGoodyCollection("Collection01",
			new WarGoodiesManager.WarGoody("AirSupport01Supplies", 6f / 14f),
			new WarGoodiesManager.WarGoody("AirSupport02FieldRepair", 2f / 14f), 
			new WarGoodiesManager.WarGoody("AirSupport03AmmoRecovery", 4f / 14f),
			new WarGoodiesManager.WarGoody("AirSupport04AreaBombing", 1f / 14f),
			new WarGoodiesManager.WarGoody("AirSupport05IncendiaryBombing", 1f / 14f)
		),
		new WarGoodiesManager.WarGoodyCollection("Collection02", 
			new WarGoodiesManager.WarGoody("Dollars", 2f / 3f), 
			new WarGoodiesManager.WarGoody("BigLottery", 1f / 3f)
		),
		new WarGoodiesManager.WarGoodyCollection("Collection03", 
			new WarGoodiesManager.WarGoody("Customisation", 100f / 100f)
		)
	};

	/// <summary>
	/// One map's data. The constructor's parameter names tell what each amount counts: enemies for
	/// the service cross, score for the service star and bunker for the soldier medal.
	/// </summary>
	public class MapInfo {
		public string mapName;
		public int additionalXpAtFirstWin;
		public AirSupportManager.EDropType GivenAirSupportItem;
		public int serviceCrossAmount;
		public int serviceStarAmount;
		public int soldierMedalAmount;
		public bool GivingAirSupportItem;

		public MapInfo(string name, int xpBonusAtFirstWin, bool givingAirSupportItem, AirSupportManager.EDropType givenAirSupport, int serviceCrossNbEnemies, int serviceStarScoreAmount, int soldierMedalBunkerAmount) {
			mapName = name;
			additionalXpAtFirstWin = xpBonusAtFirstWin;
			GivingAirSupportItem = givingAirSupportItem;
			GivenAirSupportItem = givenAirSupport;
			serviceCrossAmount = serviceCrossNbEnemies;
			serviceStarAmount = serviceStarScoreAmount;
			soldierMedalAmount = soldierMedalBunkerAmount;
		}

		public enum BriefingEnemyState {
			E_NONE = 0,
			E_RED = 1,
			E_GREEN = 2,
		}
	}
}
