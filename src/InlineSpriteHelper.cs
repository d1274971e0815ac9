/*
 * Maps names of stats, loot, ratings, food types, worlds and a few icons to inline sprite indices,
 * and hands an index to StringUtil.GetTMProSprite. The table is built once in the static
 * constructor and is only read afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public  class InlineSpriteHelper
{
    public const string FISH_DEFENCE = "FishDefence";
    public const string STATS_POSITIVE = "Positive";
    public const string STATS_NEGATIVE = "Negative";
    public const string UNREPAIRABLE = "Unrepairable";
	public const string FISH_REGULAR = "FishRegular";
	public const string FISH_SPECIAL = "FishSpecial";
	public const string INFINITE = "Infinite";
	public const string MISSIONS = "Missions";
	
	static InlineSpriteHelper()
	{		
		// Keys come from enum ToString results and loot id constants, so they must all be
		// distinct. Dictionary.Add throws on a duplicate, which would make type initialization
		// fail and every later use of the class throw.
		Dictionary<string, int> names = new Dictionary<string, int>();
		names.Add(FISH_DEFENCE, 0);
		names.Add(FisherAttribute.LineTensionMax.ToString(), 1);
		names.Add(FisherAttribute.ReelSpeed.ToString(), 2);
		names.Add(FisherAttribute.LineLength.ToString(), 3);
		names.Add(FisherAttribute.CastDistance.ToString(), 4);
		names.Add(LootDatabase.LOOT_CASH_ID, 5);
		names.Add(LootDatabase.LOOT_COIN_ID, 6);
		names.Add(LootDatabase.LOOT_STAR_ID, 7);
		names.Add(LootDatabase.LOOT_XP_ID, 8);
		names.Add(LootDatabase.LOOT_TOURNAMENT_GOLD_ID, 31);
		names.Add(LootDatabase.LOOT_TOURNAMENT_SILVER_ID, 32);
		names.Add(LootDatabase.LOOT_TOURNAMENT_BRONZE_ID, 33);
		names.Add(LootDatabase.LOOT_TOURNAMENT_MEDAL_ID, 34);
		names.Add(LootDatabase.LOOT_POWERUP_ZAP_ID, 59);
		names.Add(LootDatabase.LOOT_TACKLE_BOX_GOLD_ID, 38);
		names.Add(LootDatabase.LOOT_TACKLE_BOX_PLASTIC_ID, 37);
		names.Add(LootDatabase.LOOT_TACKLE_BOX_METAL_ID, 36);
		names.Add(LootDatabase.LOOT_COIN_DOUBLER_ID, 39);
		names.Add(Rating.D.ToString(), 9);
		names.Add(Rating.C.ToString(), 10);
		names.Add(Rating.B.ToString(), 11);
		names.Add(Rating.A.ToString(), 12);
		names.Add(Rating.S.ToString(), 13);	
		names.Add(FoodType.fish.ToString(), 14);
		names.Add(FoodType.insect.ToString(), 15);
		names.Add(FoodType.junk.ToString(), 16);
		names.Add(FoodType.meat.ToString(), 17);
		names.Add(FoodType.special.ToString(), 18);
		names.Add(FoodType.plant.ToString(), 19);
		names.Add(FoodType.none.ToString(), 63);
        names.Add(STATS_NEGATIVE, 20);
        names.Add(STATS_POSITIVE, 21);
        names.Add(UNREPAIRABLE, 22);
		// Indices do not follow key order: world6 and world7 use 30 and 35, since 29 belongs to
		// Infinite.
		names.Add("world0", 23);
		names.Add("world1", 24);
		names.Add("world2", 25);
		names.Add("world3", 26);
		names.Add("world4", 27);
		names.Add("world5", 28);
		names.Add("world6", 30);
		names.Add("world7", 35);
		names.Add(INFINITE, 29);
		names.Add(MISSIONS, 60);
		names.Add(FISH_REGULAR, 61);
		names.Add(FISH_SPECIAL, 62);
		
		_ids = names;
	}
	
	private static Dictionary<string, int> _ids;
	
	public static int GetId(string name)
	{
		if (_ids.ContainsKey(name))
		{
			return _ids[name];	
		}
		
		// An unknown name logs a warning and returns 0, the same index as FISH_DEFENCE.
		Debug.LogWarning("Couldn't find inline sprite: " + name);
		
		return 0;
	}
	
	public static string GetTMProSprite(string name)
	{
		return StringUtil.GetTMProSprite(GetId(name));
	}
}
