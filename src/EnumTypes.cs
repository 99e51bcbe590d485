/*
 * Gathers the game's shared enumerations: store product ids, cake, dress, character and party
 * categories, audio and button ids, render layers and masks, languages, recipes, and scene states.
 * Several members carry EnumDesc attributes that hold lowercase string keys. Many values are
 * explicit and non-contiguous, so the stored integers matter to any code or data that saves or
 * compares them. Most enums put None or a default member at zero, and that is the value an
 * unassigned field of the type holds.
 */
using System;
using UnityEngine;

//////////////////////////////////////////////////////////////////////////
//
//	枚举类型集合
//
//////////////////////////////////////////////////////////////////////////

public enum GameStoreProductId
{
    // Game Paid Level
    Unlock_All = 0,

    // Scene
    SceneLimitation_Spa,
    /// <summary>
    /// Members after Unlock_All count up implicitly, so SceneLimitation_Spa is 1, this one is 2 and
    /// Hidden_PrincessBell is 11. Inserting a member shifts every later value.
    /// </summary>
    SceneLimitation_Photo,
    SceneLimitation_Dance,
    SceneLimitation_Home,

    // Dresses In Scene
    Dresses,

    // Ads
    RemoveAds,

    // Invitations
    Invitations,

    // Jewelry
    Jewelry_Hair,

    // Veil
    Veils_Gloves_Shoes,

    // Hidden
    Hidden_Cinderella,
    Hidden_PrincessBell,
}

/// <summary>
/// None at zero is what an unset cake type reads as, and the four kinds follow as 1 to 4.
/// </summary>
public enum CurCakeType
{
    None = 0,
    Birthday,
    Drink,
    Cup,
    Wedding,
}

/// <summary>
/// Zero here is Both rather than None, so an unassigned field reads as Both, and None sits at 3.
/// </summary>
public enum DragMoveType
{
    Both = 0,
    Horizontal,
    Vertical,
    None,
}

public enum DressAssetType
{
    Icon = 0,
    Model,
    Material,
}

/// <summary>
/// Each EnumDesc holds one lowercase key, and several keys differ from the member name: Glasses
/// carries "glass", Stocking carries "stockings" and Ornament carries "ornaments". The key
/// therefore cannot be derived from the member name.
/// </summary>
public enum DressCategory
{
    [EnumDesc(new string[] { "none" })]
    None = 0,
    [EnumDesc(new string[] { "dress" })]
    Dress,
    [EnumDesc(new string[] { "top" })]
    Top,
    [EnumDesc(new string[] { "bottom" })]
    Bottom,
    [EnumDesc(new string[] { "shoes" })]
    Shoes,
    [EnumDesc(new string[] { "stockings" })]
    Stocking,
    [EnumDesc(new string[] { "glass" })]
    Glasses,
    [EnumDesc(new string[] { "necklace" })]
    Necklace,
    [EnumDesc(new string[] { "swimwear" })]
    Swimwear,
    [EnumDesc(new string[] { "apron" })]
    Apron,
    [EnumDesc(new string[] { "earrings" })]
    Earrings,
    [EnumDesc(new string[] { "gloves" })]
    Gloves,
    [EnumDesc(new string[] { "belt" })]
    Belt,
    [EnumDesc(new string[] { "hat" })]
    Hat,
    [EnumDesc(new string[] { "acessories" })]
    Acessory,
    [EnumDesc(new string[] { "hair" })]
    Hair,
    [EnumDesc(new string[] { "crown" })]
    Crown,
    [EnumDesc(new string[] { "jewelry" })]
    Jewelry,
    [EnumDesc(new string[] { "sleeve" })]
    Sleeve,
    [EnumDesc(new string[] { "veil" })]
    Veil,
    [EnumDesc(new string[] { "tie" })]
    Tie,
    [EnumDesc(new string[] { "suit" })]
    Suit,
    [EnumDesc(new string[] { "body" })]
    Body,
    [EnumDesc(new string[] { "corsage" })]
    Corsage,
    [EnumDesc(new string[] { "bouquets" })]
    Bouquets,
    [EnumDesc(new string[] { "playerdesign" })]
    PlayerDesign,
    [EnumDesc(new string[] { "socks" })]
    Socks,
    [EnumDesc(new string[] { "ornaments" })]
    Ornament,
    [EnumDesc(new string[] { "headwear" })]
    Headwear,
}

public enum DressPersonType
{
    none = 0,
    tallenor,
}

/// <summary>
/// Each EnumDesc here holds two strings, and they are equal in every member.
/// </summary>
public enum DressType
{
    [EnumDesc(new string[] { "bridge", "bridge" })]
    Bridge = 0,
    [EnumDesc(new string[] { "bridegroom", "bridegroom" })]
    Bridgeroom,
    [EnumDesc(new string[] { "flowergirl", "flowergirl" })]
    Flowergirl,
    [EnumDesc(new string[] { "gowndesign", "gowndesign" })]
    GownDesign,
    [EnumDesc(new string[] { "cakegirl", "cakegirl" })]
    Cakegirl,
}

/// <summary>
/// Internal, so it is visible only inside this assembly, and its steps run from None at 0 through
/// Cut and Push to Finished at 3.
/// </summary>
internal enum FruitCutStep
{
    None = 0,
    Cut,
    Push,
    Finished,
}

/// <summary>
/// Ids are explicit and grouped by thousands: 1xxx buttons, 2xxx gift effects, 3xxx general and
/// decoration cues, 4xxx cake steps split by hundreds (4001 fruit, 4201 stove, 4301 oven, 4401
/// eggs), 5xxx photo and 8xxx contest. The enum is Serializable, so saved fields keep the number,
/// and renumbering a member changes what those fields mean.
/// </summary>
[Serializable]
public enum GameAudioType
{
    None = 0,

    Button_Normal = 1001,
    Button_Category = 1002,
    Button_Item = 1003,
    Button_Photo = 1004,
    Button_StarTouch = 1007,
    Button_Complete = 1008,
    Button_Store = 1100,

    Gift_Effect = 2001,
    Gift_Star_Drop = 2002,
    Gift_Fireworks = 2003,
    /// <summary>
    /// Gift_Open takes 3003, outside the 2xxx range of the other gift cues.
    /// </summary>
    Gift_Open = 3003,

    Button_Released = 3100,
    Character_Change_Dress = 3101,
    MoveIn = 3500,
    Thinkpop = 3501,
    Cake_Decorate_Top = 3502,
    Cake_Decorate_Ribbon = 3503,

    Cake_Fruit_Peel_Normal = 4001,
    Cake_Fruit_Peel_Banana = 4002,
    Cake_Fruit_Cut = 4003,
    Cake_Fruit_Push = 4004,
    Cake_Fruit_Peel_Apple = 4005,

    Cake_FruitMix_In = 4104,
    Cake_FruitMix_Open = 4105,
    Cake_FruitMix_PutFriuit = 4106,
    Cake_FruitMix_Close = 4107,
    Cake_FruitMix_Manual = 4108,
    Cake_FruitMix_PutBottle = 4109,
    Cake_FruitMix_Pour = 4110,

    Cake_Stove_TurnOn = 4201,
    Cake_Stove_TurnOff = 4202,
    Cake_Stove_MoveIn = 4203,
    Cake_Stove_Melt = 4204,
    Cake_Stove_Pour = 4205,

    Cake_Oven_Open = 4301,
    Cake_Oven_Plant_MoveIn = 4302,
    Cake_Oven_Plant_Push = 4303,
    Cake_Oven_Close = 4304,
    Cake_Oven_TurnOn = 4305,
    Cake_Oven_Work = 4306,
    Cake_Oven_TimeUp = 4307,

    Cake_Egg_MoveIn = 4400,
    Cake_Heavy_TurnOn = 4401,
    Cake_Heavy_Loop = 4402,
    Cake_Heavy_TurnOff = 4403,
    Cake_Egg_Hit = 4404,
    Cake_Egg_Open = 4405,
    Cake_Mongo_Zest = 4406,
    Cake_Oil_Pour = 4407,
    Cake_Milk_Pour = 4408,
    Cake_Weight_Pour = 4409,
    Cake_Egg_MoveUp = 4410,

    Cake_FlourMix_TurnOn = 4501,
    Cake_FlourMix_Ready = 4502,
    Cake_FlourMix_Loop = 4503,
    Cake_FlourMix_TurnOff = 4504,

    Cake_Cake_Put = 4601,
    Cake_Frosting = 4602,

    Cake_Switch_Click = 4701,
    Cake_Egg_Pour = 4702,
    Cake_Flour_Shake = 4703,
    Cake_Butter_Pour = 4704,
    Cake_FlourMix_Manual = 4708,
    Cake_Flour_Pour = 4709,
    Cake_CupPut = 4710,
    Cake_Lemon_Pour = 4711,
    Cake_Flour_Pour_PipingBag = 4712,
    Cake_Flour_PipingBag = 4713,
    Cake_Item_Complete = 4714,
    Cake_Star_Fly = 4715,

    Photo_Remove = 5001,

    Contest_Select_FlyDown = 8001,
    Contest_Play_ProcessStar = 8002,
    /// <summary>
    /// This end cue takes the five-digit id 80022, the digits of its partner 8002 with the last one
    /// repeated, so it falls outside the four-digit contest range. Contest_Result_ScoreEnd and
    /// Contest_Play_Win follow the same pattern.
    /// </summary>
    Contest_Play_ProcessStar_End = 80022,
    Contest_Result_Congratulation = 8003,
    Contest_Play_ShowVS = 8004,
    Contest_Result_Score = 8005,
    Contest_Result_ScoreEnd = 80055,
    Contest_Play_Lose = 8006,
    Contest_Play_Win = 80066,
    Contest_Result_Fire = 8007,
    Contest_Result_CountDown = 8008,
    Contest_TScene_Miss = 8009,
    Contest_TScene_Blast = 8010,
    Contest_GoldDown = 8011,
    Contest_GoldFlyToTarget = 8012,
    Contest_TScene_Photo = 8013,
    Contest_TScene_Cheer = 8014,
    Contest_Tip_Appear = 8015,
}

public enum GameBgMusicType
{
    Default = 0,
    CoverAndMap,
    Spa,
    DressupAndMakeup,
    Dance_Music,
    Dance_Entrance,
    Dance_Select,
    Dance_Finished,
    PhotoAndRole,
    Wedding_Ceremony,
}

/// <summary>
/// Ids are explicit with gaps; no member takes 10 to 12. They are grouped by range: 2xxx paint,
/// 4xxx contest, 5xxx photo, 9xxx store and 10xxx cake stirrer.
/// </summary>
public enum GameButtonID
{
    None = 0,
    Scene_Back = 1,
    Popup_Close = 2,
    Scene_Gift = 3,
    Popup_Sure = 4,
    RateUs_Ask = 5,
    Scene_Next = 6,
    Next_Screen = 7,
    Popup_False = 8,
    Scene_Previous = 9,
    GoStore = 13,
    Prompt = 14,
    Scence_MakeUp_Eye = 15,
    Scence_MakeUp_Face = 16,
    More_Apps = 17,
    Store_Btn = 18,
    Download = 19,
    Open_Album = 20,
    Photo_Back = 21,

    Paint_Select = 2001,
    Paint_Save = 2002,
    Paint_Clean = 2003,

    Contest_Vote_Left = 4001,
    Contest_Vote_Right = 4002,
    Contest_Replay = 4003,

    Photo_ChangeCamera = 5001,
    Photo_Photoshot = 5002,
    Photo_SavePhoto = 5003,

    Store_Restore = 9001,
    Store_Gostore = 9002,
    Store_God = 9003,
    Store_Reset = 9004,
    Store_Ministore = 9005,

    CakeStirrer_Manual = 10001,
    CakeStirrer_Mechinery = 10002,
}

/// <summary>
/// The EnumDesc strings here differ from the member names, for example Bridge carries "Jack" and
/// Bunny carries "Bubby".
/// </summary>
public enum GameCharacterID
{
    [EnumDesc(new string[] { "none" })]
    None = 0,
    [EnumDesc(new string[] { "Jack" })]
    Bridge,
    [EnumDesc(new string[] { "Cooper" })]
    Bridgroom,
    [EnumDesc(new string[] { "Lucy" })]
    Flowergirl,
    [EnumDesc(new string[] { "Bubby" })]
    Bunny,
    [EnumDesc(new string[] { "Baby" })]
    Baby,
    [EnumDesc(new string[] { "Puppy" })]
    Puppy,
    [EnumDesc(new string[] { "Kitty" })]
    Kitty,
    [EnumDesc(new string[] { "Cakegirl" })]
    Cakegirl,
}

/// <summary>
/// None is -1 rather than zero, so a default-initialised field reads as Basic, not None.
/// </summary>
public enum GameDressGroup
{
    Basic = 0,
    Random_All,
    Random_Unlock,
    Random_Lock,
    Spa_Towel,
    None = -1,
}

public enum GameDressMainCategory
{
    Non = 0,
    Dressup,
    Makeup,
    Skins,
    Spa,
    Role,
}

/// <summary>
/// Members count up implicitly from Non at 0 to RoleChain at 60, with the lowercase makeup entries
/// running from cheek at 20 to perfume at 37. Inserting a member moves the value of every member
/// after it.
/// </summary>
public enum GameDressSubCategory
{
    Non = 0,
    Longdress,
    Shortdress,
    Dress,
    Skirt,
    Hair,
    Crown,
    Necklace,
    Earrings,
    Gloves,
    Handchain,
    Stockings,
    Shoes,
    Stick,
    Suit,
    Package,
    Scarf,
    Skin,
    Hat,
    Glasses,
    cheek,
    eyeshadow,
    eyeliner,
    eyelash,
    eyebrow,
    lipstick,
    lip_gloss,
    eyecolor,
    painting,
    ball_pen,
    cleanser,
    nosestrip,
    pimple,
    mask,
    steam,
    pouch,
    concealer,
    perfume,
    Tops,
    Pants,
    Wings,
    Accessories,
    Vmask,
    Fur,
    Towel,
    Bottom,
    Coverups,
    Swimwear,
    Bracelet,
    Jewelry,
    Bouquet,
    Veil,
    VeilGloves,
    Ring,
    BridemaidsDress,
    BridemaidsHair,
    RoleEye,
    RoleFace,
    RoleMouth,
    RoleNose,
    RoleChain,
}

/// <summary>
/// English at zero is what an unset language field reads as.
/// </summary>
public enum GameLanguage
{
    English = 0,
    ChineseSimplified,
    Japanese,
    Korean,
    ChineseTraditional,
    Russia,
}

/// <summary>
/// Values are layer indices, not masks. To test a layer against a mask, shift 1 by the value, so
/// SceneContent at 13 becomes 8192.
/// </summary>
public enum GameLayer
{
    Default = 0,
    TransparentFX = 1,
    Ignore_Raycast = 2,
    Water = 4,
    UI = 8,
    Screen = 9,
    Dress_Effect = 10,
    Transition = 11,
    Environment = 12,
    SceneContent = 13,
    InteractArea = 14,
}

/// <summary>
/// Each flag sets the bit at a layer index. Environment is 1 &lt;&lt; 12 = 4096, the same bit as
/// GameLayer.Environment, and Scene ORs in layer 13 to give 4096 + 8192 = 12288.
/// </summary>
[Flags]
public enum GameLayerMask
{
    None = 0,
    Environment = 1 << 12,
    Scene = (1 << 12) | (1 << 13),
}

public enum GamePlayerTypes
{
    None = 0,
    Face1,
    Face2,
    Face3,
    Face4,
}

/// <summary>
/// None is -1, so zero, and therefore an unassigned field, means FullVersion.
/// </summary>
public enum GameProductID
{
    None = -1,
    FullVersion = 0,
    AllItems,
    NoAds,
    Drinks,
    Photo,
    WeddingCake,
    Party,
}

public enum GameTtaiContentType
{
    None = 0,
    Scene,
}

public enum GuideArrowType
{
    Left = 0,
    Right,
    Up,
    Down,
}

public enum IMGFormat
{
    Tga = 0,
    Jpg,
}

public enum MeshShapeType
{
    Fill = 0,
    Tube,
    Box,
    Ribbon,
}

public enum NextButtonState
{
    Null = 0,
    Next,
    Complete,
}

public enum PartyDecorateCategory
{
    [EnumDesc(new string[] { "None" })]
    None = 0,
    [EnumDesc(new string[] { "balloon" })]
    Balloons,
    [EnumDesc(new string[] { "napkin" })]
    Napkins,
    [EnumDesc(new string[] { "tablecloth" })]
    Tablecloth,
    [EnumDesc(new string[] { "decoration" })]
    Decorations,
}

/// <summary>
/// None takes zero, so Step0 is 1, Step3 is 4 and EndStep is 5.
/// </summary>
public enum PartyStep
{
    None = 0,
    Step0,
    Step1,
    Step2,
    Step3,
    EndStep,
}

/// <summary>
/// Recipes count up by kind: birthday cakes 1 to 3, wedding cakes 4 to 7, cupcakes 8 to 11 and
/// smoothies 12 to 15.
/// </summary>
public enum RecipeItemId
{
    None = 0,
    BirthdayCake_Chocolate,
    BirthdayCake_Normal,
    BirthdayCake_Princess,
    WeddingCake_Chocolate,
    WeddingCake_Lemon,
    WeddingCake_Cheese,
    WeddingCake_BananaValentine,
    CupCake_CherryCheese,
    CupCake_StrawberryVanila,
    CupCake_BananaChocolate,
    CupCake_LemonMarshmallow,
    Smoothie_StrawberryBanana,
    Smoothie_CherryKiwi,
    Smoothie_MangoBanana,
    Smoothie_AppleKiwi,
}

public enum SceneEnterEventType
{
    From_Other = 0,
    From_Done_Click,
    From_Map_Click,
    From_Phone_Click,
}

/// <summary>
/// Ready at zero is what an unset scene status reads as.
/// </summary>
public enum SceneStatus
{
    Ready = 0,
    Play,
    Using,
    Complete,
}

public enum SocialNetwork
{
    NoNetwork = 0,
    Facebook,
    GameCenter,
    PlayServices,
}
