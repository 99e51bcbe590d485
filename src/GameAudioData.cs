/*
 * Maps each sound-effect type to one or more clip names, and each scene to a background music
 * name. Both tables are filled once, when the single shared instance is built. Callers go through
 * Instance, whose constructor fills the effect table through AddSound and then the music table.
 * After that, the two lookup methods only read the tables. GetAudioName picks one name at random
 * when a type has several, and GetBgName falls back to the None entry for scenes it does not list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameAudioData
{
    /// <summary>
    /// Key is the effect type and value is every name it may yield; every AddSound call below
    /// passes at least one string, and GetAudioName relies on that.
    /// </summary>
    private Dictionary<GameAudioType, List<string>> mGameAudioData = null;
    /// <summary>
    /// key=GameSceneID, value=background music name
    /// </summary>
    private Dictionary<GameSceneID, string> mBgAudioData = null;

    /// <summary>
    /// Both tables must be built here, before any lookup, because the getters use the dictionaries
    /// without null checks.
    /// </summary>
    public GameAudioData()
    {
        InitAudioData();
        InitBgData();
    }

    private static GameAudioData _this = null;
    /// <summary>
    /// Builds the instance, and with it both tables, on first access; later reads return that same
    /// object.
    /// </summary>
    public static GameAudioData Instance
    {
        get
        {
            if (_this == null)
                _this = new GameAudioData();
            return _this;
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each scene may appear only once. Several scenes
    /// map to the same name string.
    /// </summary>
    private void InitBgData()
    {
        mBgAudioData = new Dictionary<GameSceneID, string>();
        mBgAudioData.Add(GameSceneID.CoverPage, "cake_maker_cover_map_music");
        mBgAudioData.Add(GameSceneID.Map, "cake_maker_cover_map_music");
        mBgAudioData.Add(GameSceneID.BirthdayCake, "cake_maker_activities_music");
        mBgAudioData.Add(GameSceneID.WeddingCake, "cake_maker_activities_music");
        mBgAudioData.Add(GameSceneID.CupCake, "cake_maker_activities_music");
        mBgAudioData.Add(GameSceneID.Drinks, "cake_maker_activities_music");
        mBgAudioData.Add(GameSceneID.Party, "cake_maker_party_music");
        mBgAudioData.Add(GameSceneID.Dress, "cake_maker_activities_music");
        mBgAudioData.Add(GameSceneID.Contest, "cake_maker_contest_music");
        // GetBgName reads the None entry for any unlisted scene, so removing it would make that
        // fallback throw KeyNotFoundException.
        mBgAudioData.Add(GameSceneID.None, "cake_maker_activities_music");//默认音效
    }
    /// <summary>
    /// Each type may be registered only once, since a second Add with the same key throws
    /// ArgumentException.
    /// </summary>
    private void InitAudioData()
    {
        mGameAudioData = new Dictionary<GameAudioType, List<string>>();

        #region Load Data
        // GetAudioName returns each name string as written; a one-element array means that type
        // always yields the same name.
        AddSound(GameAudioType.Button_Normal,
            new string[] { "1.01" });
        AddSound(GameAudioType.Button_Category,
            new string[] { "1.02" });
        AddSound(GameAudioType.Button_Item,
            new string[] { "1.03" });
        AddSound(GameAudioType.Button_Photo,
            new string[] { "3.55" });
        // A type whose only name is string.Empty returns an empty string, the same result
        // GetAudioName gives for a type that was never registered.
        AddSound(GameAudioType.Gift_Open,
            new string[] { string.Empty});
        AddSound(GameAudioType.Gift_Star_Drop,
            new string[] { string.Empty});
        AddSound(GameAudioType.Button_Store,
            new string[] { string.Empty});
        AddSound(GameAudioType.Button_StarTouch,
            new string[] { string.Empty});
        AddSound(GameAudioType.Button_Complete,
            new string[] { "1.06" });
        AddSound(GameAudioType.Gift_Fireworks,
            new string[] { "1.07" });
        AddSound(GameAudioType.Button_Released,
            new string[] { "1.05" });
        AddSound(GameAudioType.Character_Change_Dress,
            new string[] { "1.04"  });
        // With two names, GetAudioName calls Random.Range(0, 2), which returns 0 or 1, so each
        // call picks either entry.
        AddSound(GameAudioType.MoveIn,
            new string[] { "1.08", "1.09" });
        AddSound(GameAudioType.Thinkpop,
            new string[] { "1.10", "1.11" });
        // Eleven names, so Random.Range(0, 11) yields an index from 0 to 10 on each call.
        AddSound(GameAudioType.Cake_Decorate_Top,
            new string[] { "1.12", "1.13", "1.14", "1.15", "1.16", "1.17", "1.18", "1.19", "1.20", "1.21", "1.22" });
        // Names may repeat across types: this list is the first two entries of Cake_Decorate_Top.
        // Keys must stay distinct, but values may overlap.
        AddSound(GameAudioType.Cake_Decorate_Ribbon,
            new string[] { "1.12", "1.13" });
        AddSound(GameAudioType.Contest_GoldDown,
            new string[] { string.Empty});
        AddSound(GameAudioType.Contest_GoldFlyToTarget,
            new string[] { string.Empty});
        AddSound(GameAudioType.Photo_Remove,
            new string[] { "3.56" });
        //game 3
        AddSound(GameAudioType.Cake_Fruit_Peel_Normal,
            new string[] { "3.01", "3.02" });
        AddSound(GameAudioType.Cake_Fruit_Peel_Banana,
            new string[] { "3.03", "3.04", "3.05" });
        AddSound(GameAudioType.Cake_Fruit_Cut,
            new string[] { "3.06", "3.07", "3.08" });
        AddSound(GameAudioType.Cake_Fruit_Push,
            new string[] { "3.09" });
        AddSound(GameAudioType.Cake_Fruit_Peel_Apple,
            new string[] { "3.54" });
        AddSound(GameAudioType.Cake_FruitMix_In,
            new string[] { "3.10" });
        AddSound(GameAudioType.Cake_FruitMix_Open,
            new string[] { "3.11" });
        AddSound(GameAudioType.Cake_FruitMix_PutFriuit,
            new string[] { "3.12", "3.13" });
        AddSound(GameAudioType.Cake_FruitMix_Close,
            new string[] { "3.14" });
        AddSound(GameAudioType.Cake_FruitMix_Manual,
            new string[] { "3.15" });
        AddSound(GameAudioType.Cake_FruitMix_PutBottle,
            new string[] { "3.57" });
        AddSound(GameAudioType.Cake_FruitMix_Pour,
            new string[] { "3.17" });
        AddSound(GameAudioType.Cake_Stove_TurnOn,
            new string[] { "3.18" });
        AddSound(GameAudioType.Cake_Stove_TurnOff,
            new string[] { "3.19" });
        AddSound(GameAudioType.Cake_Stove_MoveIn,
            new string[] { "3.20" });
        AddSound(GameAudioType.Cake_Stove_Melt,
            new string[] { "3.21" });
        AddSound(GameAudioType.Cake_Stove_Pour,
            new string[] { "3.22"});
        AddSound(GameAudioType.Cake_Oven_Open,
            new string[] { "3.23" });
        AddSound(GameAudioType.Cake_Oven_Plant_MoveIn,
            new string[] { "3.24" });
        AddSound(GameAudioType.Cake_Oven_Plant_Push,
            new string[] { "3.25"});
        AddSound(GameAudioType.Cake_Oven_Close,
            new string[] { "3.26" });
        AddSound(GameAudioType.Cake_Oven_TurnOn,
            new string[] { "3.27" });
        AddSound(GameAudioType.Cake_Oven_Work,
            new string[] { "3.28" });
        AddSound(GameAudioType.Cake_Oven_TimeUp,
            new string[] { "3.29" });
        AddSound(GameAudioType.Cake_Heavy_TurnOn,
            new string[] { "3.30" });
        AddSound(GameAudioType.Cake_Heavy_Loop,
            new string[] { "3.31"  });
        AddSound(GameAudioType.Cake_Heavy_TurnOff,
            new string[] { "3.32" });
        AddSound(GameAudioType.Cake_Egg_MoveIn,
            new string[] { string.Empty});
        AddSound(GameAudioType.Cake_Egg_MoveUp,
            new string[] { "1.10"});
        AddSound(GameAudioType.Cake_Egg_Hit,
            new string[] { "3.33" });
        AddSound(GameAudioType.Cake_Egg_Open,
            new string[] { "3.34"});
        AddSound(GameAudioType.Cake_Mongo_Zest,
            new string[] { "3.35" ,"3.36" });
        AddSound(GameAudioType.Cake_Oil_Pour,
            new string[] { "3.37" });
        AddSound(GameAudioType.Cake_Milk_Pour,
            new string[] { "3.38" });
        AddSound(GameAudioType.Cake_Weight_Pour,
            new string[] { "3.39" });
        AddSound(GameAudioType.Cake_FlourMix_TurnOn,
            new string[] { "3.40"});
        AddSound(GameAudioType.Cake_FlourMix_Ready,
            new string[] { "3.41" });
        AddSound(GameAudioType.Cake_FlourMix_Loop,
            new string[] { "3.42" });
        AddSound(GameAudioType.Cake_FlourMix_TurnOff,
            new string[] { "3.43"});
        AddSound(GameAudioType.Cake_Cake_Put,
            new string[] { "3.44"});
        AddSound(GameAudioType.Cake_Frosting,
            new string[] { "3.45" });
        AddSound(GameAudioType.Cake_Switch_Click,
            new string[] { "3.46" });
        AddSound(GameAudioType.Cake_Egg_Pour,
            new string[] { "3.47" });
        AddSound(GameAudioType.Cake_Flour_Shake,
            new string[] { "3.48" });
        AddSound(GameAudioType.Cake_Butter_Pour,
            new string[] { "3.49" });
        AddSound(GameAudioType.Cake_FlourMix_Manual,
            new string[] { "3.50" });
        AddSound(GameAudioType.Cake_Flour_Pour,
            new string[] { "3.51" });
        AddSound(GameAudioType.Cake_CupPut,
            new string[] { "3.59" });
        AddSound(GameAudioType.Cake_Lemon_Pour,
            new string[] { "3.61" });
        AddSound(GameAudioType.Cake_Flour_Pour_PipingBag,
            new string[] { "3.58" });
        AddSound(GameAudioType.Cake_Flour_PipingBag,
            new string[] { "3.53" });
        AddSound(GameAudioType.Cake_Item_Complete,
            new string[] { "3.52" });

        AddSound(GameAudioType.Cake_Star_Fly,
            new string[] { "3.71" });

        AddSound(GameAudioType.Contest_Play_ProcessStar,
            new string[] { "3.70" });
        AddSound(GameAudioType.Contest_Play_ProcessStar_End,
            new string[] { "3.64" });
        AddSound(GameAudioType.Contest_Result_CountDown,
            new string[] { "3.69" });
        AddSound(GameAudioType.Contest_Result_Score,
            new string[] { "3.65" });
        AddSound(GameAudioType.Contest_Result_ScoreEnd,
            new string[] { "3.66" });
        AddSound(GameAudioType.Contest_Play_Win,
            new string[] { "3.67" });
        // Shares its name with Cake_Item_Complete, so both types return the same string.
        AddSound(GameAudioType.Contest_Play_Lose,
            new string[] { "3.52" });

        #endregion
    }

    /// <summary>
    /// The array is copied into a new List, so the table does not share the caller's array. Calling
    /// this with no strings would store an empty list, which GetAudioName cannot index.
    /// </summary>
    private void AddSound(GameAudioType type, params string[] str)
    {
        mGameAudioData.Add(type, new List<string>(str));
    }

    /// <summary>
    /// Returns string.Empty for an unregistered type instead of throwing; otherwise it returns one
    /// of that type's names.
    /// </summary>
    public string GetAudioName(GameAudioType pType)
    {
        if (!mGameAudioData.ContainsKey(pType))
            return string.Empty;
        List<string> info = mGameAudioData[pType];
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count - 1. An empty list would make Range return 0 and the indexer throw
        // ArgumentOutOfRangeException.
        return info[UnityEngine.Random.Range(0, info.Count)];
    }

    /// <summary>
    /// Any ID not added in InitBgData gets the None entry, which holds the same name as
    /// BirthdayCake.
    /// </summary>
    public string GetBgName(GameSceneID ID)
    {
        if (mBgAudioData.ContainsKey(ID))
        {
            return mBgAudioData[ID];
        }
        return mBgAudioData[GameSceneID.None];//默认音效
    }
}
