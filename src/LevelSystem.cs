/*
 * Keeps the player's level, XP and ability unlock table as shared static state, and derives every
 * combat and progression number from the current level. InitLevelSystem must run first, because it
 * sets the level and XP and builds the AbilityLevels list that every ability lookup walks. Player
 * and enemy health, attack and XP rewards all grow by compounding a fixed percentage once per
 * level above 1. AddXP moves the level forward and saves it through PlayerData, and it raises a
 * LevelUp flag that stays set until ClearLevelUp is called.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LevelSystem
{ 
	static int PlayerLevel;
	static int PlayerXP;
	/// <summary>
	/// Set by AddXP whenever at least one level is gained; only ClearLevelUp and InitLevelSystem
	/// reset it.
	/// </summary>
	static bool LevelUp;
	/// <summary>
	/// Unlock entries of (ability, player level); the order of insertion matters to
	/// GetAbilityLevel.
	/// </summary>
	static List<AbilityLevel> AbilityLevels;

	// These are how much XP you need in order to level up
	private static int BaseStartEnemiesXP = 4;
	private static float IncreasePerLevelEnemyXP = 0.25f;
	private static int StartLevelXP = 100;
	private static int MaxLevel = 25;
	private static float IncreasePerLevel = 0.41f;
	
	// These are base attack values
	private static float StartAttackValue = 10;
	private static float IncreaseAttackPerLevel = 0.30f;
	private static float StartEnemyAttackValue = 9;
	private static float IncreaseEnemyAttackValue = 0.29f;

	// These are health of player and enemy
	private static float StartHealth = 100;
	private static float IncreasePerLevelHealth = 0.3f;
	private static float StartEnemyHealth = 20;
	private static float IncreasePerLevelEnemyHealth = 0.29f;

	/// <summary>
	/// The parameters shadow the static fields, so the assignments need the LevelSystem prefix to
	/// reach the fields.
	/// </summary>
	public static void InitLevelSystem(int PlayerLevel, int PlayerXP)
	{
		LevelUp = false;
		LevelSystem.PlayerLevel = PlayerLevel;
		LevelSystem.PlayerXP = PlayerXP;
		InitAbilityLeveling();
	}

	public static int GetLevel()
	{
		return PlayerLevel;
	}

	public static int GetMaxLevel()
	{
		return MaxLevel;
	}

	/// <summary>
	/// Per-type multipliers; any type not listed falls to 1.
	/// </summary>
	public static float GetEnemyXPFactor(EnemyType enemy)
	{
		switch(enemy)
		{
			case EnemyType.TEDDYBEAR:
				return 0.5f;
			case EnemyType.UNICORN:
				return 1f;
			case EnemyType.CLOWN:
				return 2f;
			case EnemyType.BEAR_BOSS:
				return 2.5f;
			case EnemyType.UNICORN_BOSS:
				return 5f;
			case EnemyType.CLOWN_BOSS:
				return 10f;
			default:
				return 1f;
		}
	}

	public static float GetEnemyAttackFactor(EnemyType enemy)
	{
		switch(enemy)
		{
			case EnemyType.TEDDYBEAR:
				return 0.5f;
			case EnemyType.UNICORN:
				return 1.5f;
			case EnemyType.CLOWN:
				return 1f;
			case EnemyType.BEAR_BOSS:
				return 0.5f;
			case EnemyType.UNICORN_BOSS:
				return 1.5f;
			case EnemyType.CLOWN_BOSS:
				return 1f;
			default:
				return 1f;
		}
	}

	/// <summary>
	/// Only punch, kick and diaper smash scale with ability tier here; every other ability gets 1.
	/// </summary>
	public static float GetAbilityAttackFactor(AbilityID ability)
	{
		switch(ability)
		{
			case AbilityID.PUNCH:
				return GetPunchAttackFactor();
			case AbilityID.KICK:
				return GetKickAttackFactor();
			case AbilityID.DIAPER_SMASH:
				return GetDiaperSmashAttackFactor();
			default:
				return 1f;
		}
	}

	public static float GetPunchAttackFactor()
	{
		// Five tiers, matching the five PUNCH entries in InitAbilityLeveling; index is tier minus
		// 1, so the ability must be unlocked (tier 0 would index -1 and throw).
		float[] PunchAttackFactor = new float[]{1.2f, 1.4f, 1.6f, 1.8f, 2.0f};

		int PunchLevel = GetAbilityLevel(AbilityID.PUNCH, PlayerLevel);

		return PunchAttackFactor[PunchLevel-1];
	}

	public static float GetKickAttackFactor()
	{
		float[] KickAttackFactor = new float[]{0.8f, 1.0f, 1.2f, 1.4f, 1.6f};
		
		int KickLevel = GetAbilityLevel(AbilityID.KICK, PlayerLevel);
		
		return KickAttackFactor[KickLevel-1];
	}

	public static float GetTantrumTimeFactor()
	{
		float[] TantrumSeconds = new float[]{5, 7, 9, 11, 13};
		
		int TantrumLevel = GetAbilityLevel(AbilityID.TEMPER_TANTRUM, PlayerLevel);
		
		return TantrumSeconds[TantrumLevel-1];
	}

	public static float GetDiaperSmashAttackFactor()
	{
		// Diaper smash unlocks at level 3, so below that the tier is 0 and the lookup throws.
		float[] DiaperSmashFactor = new float[]{0.7f, 0.9f, 1.1f, 1.3f, 1.5f};

		int DiaperSmashLevel = GetAbilityLevel(AbilityID.DIAPER_SMASH, PlayerLevel);

		return DiaperSmashFactor[DiaperSmashLevel-1];
	}

	public static float GetStinkyDiaperTimeFactor()
	{
		float[] StinkyDiaperSeconds = new float[]{2f, 2.25f, 2.5f, 2.75f, 3.0f};

		int StinkyDiaperLevel = GetAbilityLevel(AbilityID.STINKY_DIAPER, PlayerLevel);

		return StinkyDiaperSeconds[StinkyDiaperLevel-1];
	}

	public static float GetHeadButtStunTime()
	{
		float[] HeadButtSeconds = new float[]{2.5f, 3f, 3.5f, 4f, 4.5f};

		int HeadButtLevel = GetAbilityLevel(AbilityID.HEAD_BUTT, PlayerLevel);

		return HeadButtSeconds[HeadButtLevel-1];
	}

	public static float GetEnemyHealthFactor(EnemyType enemy)
	{
		switch (enemy) {
			case EnemyType.TEDDYBEAR:
					return 1f;
			case EnemyType.UNICORN:
					return 1.5f;
			case EnemyType.CLOWN:
					return 2f;
			case EnemyType.BEAR_BOSS:
					return 3f;
			case EnemyType.UNICORN_BOSS:
					return 4.5f;
			case EnemyType.CLOWN_BOSS:
					return 6f;
			default:
					return 1f;
		}
	}


	public static int GetHealth()
	{
		// Compounds 30% per level above 1 in double, then truncates: level 2 gives 130, level 3
		// gives 169.
		double Health = StartHealth;
		for(int i = 1; i<PlayerLevel; i++)
		{
			Health = Health + IncreasePerLevelHealth*Health;
		}
		return (int)Health;
	} 

	public static int GetEnemyHealth()
	{
		// Scales with the player's level, not the enemy's: level 2 gives 25.8, returned as 25.
		double EnemyHealth = StartEnemyHealth;
		for(int i = 1; i<PlayerLevel; i++)
		{
			EnemyHealth = EnemyHealth + IncreasePerLevelEnemyHealth*EnemyHealth;
		}
		return (int)EnemyHealth;
	} 

	public static int GetCurrentLevelMaxXP()
	{
		int MaxXP = StartLevelXP;
		// Truncates the increase at each step, so rounding compounds: level 1 needs 100, level 2
		// needs 141, level 3 needs 141 + 57 = 198.
		for(int i = 1; i<PlayerLevel; i++)
		{
			MaxXP = MaxXP + (int)(MaxXP*IncreasePerLevel);
		}
		return MaxXP;
	} 

	public static int GetCurrentLevelXP()
	{
		return PlayerXP;
	}

	public static int GetBaseEnemyXP()
	{
		// Level 2 gives 5, level 3 gives 6.25, returned as 6.
		float EnemyXP = BaseStartEnemiesXP;
		for(int i = 1; i<PlayerLevel; i++)
		{
			EnemyXP = EnemyXP + EnemyXP*IncreasePerLevelEnemyXP;
		}
		return (int)EnemyXP;
	} 

	public static void AddXP(int XP)
	{
		// At max level XP is dropped and nothing is saved.
		if(PlayerLevel == MaxLevel)
		{
			return;
		}
		PlayerXP+=XP;
		int NextXP = GetCurrentLevelMaxXP();
		// Excess XP carries over and can cross several levels in one call: at level 1 with 90 XP,
		// adding 60 gives 150, so level 2 with 50 left against 141.
		while(PlayerXP>=NextXP)
		{
			LevelUp = true;
			PlayerXP -= NextXP;
			PlayerLevel++;
			if(PlayerLevel == MaxLevel)
			{
				// Zeroing here ends the loop, since 0 is below any level's requirement.
				PlayerXP=0;
			}
			NextXP = GetCurrentLevelMaxXP();
		}
		// Persisted after every gain, including one with no level change.
		PlayerData.Level = PlayerLevel;
		PlayerData.XP = PlayerXP;
		PlayerData.Save();
	}

	public static bool CheckForLevelUp()
	{
		return LevelUp;
	}

	public static void ClearLevelUp()
	{
		LevelUp = false;
	}

	public static int GetBaseAttackPower()
	{
		// Level 2 gives 13, level 3 gives 16.9, returned as 16.
		double BaseAttack = StartAttackValue;
		for(int i = 1; i<PlayerLevel; i++)
		{
			BaseAttack = BaseAttack + IncreaseAttackPerLevel*BaseAttack;
		}

		return (int)BaseAttack;
	}

	public static int GetBaseEnemyAttackPower()
	{
		double BaseAttack = StartEnemyAttackValue;
		for(int i = 1; i<PlayerLevel; i++)
		{
			BaseAttack = BaseAttack + IncreaseEnemyAttackValue*BaseAttack;
		}
		
		return (int)BaseAttack;
	}

	public static void InitAbilityLeveling()
	{
		// Recreated on each init, so calling it again replaces the table instead of duplicating
		// entries.
		AbilityLevels = new List<AbilityLevel>();

		// Level 1
		AddAbilityLevel(AbilityID.PUNCH, 1);
		AddAbilityLevel(AbilityID.KICK, 1);
		AddAbilityLevel(AbilityID.TEMPER_TANTRUM, 1);
		// Level 2
		AddAbilityLevel(AbilityID.PUNCH, 2);
		// Level 3
		AddAbilityLevel(AbilityID.DIAPER_SMASH, 3);
		// Level 4
		AddAbilityLevel(AbilityID.KICK, 4);
		// Level 5
		AddAbilityLevel(AbilityID.PUNCH, 5);
		// Level 6
		AddAbilityLevel(AbilityID.DIAPER_SMASH, 6);
		// Level 7
		AddAbilityLevel(AbilityID.TEMPER_TANTRUM, 7);
		// Level 8
		AddAbilityLevel(AbilityID.HEAD_BUTT, 8);
		// Level 9
		AddAbilityLevel(AbilityID.KICK, 9);
		// Level 10
		AddAbilityLevel(AbilityID.PUNCH, 10);
		// Level 11
		AddAbilityLevel(AbilityID.STINKY_DIAPER, 11);
		// Level 12
		AddAbilityLevel(AbilityID.DIAPER_SMASH, 12);
		// Level 13
		AddAbilityLevel(AbilityID.TEMPER_TANTRUM, 13);
		// Level 14
		AddAbilityLevel(AbilityID.HEAD_BUTT, 14);
		// Each ability ends up with exactly five entries, matching the five-element tier arrays in
		// the getters above.
		AddAbilityLevel(AbilityID.STINKY_DIAPER, 14);
		AddAbilityLevel(AbilityID.KICK, 15);
		AddAbilityLevel(AbilityID.PUNCH, 16);
		AddAbilityLevel(AbilityID.STINKY_DIAPER, 17);
		AddAbilityLevel(AbilityID.HEAD_BUTT, 17);
		AddAbilityLevel(AbilityID.DIAPER_SMASH, 18);
		AddAbilityLevel(AbilityID.TEMPER_TANTRUM, 19);
		AddAbilityLevel(AbilityID.HEAD_BUTT, 20);
		AddAbilityLevel(AbilityID.KICK, 21);
		AddAbilityLevel(AbilityID.STINKY_DIAPER, 22);
		AddAbilityLevel(AbilityID.DIAPER_SMASH, 23);
		AddAbilityLevel(AbilityID.TEMPER_TANTRUM, 24);
		// Level 25
		AddAbilityLevel(AbilityID.HEAD_BUTT, 25);
		// Level 25
		AddAbilityLevel(AbilityID.STINKY_DIAPER, 25);
	}

	public static void AddAbilityLevel(AbilityID ability, int level)
	{
		AbilityLevel newAbilityLevel; 
		newAbilityLevel.ability = ability;
		newAbilityLevel.level = level;
		AbilityLevels.Add(newAbilityLevel);
	}

	/// <summary>
	/// Counts this ability's entries at or below playerLevel and stops at the first higher one,
	/// which relies on each ability's entries being added in ascending level order. For PUNCH at
	/// level 6, entries 1, 2 and 5 count and 10 stops the scan, giving tier 3; an ability with no
	/// unlock yet gives 0.
	/// </summary>
	public static int GetAbilityLevel(AbilityID ability, int playerLevel)
	{
		int abilityLevel = 0;
		foreach(AbilityLevel al in AbilityLevels)
		{	
			if(al.ability == ability)
			{
				if(al.level > playerLevel)
				{
					return abilityLevel;
				}
				abilityLevel++;
			}
		}

		return abilityLevel;
	}

	/// <summary>
	/// Compares tiers at both levels and lists each ability whose tier rose, in a fixed order from
	/// punch to stinky diaper; going from 13 to 14 returns HEAD_BUTT then STINKY_DIAPER.
	/// </summary>
	public static List<AbilityID> GetNewAbilities(int previousLevel, int newLevel)
	{
		List<AbilityID> NewAbilities = new List<AbilityID>();

		int NewPunchLevel = GetAbilityLevel(AbilityID.PUNCH, newLevel)- GetAbilityLevel(AbilityID.PUNCH, previousLevel);
		int NewKickLevel = GetAbilityLevel(AbilityID.KICK, newLevel)- GetAbilityLevel(AbilityID.KICK, previousLevel);
		int NewTemperTantrumLevel = GetAbilityLevel(AbilityID.TEMPER_TANTRUM, newLevel)- GetAbilityLevel(AbilityID.TEMPER_TANTRUM, previousLevel);
		int NewDiaperSmashLevel = GetAbilityLevel(AbilityID.DIAPER_SMASH, newLevel)- GetAbilityLevel(AbilityID.DIAPER_SMASH, previousLevel);
		int NewHeadButtLevel = GetAbilityLevel(AbilityID.HEAD_BUTT, newLevel)- GetAbilityLevel(AbilityID.HEAD_BUTT, previousLevel);
		int NewStinkyDiaperLevel = GetAbilityLevel(AbilityID.STINKY_DIAPER, newLevel)- GetAbilityLevel(AbilityID.STINKY_DIAPER, previousLevel);

		if(NewPunchLevel>0)
		{
			NewAbilities.Add(AbilityID.PUNCH);
		}
		if(NewKickLevel>0)
		{
			NewAbilities.Add(AbilityID.KICK);
		}
		if(NewTemperTantrumLevel>0)
		{
			NewAbilities.Add(AbilityID.TEMPER_TANTRUM);
		}
		if(NewDiaperSmashLevel>0)
		{
			NewAbilities.Add(AbilityID.DIAPER_SMASH);
		}
		if(NewHeadButtLevel>0)
		{
			NewAbilities.Add(AbilityID.HEAD_BUTT);
		}
		if(NewStinkyDiaperLevel>0)
		{
			NewAbilities.Add(AbilityID.STINKY_DIAPER);
		}
		
		return NewAbilities;
	}
}
