/*
 * Holds saved player progress in static fields that mirror PlayerPrefs keys. Load reads every key
 * with a default and builds two arrays of costume-piece flags, one for owned pieces and one for
 * purchased pieces, both in CostumeList.Costumes order. Save writes the same keys back and flushes
 * them. GetCostumePiece merges the two arrays, while SetCostumePiece writes to one of them. Load
 * has to run once, after CostumeList.Init, before any other member is used.
 */
using UnityEngine;

public class PlayerData
{
    public static bool FirstTime;
    public static int SelfieTutorial;
    public static int GameTutorial;
    public static int NumberOfCoins;
    public static int SkinTone;
    public static int EyeColor;
    public static string Head;
    public static string Torso;
    public static string Hands;
    public static string Diaper;
    public static string Feet;
    public static int Level;
    public static int XP;
    public static int NumberEnemiesDefeated;
    public static int NumberNightmaresCompleted;
    public static int HasAskedToRateGame;
    public static AbilityID Slot1Ability;
    public static AbilityID Slot2Ability;
    public static AbilityID Slot3Ability;

    public static int EndlessHighScore;

    /// <summary>
    /// Both arrays share their index with CostumeList.Costumes, so entry i of costumes and entry i
    /// of purchasedCostumes describe the same costume; the get and set methods depend on this
    /// alignment.
    /// </summary>
    public static Costume[] costumes;
    public static Costume[] purchasedCostumes;    

    public static int Challenge1CurrentCount;
    public static int Challenge1MaxCount;
    /// <summary>
    /// Tick counts are kept as strings because PlayerPrefs stores only int, float and string
    /// values.
    /// </summary>
    public static string Challenge1ExpireTicks;
    public static int Challenge1Collected;

    public static int Challenge2CurrentCount;
    public static int Challenge2MaxCount;
    public static int Challenge2EnemyType;
    public static string Challenge2ExpireTicks;
    public static int Challenge2Collected;

    public static int Challenge3CurrentCount;
    public static int Challenge3MaxCount;
    public static string Challenge3ExpireTicks;
    public static int Challenge3Collected;

    /// <summary>
    /// If no value was saved, Load sets this to the current time's ticks.
    /// </summary>
    public static string FreeGiftNextTicks;
    public static int FreeGiftLevel;
    public static int FreeGiftNumCoins;

    public static void Load()
    {
        // FirstTime is true only when the key was absent before this call.
        if (PlayerPrefs.HasKey("FirstTime"))
        {
            FirstTime = false;
        }
        else
        {
            FirstTime = true;
        }

        // The key is written and flushed right away, so the next Load reports FirstTime as false
        // even if Save is never called.
        PlayerPrefs.SetInt("FirstTime", 0);       
        PlayerPrefs.Save();

        NumberOfCoins = PlayerPrefs.GetInt("Coins", 0);
        SkinTone = PlayerPrefs.GetInt("SkinTone", 0);
        EyeColor = PlayerPrefs.GetInt("EyeColor", 0);
        Head = PlayerPrefs.GetString("Head", "Default");
        Torso = PlayerPrefs.GetString("Torso", "");
        Hands = PlayerPrefs.GetString("Hands", "");
        Diaper = PlayerPrefs.GetString("Diaper", "Default");
        Feet = PlayerPrefs.GetString("Feet", "");

        Level = PlayerPrefs.GetInt("Level", 1);
        XP = PlayerPrefs.GetInt("XP", 0);
        NumberEnemiesDefeated = PlayerPrefs.GetInt("NumberEnemiesDefeated", 0);
        NumberNightmaresCompleted = PlayerPrefs.GetInt("NumberNightmaresCompleted", 0);
        HasAskedToRateGame = PlayerPrefs.GetInt("HasAskedToRateGame", 0);

        // Saved ints are cast straight to AbilityID. The defaults 0, 1 and -1 are cast as they
        // are, whether or not AbilityID names them.
        Slot1Ability = (AbilityID)PlayerPrefs.GetInt("Slot1Ability", 0);
        Slot2Ability = (AbilityID)PlayerPrefs.GetInt("Slot2Ability", 1);
        Slot3Ability = (AbilityID)PlayerPrefs.GetInt("Slot3Ability", -1);

        EndlessHighScore = PlayerPrefs.GetInt("EndlessHighScore", 0);        

        Challenge1CurrentCount = PlayerPrefs.GetInt("Challenge1CurrentCount", 0);
        Challenge1MaxCount = PlayerPrefs.GetInt("Challenge1MaxCount", 0);
        Challenge1ExpireTicks = PlayerPrefs.GetString("Challenge1ExpireTicks", "0");
        // The Collected flags default to 1, while the counts and max counts default to 0.
        Challenge1Collected = PlayerPrefs.GetInt("Challenge1Collected", 1);

        Challenge2CurrentCount = PlayerPrefs.GetInt("Challenge2CurrentCount", 0);
        Challenge2MaxCount = PlayerPrefs.GetInt("Challenge2MaxCount", 0);
        Challenge2EnemyType = PlayerPrefs.GetInt("Challenge2EnemyType", 0);
        Challenge2ExpireTicks = PlayerPrefs.GetString("Challenge2ExpireTicks", "0");
        Challenge2Collected = PlayerPrefs.GetInt("Challenge2Collected", 1);

        Challenge3CurrentCount = PlayerPrefs.GetInt("Challenge3CurrentCount", 0);
        Challenge3MaxCount = PlayerPrefs.GetInt("Challenge3MaxCount", 0);
        Challenge3ExpireTicks = PlayerPrefs.GetString("Challenge3ExpireTicks", "0");
        Challenge3Collected = PlayerPrefs.GetInt("Challenge3Collected", 1);

        FreeGiftNextTicks = PlayerPrefs.GetString("FreeGiftNextTicks", System.DateTime.Now.Ticks.ToString());
        FreeGiftLevel = PlayerPrefs.GetInt("FreeGiftLevel", 0);
        FreeGiftNumCoins = PlayerPrefs.GetInt("FreeGiftNumCoins", 0);

        // Keys are the costume name plus a piece name. For a costume named "Bear", the keys are
        // "BearHead", "BearTorso" and so on, and purchases use "BearHeadPurchased".
        costumes = new Costume[CostumeList.Costumes.Length];
        for (int i = 0; i < costumes.Length; i++)
        {
            costumes[i].Name = CostumeList.Costumes[i];
            // Only a stored 1 reads as true. Any other int, including the default 0, reads as
            // false.
            costumes[i].Head = PlayerPrefs.GetInt(costumes[i].Name + "Head", 0) == 1 ? true : false;
            costumes[i].Torso = PlayerPrefs.GetInt(costumes[i].Name + "Torso", 0) == 1 ? true : false;
            costumes[i].Hands = PlayerPrefs.GetInt(costumes[i].Name + "Hands", 0) == 1 ? true : false;
            costumes[i].Diaper = PlayerPrefs.GetInt(costumes[i].Name + "Diaper", 0) == 1 ? true : false;
            costumes[i].Feet = PlayerPrefs.GetInt(costumes[i].Name + "Feet", 0) == 1 ? true : false;            
        }

        purchasedCostumes = new Costume[CostumeList.Costumes.Length];
        for (int i = 0; i < purchasedCostumes.Length; i++)
        {
            purchasedCostumes[i].Name = CostumeList.Costumes[i];
            purchasedCostumes[i].Head = PlayerPrefs.GetInt(purchasedCostumes[i].Name + "HeadPurchased", 0) == 1 ? true : false;
            purchasedCostumes[i].Torso = PlayerPrefs.GetInt(purchasedCostumes[i].Name + "TorsoPurchased", 0) == 1 ? true : false;
            purchasedCostumes[i].Hands = PlayerPrefs.GetInt(purchasedCostumes[i].Name + "HandsPurchased", 0) == 1 ? true : false;
            purchasedCostumes[i].Diaper = PlayerPrefs.GetInt(purchasedCostumes[i].Name + "DiaperPurchased", 0) == 1 ? true : false;
            purchasedCostumes[i].Feet = PlayerPrefs.GetInt(purchasedCostumes[i].Name + "FeetPurchased", 0) == 1 ? true : false;
        }

        SelfieTutorial = PlayerPrefs.GetInt("SelfieTutorial", 0);
        GameTutorial = PlayerPrefs.GetInt("GameTutorial", 0);
    }

    /// <summary>
    /// Writes every field under the same key Load reads. Load must have run first, because the
    /// loops below walk the costume arrays Load creates.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetInt("Coins", NumberOfCoins);
        PlayerPrefs.SetInt("SkinTone", SkinTone);
        PlayerPrefs.SetInt("EyeColor", EyeColor);
        PlayerPrefs.SetString("Head", Head);
        PlayerPrefs.SetString("Torso", Torso);
        PlayerPrefs.SetString("Hands", Hands);
        PlayerPrefs.SetString("Diaper", Diaper);
        PlayerPrefs.SetString("Feet", Feet);

        PlayerPrefs.SetInt("Level", Level);
        PlayerPrefs.SetInt("XP", XP);
        PlayerPrefs.SetInt("NumberEnemiesDefeated", NumberEnemiesDefeated);
        PlayerPrefs.SetInt("NumberNightmaresCompleted", NumberNightmaresCompleted);
        PlayerPrefs.SetInt("HasAskedToRateGame", HasAskedToRateGame);

        PlayerPrefs.SetInt("Slot1Ability", (int)Slot1Ability);
        PlayerPrefs.SetInt("Slot2Ability", (int)Slot2Ability);
        PlayerPrefs.SetInt("Slot3Ability", (int)Slot3Ability);

        PlayerPrefs.SetInt("EndlessHighScore", EndlessHighScore);

        PlayerPrefs.SetInt("Challenge1CurrentCount", Challenge1CurrentCount);
        PlayerPrefs.SetInt("Challenge1MaxCount", Challenge1MaxCount);
        PlayerPrefs.SetString("Challenge1ExpireTicks", Challenge1ExpireTicks);
        PlayerPrefs.SetInt("Challenge1Collected", Challenge1Collected);

        PlayerPrefs.SetInt("Challenge2CurrentCount", Challenge2CurrentCount);
        PlayerPrefs.SetInt("Challenge2MaxCount", Challenge2MaxCount);
        PlayerPrefs.SetInt("Challenge2EnemyType", Challenge2EnemyType);
        PlayerPrefs.SetString("Challenge2ExpireTicks", Challenge2ExpireTicks);
        PlayerPrefs.SetInt("Challenge2Collected", Challenge2Collected);

        PlayerPrefs.SetInt("Challenge3CurrentCount", Challenge3CurrentCount);
        PlayerPrefs.SetInt("Challenge3MaxCount", Challenge3MaxCount);
        PlayerPrefs.SetString("Challenge3ExpireTicks", Challenge3ExpireTicks);
        PlayerPrefs.SetInt("Challenge3Collected", Challenge3Collected);

        PlayerPrefs.SetString("FreeGiftNextTicks", FreeGiftNextTicks);
        PlayerPrefs.SetInt("FreeGiftLevel", FreeGiftLevel);
        PlayerPrefs.SetInt("FreeGiftNumCoins", FreeGiftNumCoins);

        // The key suffixes here must stay the same as Load's, or saved flags will not be read
        // back.
        for (int i = 0; i < costumes.Length; i++)
        {
            PlayerPrefs.SetInt(costumes[i].Name + "Head", costumes[i].Head ? 1 : 0);
            PlayerPrefs.SetInt(costumes[i].Name + "Torso", costumes[i].Torso ? 1 : 0);
            PlayerPrefs.SetInt(costumes[i].Name + "Hands", costumes[i].Hands ? 1 : 0);
            PlayerPrefs.SetInt(costumes[i].Name + "Diaper", costumes[i].Diaper ? 1 : 0);
            PlayerPrefs.SetInt(costumes[i].Name + "Feet", costumes[i].Feet ? 1 : 0);
        }

        for (int i = 0; i < purchasedCostumes.Length; i++)
        {
            PlayerPrefs.SetInt(purchasedCostumes[i].Name + "HeadPurchased", purchasedCostumes[i].Head ? 1 : 0);
            PlayerPrefs.SetInt(purchasedCostumes[i].Name + "TorsoPurchased", purchasedCostumes[i].Torso ? 1 : 0);
            PlayerPrefs.SetInt(purchasedCostumes[i].Name + "HandsPurchased", purchasedCostumes[i].Hands ? 1 : 0);
            PlayerPrefs.SetInt(purchasedCostumes[i].Name + "DiaperPurchased", purchasedCostumes[i].Diaper ? 1 : 0);
            PlayerPrefs.SetInt(purchasedCostumes[i].Name + "FeetPurchased", purchasedCostumes[i].Feet ? 1 : 0);
        }

        PlayerPrefs.SetInt("SelfieTutorial", SelfieTutorial);
        PlayerPrefs.SetInt("GameTutorial", GameTutorial);

        // Flushes all the writes above to storage in one call.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Searches costumes in order for the first entry whose name matches, then reads the same index
    /// in purchasedCostumes. The result is the OR of the two flags, so a piece counts as available
    /// if it is owned, purchased or both. If the name is unknown, the method returns false.
    /// </summary>
    public static bool GetCostumePiece(string costumeName, CostumePiece piece)
    {
        for (int i = 0; i < costumes.Length; i++)
        {
            if (costumes[i].Name == costumeName)
            {
                // A piece value that no case matches leaves the switch without returning, so the
                // loop moves on to later entries and may end at the final false.
                switch (piece)
                {
                    case CostumePiece.HEAD:
                        return costumes[i].Head | purchasedCostumes[i].Head;
                    case CostumePiece.TORSO:
                        return costumes[i].Torso | purchasedCostumes[i].Torso;
                    case CostumePiece.HANDS:
                        return costumes[i].Hands | purchasedCostumes[i].Hands;
                    case CostumePiece.DIAPER:
                        return costumes[i].Diaper | purchasedCostumes[i].Diaper;
                    case CostumePiece.FEET:
                        return costumes[i].Feet | purchasedCostumes[i].Feet;

                }
            }
        }
        return false;
    }

    /// <summary>
    /// isPurchased chooses which array to write, and the method returns after the first entry with
    /// a matching name. Setting false in one array leaves the other alone, so GetCostumePiece can
    /// still return true. Changes stay in memory until Save is called.
    /// </summary>
    public static void SetCostumePiece(string costumeName, CostumePiece piece, bool value, bool isPurchased)
    {
        for (int i = 0; i < costumes.Length; i++)
        {
            if (costumes[i].Name == costumeName)
            {
                switch (piece)
                {
                    case CostumePiece.HEAD:
                        if (isPurchased)
                            purchasedCostumes[i].Head = value;
                        else
                            costumes[i].Head = value;
                        return;
                    case CostumePiece.TORSO:
                        if (isPurchased)
                            purchasedCostumes[i].Torso = value;
                        else
                            costumes[i].Torso = value;
                        return;
                    case CostumePiece.HANDS:
                        if (isPurchased)
                            purchasedCostumes[i].Hands = value;
                        else
                            costumes[i].Hands = value;
                        return;
                    case CostumePiece.DIAPER:
                        if (isPurchased)
                            purchasedCostumes[i].Diaper = value;
                        else
                            costumes[i].Diaper = value;
                        return;
                    case CostumePiece.FEET:
                        if (isPurchased)
                            purchasedCostumes[i].Feet = value;
                        else
                            costumes[i].Feet = value;
                        return;

                }
            }
        }

        // Reached when no costume has the given name, or when the piece matches no case. Nothing
        // is changed in either case.
        Debug.LogError("Cannot find Costume in SetCostumePiece");
    }    
}
