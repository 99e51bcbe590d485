/// <summary>
/// Shared game enums with explicit numeric values for asset categories and colors, shader
/// transparency, store types, cake making, character states, and supported languages and platforms.
/// </summary>
public enum AssetBasicType
{
	Basic = 0,
	Normal = 1,
}

/// <summary>
/// Values are grouped by hundreds per activity: Basic 1–8, DU from 110, Makeup from 210, Photo from
/// 310, Spa from 410 and Nail from 510. Dividing by 100 gives the group; for example, 215 / 100 = 2
/// for Makeup_Lipstick.
/// </summary>
public enum AssetCategoryType
{
	None = 0,
	Basic_Body = 1,
	Basic_Head = 2,
	Basic_Eye = 3,
	Basic_EyeBlow = 4,
	Basic_Towel = 5,
	Basic_Hair = 6,
	Basic_Torus = 7,
	Basic_Diapers = 8,
	DU_Ornament = 110,
	DU_Bib = 111,
	DU_Suit = 112,
	DU_Bottom = 113,
	DU_Top = 114,
	DU_Shoes = 115,
	DU_Hat = 116,
	DU_Glasser = 117,
	DU_Bedgown = 118,
	Makeup_Eyebrow = 210,
	Makeup_Eye = 211,
	Makeup_Eyelash = 212,
	Makeup_Eyeline = 213,
	Makeup_EyeShadow = 214,
	Makeup_Lipstick = 215,
	Makeup_Lipgloss = 216,
	Makeup_Cheek = 217,
	Makeup_Painting = 218,
	Photo_BgTxture = 310,
	Photo_AlbumImage = 311,
	Spa_Cleanser = 410,
	Spa_Mask = 411,
	Spa_Pimple = 412,
	Spa_Nosestrip = 413,
	Spa_Steam = 414,
	Spa_Pouch = 415,
	Spa_Concealer = 416,
	Spa_Perfume = 417,
	Spa_Towel = 419,
	Spa_PimpleSwab = 418,
	Nail_Accessories = 510,
	Nail_Polish = 511,
	Nail_Pattern = 512,
	Nail_Ring = 513,
	Nail_Shape = 514,
	Nail_Nail_1 = 515,
	Nail_Nail_2 = 516,
	Nail_Nail_3 = 517,
	Nail_Nail_4 = 518,
	Nail_Nail_5 = 519,
}

/// <summary>
/// Numbered differently from CCColorType: red is 2 here and 1 there, so converting between the two
/// must go by name, not by casting the number.
/// </summary>
public enum AssetColorType
{
	None = 0,
	Default = 1,
	Color_Red = 2,
	Color_Powder = 3,
	Color_Purple = 4,
	Color_Navy = 5,
	Color_Blue = 6,
	Color_Young = 7,
	Color_Green = 8,
	Color_Yellow = 9,
	Color_Naturals = 10,
	Color_Orange = 11,
}

public enum CCColorType
{
	None = 0,
	Red = 1,
	Blue = 2,
	Green = 3,
	Yellow = 4,
	Purple = 5,
	Powder = 6,
	Young = 7,
	Orange = 8,
}

public enum CCShaderType
{
	Transparent_Non = 0,
	Transparent_Half = 1,
	Transparent_All = 2,
}

/// <summary>
/// The stores use Main for main-store purchases. ItemMini and ActivityMini pick the mini store's
/// click event name, and None leaves it with no event.
/// </summary>
public enum CCStoreType
{
	None = 0,
	Main = 1,
	ActivityMini = 2,
	ItemMini = 3,
}

public enum CakeCategory
{
	Null = 0,
	Frosting = 1,
	Patten = 2,
	Decoration3d = 3,
	Topper = 4,
	Cream = 5,
	Ribbon = 6,
	CupCakeFrosting = 7,
	CupCakeDecoration3d = 8,
	CupCakeTopper = 9,
	DrinkStraw = 10,
	BackGround = 11,
}

public enum CakeColorType
{
	White = 0,
	Brown = 1,
	Pink = 2,
}

public enum CakeJuiceType
{
	Apple = 0,
	Banana = 1,
	Kiwi = 2,
	StawBerry = 3,
	Mango = 4,
	Cherry = 5,
	Ice = 6,
	Milk = 7,
}

public enum CakeMakeType
{
	Electric = 0,
	Manual = 1,
	Machinery = Electric,
}

/// <summary>
/// Shapes fall into ranges: 0–2 are whole cakes, 3–8 cupcakes and 9–14 drinks.
/// </summary>
public enum CakeShapeType
{
	Round = 0,
	Heart = 1,
	Ball = 2,
	CupCake1 = 3,
	CupCake2 = 4,
	CupCake3 = 5,
	CupCake4 = 6,
	CupCake5 = 7,
	CupCake6 = 8,
	Drink1 = 9,
	Drink2 = 10,
	Drink3 = 11,
	Drink4 = 12,
	Drink5 = 13,
	Drink6 = 14,
}

/// <summary>
/// End is 35, yet the bowl, cup and design steps follow it, so End is not the highest value.
/// </summary>
public enum CakeStep
{
	None = 0,
	Egg = 1,
	Butter_Melt = 2,
	Butter_Pour = 3,
	Chocolate_Melt = 4,
	Chocolate_Pour = 5,
	Flour_Shake = 6,
	Flour_Mix = 7,
	Flour_Pour = 8,
	Flour_Pour_PipingBag = 9,
	Baking = 10,
	Banana_Peel = 11,
	Apple_Peel = 12,
	Apple_Cut = 13,
	Kiwi_Peel = 14,
	Mango_Peel = 15,
	StrawBerry_Cut = 16,
	Mix_Fruit = 17,
	Banana_Bowl = 18,
	StrawBerry_Bowl = 19,
	PullOffCherryStems = 20,
	PourCherries = 21,
	Lemon_Zest = 22,
	Lemon_Put = 23,
	Cheese_Grate = 24,
	Cheese_Pour = 25,
	Marshmallow_Melt = 26,
	Salt = 27,
	Milk = 28,
	FragranceBottle = 29,
	Cocoa_Weight = 30,
	Cocoa_Pour = 31,
	Sugar_Weight = 32,
	Sugar_Pour = 33,
	Mix_Heavy = 34,
	End = 35,
	Bowl_Destory = 36,
	Bowl_Create = 37,
	FillTheCups = 38,
	CupcakeFrosting = 39,
	SelectCups = 40,
	CupcakeDecoration3D = 41,
	CakeDesign = 42,
}

public enum CharacterAniStatus
{
	Non = 0,
	Basic = 1,
	BasicToSpecial = 2,
	Special = 3,
	SpecialToBasic = 4,
}

public enum CharacterTouchPart
{
	Non = 0,
	Head = 1,
	Body = 2,
	Left_Foot = 3,
	Right_Foot = 4,
}

public enum TallenorLanguage
{
	English = 0,
	ChineseSimplified = 1,
	Japanese = 2,
	Korean = 3,
	ChineseTraditional = 4,
}

public enum TallenorPlatform
{
	Unknown = 0,
	iOS = 1,
	Amazon = 2,
	GooglePlay = 3,
	WP8 = 4,
}
