/*
 * Holds the cake-decorating game's shared session state in one lazily created singleton: the
 * current character, scene and recipe, plus a table of recipes built at startup. From that state
 * and a few indexes it builds resource paths, sprite names, colours, step counts and the order of
 * decorating steps. It also keeps finished cake GameObjects: one per scene, a rolling list of at
 * most three maker cakes, and one vote cake. Each is reparented under GameMainController, has its
 * scripts turned off and is deactivated. Init must run once before the recipe, cake, rate-us,
 * colour, character or dress lookups, because it creates the lists and dictionaries they read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using TabTale;
using TabTale.Coppa;

namespace TabTale.Zenmenia
{
		/// <summary>
		/// Singleton data holder with no constructor logic, so every collection below stays null
		/// until Init is called on the instance that Instance returns.
		/// </summary>
		public class GameData
		{
				[Inject]
				public GameRecordStateModel recordStateModel { get; set; }

    
				#region instance data

				/// <summary>
				/// Backing field for Instance; it is null until the first access to Instance or
				/// CurCharaterID.
				/// </summary>
				private static GameData _this = null;

				/// <summary>
				/// Creates the object on first read and returns the same one afterwards. Creating
				/// it does not call Init, so a caller must still call Init before using any method
				/// that reads the recipe list, cake caches, colour tables or dress config.
				/// </summary>
				public static GameData Instance {
						get {
								if (_this == null)
										_this = new GameData ();
								return _this;
						}
				}

				#endregion

				public static bool TestMode = false;

				public bool isClick = false;

				public bool mFirstTimeFlowFinished;

				/// <summary>
				/// Starts as Bridge, so CurCharaterID returns Bridge until someone assigns another
				/// character.
				/// </summary>
				private GameCharacterID m_CurCharaterID = GameCharacterID.Bridge;
				public GameCharacterID m_SaveCharaterID;

				private GameSceneID m_CurSceneID;

				/// <summary>
				/// Static shortcut that reads and writes the singleton's field, so touching it also
				/// creates the singleton if it does not exist yet.
				/// </summary>
				public static GameCharacterID CurCharaterID {
						get {
								return Instance.m_CurCharaterID;
						}
						set {
								Instance.m_CurCharaterID = value;
						}
				}

				public GameSceneID lastSceneId { get; set; }

				/// <summary>
				/// Resolved lazily: while the stored value equals the enum's default member, each
				/// get asks GameSceneIDExtensions for the id of Application.loadedLevelName and
				/// caches the result. Assigning the default value clears the cache, so the next
				/// read resolves from the loaded level again.
				/// </summary>
				public GameSceneID CurSceneID {
						get {
								// If the loaded level also resolves to the default member, nothing
								// sticks and the lookup runs again on every read.
								if (m_CurSceneID == default(GameSceneID)) {
										m_CurSceneID = GameSceneIDExtensions.GetSceneID (Application.loadedLevelName);
								}
								return m_CurSceneID;
						}
						set {
								m_CurSceneID = value;
						}
				}
 

				public List<GameSceneID> haveNewPicSceneList = new List<GameSceneID> ();
				public List<GameSceneID> haveFinishedSceneList = new List<GameSceneID> ();

				public bool AppIsNewInstalled { get; set; }

				/// <summary>
				/// Starts at 1 and holds until CurRecipeItemId is first assigned, which replaces it
				/// with the layer count from the step data.
				/// </summary>
				private int mCurRecipeLayer = 1;
				private RecipeItemId mCurRecipeItemId;

				private List<RecipeItemData> mSceneRecipeItemDatas;

				private CakeShapeType mCurShapeType;

				/// <summary>
				/// Captured once when the singleton is built, so later reads of
				/// CakeStepData.Instance do not change which object the CurRecipeItemId setter
				/// asks.
				/// </summary>
				private CakeStepData m_StepData = CakeStepData.Instance;

				public RecipeItemId mClickUnlockStarRecipeItemId;

				/// <summary>
				/// Two-level colour tables keyed first by decoration group (1-based) and then by
				/// colour slot (1 to 4). InitDecorateColor fills them and GetDecorateColor reads
				/// them.
				/// </summary>
				private Dictionary<int,Dictionary<int,Color>> m_DecorateColor;
				private Dictionary<int,Dictionary<int,Color>> m_BirthdayDecorateColor;
				private Dictionary<int,Dictionary<int,Color>> m_PrincessDecorateColor;

				/// <summary>
				/// Builds the twelve-entry recipe list: three recipes each for birthday, wedding,
				/// cupcake and drinks. It then creates the cake caches and calls the other setup
				/// helpers, so it must run before any method that touches mSceneRecipeItemDatas,
				/// m_cakes, mMakerCakes, the colour tables, m_UICount, mCharacterDatas or
				/// mCupIndexs.
				/// </summary>
				private void initCakeData ()
				{
						mSceneRecipeItemDatas = new List<RecipeItemData> ();
						RecipeItemData item;
						// Display names come from GameLocalization.Get at this moment and are
						// stored in the item, so a language change after Init is not reflected in
						// these entries.
						item = new RecipeItemData (GameSceneID.BirthdayCake,
				                          RecipeItemId.BirthdayCake_Chocolate,
				                          "select_birthday_chocolate",
				                          GameLocalization.Get ("txt_cakename_brithday_chocolate"), false, 0);
						mSceneRecipeItemDatas.Add (item);
						// Entries passed true also carry a non-zero trailing number (3, 6, 9 and
						// 12 across the list). Entries passed false carry 0.
						item = new RecipeItemData (GameSceneID.BirthdayCake,
				                          RecipeItemId.BirthdayCake_Princess,
				                          "select_birthday_princess",
				                          GameLocalization.Get ("txt_cakename_brithday_princess"), true, 3);
						mSceneRecipeItemDatas.Add (item);
						item = new RecipeItemData (GameSceneID.BirthdayCake,
				                          RecipeItemId.BirthdayCake_Normal,
				                          "select_birthday_strawberry",
				                          GameLocalization.Get ("txt_cakename_brithday_strawberry"), true, 6);
						mSceneRecipeItemDatas.Add (item);
	
						item = new RecipeItemData (GameSceneID.WeddingCake,
				                          RecipeItemId.WeddingCake_Cheese,
				                          "select_wedding_cheese",
				                          GameLocalization.Get ("txt_cakename_wedding_cheese"), false, 0);
						mSceneRecipeItemDatas.Add (item);
						item = new RecipeItemData (GameSceneID.WeddingCake,
				                          RecipeItemId.WeddingCake_Chocolate,
				                          "select_wedding_chocolate",
				                          GameLocalization.Get ("txt_cakename_wedding_chocolate"), false, 0);
						mSceneRecipeItemDatas.Add (item);
						item = new RecipeItemData (GameSceneID.WeddingCake,
				                          RecipeItemId.WeddingCake_Lemon,
				                          "select_wedding_lemon",
				                          GameLocalization.Get ("txt_cakename_wedding_lemon"), false, 0);
						mSceneRecipeItemDatas.Add (item);
	
						item = new RecipeItemData (GameSceneID.CupCake,
				                          RecipeItemId.CupCake_BananaChocolate,
				                          "select_cupcake_banana_chocolate",
				                          GameLocalization.Get ("txt_cakename_cup_chocolate"), false, 0);
						mSceneRecipeItemDatas.Add (item);
						item = new RecipeItemData (GameSceneID.CupCake,
				                          RecipeItemId.CupCake_LemonMarshmallow,
				                          "select_cupcake_lemon_marshmallow",
				                          GameLocalization.Get ("txt_cakename_cup_lemon"), true, 9);
						mSceneRecipeItemDatas.Add (item);
						item = new RecipeItemData (GameSceneID.CupCake,
				                          RecipeItemId.CupCake_StrawberryVanila,
				                          "select_cupcake_strawberry_vanila",
				                          GameLocalization.Get ("txt_cakename_cup_strawberry"), true, 12);
						mSceneRecipeItemDatas.Add (item);
	
						item = new RecipeItemData (GameSceneID.Drinks,
				                          RecipeItemId.Smoothie_AppleKiwi,
				                          "select_smoothie_apple_yogurt",
				                          GameLocalization.Get ("txt_cakename_smoothie_apple"), false, 0);
						mSceneRecipeItemDatas.Add (item);
						item = new RecipeItemData (GameSceneID.Drinks,
				                          RecipeItemId.Smoothie_MangoBanana,
				                          "select_smoothie_mango_banana",
				                          GameLocalization.Get ("txt_cakename_smoothie_banana"), false, 0);

						mSceneRecipeItemDatas.Add (item);
						item = new RecipeItemData (GameSceneID.Drinks,
				                          RecipeItemId.Smoothie_StrawberryBanana,
				                          "select_smoothie_strawberry_banana",
				                          GameLocalization.Get ("txt_cakename_smoothie_stawberry"), false, 0);
						mSceneRecipeItemDatas.Add (item);

						// Created here rather than at declaration, so calling getCake, setCake or
						// serMakerCake before Init dereferences null.
						m_cakes = new Dictionary<GameSceneID, GameObject> ();
						mMakerCakes = new List<GameObject> ();

						// Each helper allocates fresh collections, so calling Init a second time
						// rebuilds them without duplicate-key errors from Dictionary.Add.
						InitDecorateColor ();
						InitFinishedData ();
						InitUICount ();

						// The character entries reference the CA_* animation fields. Field
						// initializers have already run by the time Init is called, so those
						// references are non-null here.
						initCharacterData ();

						// Four cup slots, indexes 0 to 3, each starting at 1. getCupIndex and
						// setCupIndex throw IndexOutOfRangeException outside that range.
						mCupIndexs = new int[]{1,1,1,1};
				}



				/// <summary>
				/// Linear search of the recipe list by CurRecipeItemId. Ids that have no list
				/// entry, such as WeddingCake_BananaValentine, CupCake_CherryCheese or
				/// Smoothie_CherryKiwi, return null.
				/// </summary>
				public string getCurRecipeItemIconPath ()
				{
						foreach (RecipeItemData item in mSceneRecipeItemDatas) {
								if (item.RecipeId == CurRecipeItemId) {
										return item.RecipeIconPath;
								}
						}
						return null;
				}

				/// <summary>
				/// Looks up mClickUnlockStarRecipeItemId, not CurRecipeItemId, so the caller must
				/// set that field first. If no entry matches, the result is 1 rather than 0.
				/// </summary>
				public int getCurRecipeItemPrice ()
				{
						foreach (RecipeItemData item in mSceneRecipeItemDatas) {
								if (item.RecipeId == mClickUnlockStarRecipeItemId) {
										return item.Price;
								}
						}
						return 1;
				}


				public List<RecipeItemData> SceneRecipeItemDatas { get { return mSceneRecipeItemDatas; } }

				/// <summary>
				/// Setting the recipe also recomputes shape and layer from the step data. Any
				/// earlier manual assignment to CurShapeType or CurRecipeLayer is overwritten, so
				/// override those only after choosing the recipe.
				/// </summary>
				public RecipeItemId CurRecipeItemId {
						get {
								return mCurRecipeItemId;
						}
						set {
								mCurRecipeItemId = value;
								mCurShapeType = m_StepData.GetCurRecipeShape (mCurRecipeItemId);
								mCurRecipeLayer = m_StepData.GetCurRecipeLayer (mCurRecipeItemId);
						}
				}

				public CakeShapeType CurShapeType {
						get {
								return mCurShapeType;
						}
						set {
								mCurShapeType = value;
						}
				}

				public int CurRecipeLayer {
						get {
								return mCurRecipeLayer;
						}
						set {
								mCurRecipeLayer = value;
						}
				}

				/// <summary>
				/// Joins the scene prefix and the recipe name under the cake folder. For example,
				/// BirthdayCake with BirthdayCake_Chocolate gives
				/// "cake/birthday_cake_chocolatecake".
				/// </summary>
				public string GetRecipePath (GameSceneID pSceneId, RecipeItemId pRecipeItemId)
				{
						return "cake/" + getRecipeFontName (pSceneId) + "_cake_"
				+ getRecipeItemName (pRecipeItemId);
				}

				/// <summary>
				/// The wedding branch tests the scene argument, but the princess and birthday
				/// branches test CurRecipeItemId. The parameter only supplies the name text.
				/// Example: BirthdayCake, a chocolate current recipe and index 4 give
				/// "birthday_cake_004", while index 9 gives the fixed "birthday_cake_006".
				/// </summary>
				public string GetFrostingTexturePath (GameSceneID pSceneId, RecipeItemId pRecipeItemId, int pIndex)
				{
						// Wedding frosting is chosen per recipe rather than per index, e.g.
						// "wedding_cake_cheeseweddingcake" for any index.
						if (pSceneId == GameSceneID.WeddingCake) {
								return getRecipeFontName (pSceneId) + "_cake_" + getRecipeItemName (pRecipeItemId);
						} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
								return getRecipeItemName (pRecipeItemId) + "_cake_" + string.Format ("{0:D3}", pIndex);
						} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
			        || CurRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
								// For the two plain birthday recipes, every index above 5 shares
								// one texture. Indexes 6 to 13 differ only by colour, which
								// GetFrostingColor and GetFrostingColorPath supply.
								if (pIndex > 5) {
										return "birthday_cake_006";
								}
								
						}
						// {0:D3} pads to three digits, so index 7 becomes "007". Unknown scenes
						// fall back to the "birthday" prefix.
						return getRecipeFontName (pSceneId) + "_cake_" + string.Format ("{0:D3}", pIndex);
				}

				/// <summary>
				/// Mirrors GetFrostingTexturePath branch for branch, with "_n_" inserted, so the
				/// two must be changed together to keep each texture paired with its normal map.
				/// </summary>
				public string GetFrostingNormalPath (GameSceneID pSceneId, RecipeItemId pRecipeItemId, int pIndex)
				{
						if (pSceneId == GameSceneID.WeddingCake) {
								return getRecipeFontName (pSceneId) + "_cake_n_" + getRecipeItemName (pRecipeItemId);
						} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
								return getRecipeItemName (pRecipeItemId) + "_cake_n_" + string.Format ("{0:D3}", pIndex);
						} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
			        || CurRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
								// Same split as the texture path: birthday indexes above 5 all
								// reuse "birthday_cake_n_006".
								if (pIndex > 5) {
										return "birthday_cake_n_006";
								}
						
						}
						return getRecipeFontName (pSceneId) + "_cake_n_" + string.Format ("{0:D3}", pIndex);
				}

				/// <summary>
				/// Unlike the two methods above, the princess check here tests the pRecipeItemId
				/// argument, while the birthday check still tests CurRecipeItemId. {0:D1} adds no
				/// padding, so index 3 gives "_colormat_3".
				/// </summary>
				public string GetFrostingColorPath (GameSceneID pSceneId, RecipeItemId pRecipeItemId, int pIndex)
				{
						if (pRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
								return getRecipeItemName (pRecipeItemId)
				+ "_cake_colormat_" + string.Format ("{0:D1}", pIndex);
						} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
			        || CurRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
								// Birthday indexes above 5 borrow the wedding colour masks,
								// shifted down by five. For example, index 7 gives
								// "wedding_cake_colormat_2", matching GetFrostingColor, which also
								// subtracts five for these recipes.
								if (pIndex > 5)
										return getRecipeFontName (GameSceneID.WeddingCake)
					+ "_cake_colormat_" + string.Format ("{0:D1}", pIndex - 5);
						}
						return getRecipeFontName (pSceneId) + "_cake_colormat_" + string.Format ("{0:D1}", pIndex);
				}

				/// <summary>
				/// Princess patterns are named after the recipe ("princesscake_decoration_2d_002").
				/// Every other recipe uses the scene prefix, e.g. "wedding_decoration_2d_002".
				/// </summary>
				public string GetPattenTextureName (GameSceneID pSceneId, RecipeItemId pRecipeItemId, int index)
				{
						if (pRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
								return getRecipeItemName (pRecipeItemId) + "_decoration_2d_" + string.Format ("{0:D3}", index);
						}
						return getRecipeFontName (pSceneId) + "_decoration_2d_" + string.Format ("{0:D3}", index);
				}

				/// <summary>
				/// Same naming as GetPattenTextureName with "_nm" after the padded number, e.g.
				/// "birthday_decoration_2d_004_nm".
				/// </summary>
				public string GetPattenNormalName (GameSceneID pSceneId, RecipeItemId pRecipeItemId, int index)
				{
						if (pRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
								return getRecipeItemName (pRecipeItemId) + "_decoration_2d_" + string.Format ("{0:D3}_nm", index);
						}
						return getRecipeFontName (pSceneId) + "_decoration_2d_" + string.Format ("{0:D3}_nm", index);
				}

				/// <summary>
				/// Toppers live under "cake_top/". Princess uses the recipe name, others the scene
				/// prefix, e.g. "cake_top/wedding_decoration_topper_003".
				/// </summary>
				public string GetTopperName (GameSceneID pSceneId, RecipeItemId pRecipeItemId, int index)
				{
						if (pRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
								return "cake_top/" + getRecipeItemName (pRecipeItemId) + string.Format ("_decoration_topper_{0:D3}", index);
						}
						return "cake_top/" + getRecipeFontName (pSceneId) + string.Format ("_decoration_topper_{0:D3}", index);
				}

				/// <summary>
				/// Only the strawberry and chocolate birthday recipes have top cream. Every other
				/// recipe gets an empty string, which callers must treat as "no cream".
				/// </summary>
				public string GetTopCreamName (GameSceneID pSceneId, RecipeItemId pRecipeItemId, int index)
				{
						if (pRecipeItemId == RecipeItemId.BirthdayCake_Normal
			    || pRecipeItemId == RecipeItemId.BirthdayCake_Chocolate) {
								return "cake_topcream/" + getRecipeFontName (pSceneId) + string.Format ("_topcream_{0:D3}", index);
						}
						return string.Empty;
				}

				/// <summary>
				/// Cupcake toppers share one folder and name for all recipes, e.g. index 12 gives
				/// "cupcake_top/Papercup_decoration_012".
				/// </summary>
				public string GetCupCakeTopperName (int index)
				{
						return string.Format ("cupcake_top/Papercup_decoration_{0:D3}", index);
				}

				/// <summary>
				/// Splits a 1-based index into groups of six: the group is (index-1)/6+1 and the
				/// slot is (index-1)%6+1. Index 7 gives "papercup_cream_002_001", and index 48, the
				/// count GetCount reports, gives "papercup_cream_008_006". Index 0 would give group
				/// 1 and slot 0.
				/// </summary>
				public string GetCupCakeFrostingName (RecipeItemId pRecipeItemId, int index)
				{
						return string.Format ("cupcake_frosting/papercup_cream_{0:D3}", (index - 1) / 6 + 1)
				+ string.Format ("_{0:D3}", (index - 1) % 6 + 1);
				}

				/// <summary>
				/// The frosting number is first mapped through getCurCupCakeFrostingPapercupIndex.
				/// For example, frosting 7 with index 2 gives
				/// "cupcake_grain/papercup_grain_003_002".
				/// </summary>
				public string GetCupCakeDecorationName (int pCurFrosting, int index)
				{
						return string.Format ("cupcake_grain/papercup_grain_{0:D3}", getCurCupCakeFrostingPapercupIndex (pCurFrosting))
				+ string.Format ("_{0:D3}", index);
				}

				public string GetDrinkStrawName (RecipeItemId pRecipeItemId, int index)
				{
						return string.Format ("drink_straw/cake_drinkstraw_{0:D3}", index);
				}

				/// <summary>
				/// Maps frostings 1, 2, 3, 4 and 6 to 2, frostings 5 and 8 to 1, and frosting 7 to
				/// 3. Any other value, including 0 or above 8, keeps the initial 1.
				/// </summary>
				private int getCurCupCakeFrostingPapercupIndex (int pCupCakeIndex)
				{
						int tPapercupIndex = 1; 
						switch (pCupCakeIndex) {
						case 1:
						case 2:
						case 3:
						case 4:
						case 6:
								{
										tPapercupIndex = 2;
										break;
								}
						case 5:
						case 8:
								{
										tPapercupIndex = 1;
										break;
								}
						case 7:
								{
										tPapercupIndex = 3;
										break;
								}
						}
						return tPapercupIndex;
				}

				/// <summary>
				/// Only the princess recipe has its own 3D decoration set. Every other recipe,
				/// wedding included, uses the "cake_3d/birthday" prefix.
				/// </summary>
				public string GetDecorationName (GameSceneID pSceneId, RecipeItemId pRecipeItemId, int index)
				{
						if (pRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
								return "cake_3d/" + getRecipeItemName (pRecipeItemId) + string.Format ("_decoration_3d_{0:D3}", index);
						}
						return "cake_3d/birthday" + string.Format ("_decoration_3d_{0:D3}", index);
				}

				/// <summary>
				/// Converts a scene into the lowercase prefix used by resource names. Any scene not
				/// listed, such as Dress, falls back to "birthday".
				/// </summary>
				private string getRecipeFontName (GameSceneID pSceneId)
				{
						string fontName = "birthday";
						switch (pSceneId) {
						case GameSceneID.BirthdayCake:
								{
										fontName = "birthday";
										break;
								}
						case GameSceneID.WeddingCake:
								{
										fontName = "wedding";
										break;
								}
						case GameSceneID.CupCake:
								{
										fontName = "cupcake";
										break;
								}
						case GameSceneID.Drinks:
								{
										fontName = "drinks";
										break;
								}
						default:
			    {
										fontName = "birthday";
										break;
								}
						}
						return fontName;
				}

				/// <summary>
				/// Converts a recipe id into its resource name. Ids not listed fall back to
				/// "princesscake", so a new recipe must be added here or it will silently load
				/// princess assets.
				/// </summary>
				private string getRecipeItemName (RecipeItemId pRecipeItemId)
				{
						string tRecipeName = "princesscake";
						switch (pRecipeItemId) {
						case RecipeItemId.BirthdayCake_Princess:
								{
										tRecipeName = "princesscake";
										break;
								}
						case RecipeItemId.BirthdayCake_Chocolate:
								{
										tRecipeName = "chocolatecake";
										break;
								}
						case RecipeItemId.BirthdayCake_Normal:
								{
										tRecipeName = "strawberrycake";
										break;
								}
						case RecipeItemId.WeddingCake_Lemon:
								{
										tRecipeName = "lemonweddingcake";
										break;
								}
						case RecipeItemId.WeddingCake_Chocolate:
								{
										tRecipeName = "chocolateweddingcake";
										break;
								}
						case RecipeItemId.WeddingCake_Cheese:
								{
										tRecipeName = "cheeseweddingcake";
										break;
								}
						case RecipeItemId.WeddingCake_BananaValentine:
								{
										tRecipeName = "bananavalentineweddingcake";
										break;
								}
						case RecipeItemId.CupCake_BananaChocolate:
								{
										tRecipeName = "bananachocolatecupcake";
										break;
								}
						case RecipeItemId.CupCake_CherryCheese:
								{
										tRecipeName = "cherrycheesecupcake";
										break;
								}
						case RecipeItemId.CupCake_LemonMarshmallow:
								{
										tRecipeName = "lemonmarshmallowcupcake";
										break;
								}
						case RecipeItemId.CupCake_StrawberryVanila:
								{
										tRecipeName = "strawberryvanilacupcake";
										break;
								}
						case RecipeItemId.Smoothie_AppleKiwi:
								{
										tRecipeName = "appleyogurtsmoothie";
										break;
								}
						case RecipeItemId.Smoothie_CherryKiwi:
								{
										tRecipeName = "cherrykiwismoothie";
										break;
								}
						case RecipeItemId.Smoothie_MangoBanana:
								{
										tRecipeName = "mangobananasmoothie";
										break;
								}
						case RecipeItemId.Smoothie_StrawberryBanana:
								{
										tRecipeName = "strawberrybananasmoothie";
										break;
								}
						}
						return tRecipeName;
				}

				/// <summary>
				/// Wedding uses frosting indexes 1 to 8 directly. The two plain birthday recipes
				/// subtract five, so their indexes 6 to 13 hit the same eight colours; e.g.
				/// birthday index 7 and wedding index 2 return the same colour. Birthday indexes 1
				/// to 5, princess, and any out-of-range index return Color.white.
				/// </summary>
				public Color GetFrostingColor (GameSceneID pSceneId, int index)
				{
						// The wedding branch is chosen by the scene argument, while the birthday
						// branch depends on CurRecipeItemId being set.
						if (pSceneId == GameSceneID.WeddingCake) {
								switch (index) {
								case 1:
										{
												return new Color (0.1f, 0.2f, 0.81f, 1f);
										}
								case 2:
										{
												return new Color (0.95f, 1f, 0.84f, 1f);
										}
								case 3:
										{
												return new Color (0.06f, 1f, 0.29f, 0.5f);
										}
								case 4:
										{
												return new Color (0.15f, 0.95f, 0.65f, 0.77f);
										}
								case 5:
										{
												return new Color (0.57f, 1f, 0.68f, 1f);
										}
								case 6:
										{
												return new Color (0.23f, 1f, 0.65f, 0.84f);
										}
								case 7:
										{
												return new Color (0.093f, 1f, 0.7f, 1.07f);
										}
								case 8:
										{
												return new Color (0.66f, 1f, 0.86f, 1f);
										}
								}
						} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
			       || CurRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
								int ti = index - 5;
								switch (ti) {
								case 1:
										{
												return new Color (0.1f, 0.2f, 0.81f, 1f);
										}
								case 2:
										{
												return new Color (0.95f, 1f, 0.84f, 1f);
										}
								case 3:
										{
												return new Color (0.06f, 1f, 0.29f, 0.5f);
										}
								case 4:
										{
												return new Color (0.15f, 0.95f, 0.65f, 0.77f);
										}
								case 5:
										{
												return new Color (0.57f, 1f, 0.68f, 1f);
										}
								case 6:
										{
												return new Color (0.23f, 1f, 0.65f, 0.84f);
										}
								case 7:
										{
												return new Color (0.093f, 1f, 0.7f, 1.07f);
										}
								case 8:
										{
												return new Color (0.66f, 1f, 0.86f, 1f);
										}
								}
						}
						return Color.white;
				}

				/// <summary>
				/// Fills three tables: eight decoration groups for the general table (used by
				/// wedding), and six each for plain birthday and princess. Each group holds colour
				/// slots 1 to 4, and group keys must stay unique because Dictionary.Add throws on
				/// duplicates.
				/// </summary>
				private void InitDecorateColor ()
				{
						Dictionary<int,Color> basic = new Dictionary<int, UnityEngine.Color> ();
						basic.Add (1, new Color (0.61f, 0.57f, 0.58f, 2.35f));
						basic.Add (2, new Color (0.72f, 0.63f, 0.63f, 2.45f));
						basic.Add (3, new Color (0.21f, 0.3f, 0.58f, 1.91f));
						basic.Add (4, new Color (0f, 0.55f, 0.61f, 2.45f));


						Dictionary<int,Color> bunny = new Dictionary<int, UnityEngine.Color> ();
						bunny.Add (1, new Color (0.61f, 0.57f, 0.58f, 2f));
						bunny.Add (2, new Color (0.72f, 0.63f, 0.63f, 2.35f));
						bunny.Add (3, new Color (0.21f, 0.3f, 0.58f, 1.65f));
						bunny.Add (4, new Color (0f, 0.55f, 0.61f, 2.45f));

						Dictionary<int,Color> baby = new Dictionary<int, UnityEngine.Color> ();
						baby.Add (1, new Color (0.136f, 0.545f, 0.588f, 2f));
						baby.Add (2, new Color (0.517f, 0.619f, 0.531f, 2f));
						baby.Add (3, new Color (0.356f, 0.603f, 0.554f, 2f));
						baby.Add (4, new Color (0.807f, 0.663f, 0.727f, 2f));

						Dictionary<int,Color> kitty = new Dictionary<int, UnityEngine.Color> ();
						kitty.Add (1, new Color (0f, 0.66f, 0.67f, 2f));
						kitty.Add (2, new Color (0.61f, 0.57f, 0.514f, 2.1f));
						kitty.Add (3, new Color (0.72f, 0.63f, 0.605f, 2.45f));
						kitty.Add (4, new Color (0.21f, 0.3f, 0.555f, 1.91f));

						Dictionary<int,Color> puppy = new Dictionary<int, UnityEngine.Color> ();
						puppy.Add (1, new Color (0.008f, 0.644f, 0.691f, 2f));
						puppy.Add (2, new Color (0.074f, 0.554f, 0.576f, 1.9f));
						puppy.Add (3, new Color (0.611f, 0.672f, 0.633f, 1.9f));
						puppy.Add (4, new Color (0.705f, 0.709f, 0.695f, 2f));

						Dictionary<int,Color> girl = new Dictionary<int, UnityEngine.Color> ();
						girl.Add (1, new Color (0.0f, 0.677f, 0.687f, 2.03f));
						girl.Add (2, new Color (0.19f, 0.305f, 0.49f, 1.69f));
						girl.Add (3, new Color (0.491f, 0.246f, 0.471f, 1.77f));
						girl.Add (4, new Color (0.701f, 0.46f, 0.638f, 2f));

						Dictionary<int,Color> boy = new Dictionary<int, UnityEngine.Color> ();
						boy.Add (1, new Color (0.05f, 0.399f, 0.613f, 1.75f));
						boy.Add (2, new Color (0.209f, 0.513f, 0.646f, 1.16f));
						boy.Add (3, new Color (0.618f, 0.681f, 0.586f, 1.96f));
						boy.Add (4, new Color (0.839f, 0.677f, 0.79f, 1.36f));
						Dictionary<int,Color> dress = new Dictionary<int, UnityEngine.Color> ();
						dress.Add (1, new Color (0.214f, 0.775f, 0.476f, 1.17f));
						dress.Add (2, new Color (0.509f, 0.572f, 0.586f, 1.2f));
						dress.Add (3, new Color (0.63f, 1f, 0.713f, 1.13f));
						dress.Add (4, new Color (0.82f, 0.943f, 0.725f, 1.99f));

						// Group keys follow the order the local dictionaries are built (1 = basic
						// through 8 = dress), and the decoration index passed to GetDecorateColor
						// must use the same numbering.
						m_DecorateColor = new Dictionary<int, Dictionary<int, UnityEngine.Color>> ();
						m_DecorateColor.Add (1, basic);
						m_DecorateColor.Add (2, bunny);
						m_DecorateColor.Add (3, baby);
						m_DecorateColor.Add (4, kitty);
						m_DecorateColor.Add (5, puppy);
						m_DecorateColor.Add (6, girl);
						m_DecorateColor.Add (7, boy);
						m_DecorateColor.Add (8, dress);

						Dictionary<int,Color> birthday_basic = new Dictionary<int, UnityEngine.Color> ();
						birthday_basic.Add (1, new Color (0f, 1f, 1f, 1f));
						birthday_basic.Add (2, new Color (0.151f, 1f, 0.5f, 1f));
						birthday_basic.Add (3, new Color (0.9f, 0.8f, 0.5f, 1));
						birthday_basic.Add (4, new Color (0.02f, 0.6f, 0.3f, 1f));

						Dictionary<int,Color> birthday_bunny = new Dictionary<int, UnityEngine.Color> ();
						birthday_bunny.Add (1, new Color (0f, 0.5f, 0.98f, 1f));
						birthday_bunny.Add (2, new Color (0.16f, 1f, 0.5f, 1f));
						birthday_bunny.Add (3, new Color (0.5f, 1f, 0.5f, 1f));
						birthday_bunny.Add (4, new Color (0.85f, 1f, 0.9f, 1f));

						Dictionary<int,Color> birthday_baby = new Dictionary<int, UnityEngine.Color> ();
						birthday_baby.Add (1, new Color (0.15f, 1f, 0.8f, 1f));
						birthday_baby.Add (2, new Color (0.35f, 1f, 0.8f, 1f));
						birthday_baby.Add (3, new Color (0.85f, 1f, 0.8f, 1f));
						birthday_baby.Add (4, new Color (1f, 0.9f, 0.9f, 1f));

						Dictionary<int,Color> birthday_kitty = new Dictionary<int, UnityEngine.Color> ();
						birthday_kitty.Add (1, new Color (0f, 1f, 1f, 1f));
						birthday_kitty.Add (2, new Color (0.06f, 0.96f, 0.33f, 1f));
						birthday_kitty.Add (3, new Color (0.15f, 1f, 0.5f, 1f));
						birthday_kitty.Add (4, new Color (0.52f, 1f, 0.5f, 1f));

						Dictionary<int,Color> birthday_puppy = new Dictionary<int, UnityEngine.Color> ();
						birthday_puppy.Add (1, new Color (0.17f, 1f, 0.5f, 1f));
						birthday_puppy.Add (2, new Color (0.25f, 1f, 0.5f, 1f));
						birthday_puppy.Add (3, new Color (0.492f, 1f, 0.5f, 1f));
						birthday_puppy.Add (4, new Color (0.85f, 1f, 0.75f, 1f));

						Dictionary<int,Color> birthday_girl = new Dictionary<int, UnityEngine.Color> ();
						birthday_girl.Add (1, new Color (0.16f, 1f, 0.5f, 1f));
						birthday_girl.Add (2, new Color (0.25f, 1f, 0.5f, 1f));
						birthday_girl.Add (3, new Color (0.5f, 1f, 0.5f, 1f));
						birthday_girl.Add (4, new Color (0.8f, 1f, 0.6f, 1f));

						// Birthday and princess tables stop at group 6, so a group of 7 or 8 that
						// is valid for wedding throws here.
						m_BirthdayDecorateColor = new Dictionary<int, Dictionary<int, UnityEngine.Color>> ();
						m_BirthdayDecorateColor.Add (1, birthday_basic);
						m_BirthdayDecorateColor.Add (2, birthday_bunny);
						m_BirthdayDecorateColor.Add (3, birthday_baby);
						m_BirthdayDecorateColor.Add (4, birthday_kitty);
						m_BirthdayDecorateColor.Add (5, birthday_puppy);
						m_BirthdayDecorateColor.Add (6, birthday_girl);


						Dictionary<int,Color> princess_basic = new Dictionary<int, UnityEngine.Color> ();
						princess_basic.Add (1, new Color (0f, 1f, 0.95f, 1f));
						princess_basic.Add (2, new Color (0.2f, 1f, 0.8f, 1f));
						princess_basic.Add (3, new Color (0.54f, 1f, 0.8f, 1f));
						princess_basic.Add (4, new Color (0.8f, 1f, 0.8f, 1f));

						Dictionary<int,Color> princess_bunny = new Dictionary<int, UnityEngine.Color> ();
						princess_bunny.Add (1, new Color (0.0f, 1f, 1f, 1f));
						princess_bunny.Add (2, new Color (0.18f, 1f, 0.6f, 1f));
						princess_bunny.Add (3, new Color (0.5f, 1f, 0.5f, 1f));
						princess_bunny.Add (4, new Color (0.37f, 1f, 0.55f, 1f));

						Dictionary<int,Color> princess_baby = new Dictionary<int, UnityEngine.Color> ();
						princess_baby.Add (1, new Color (0f, 1f, 1f, 1f));
						princess_baby.Add (2, new Color (0.15f, 1f, 0.7f, 1f));
						princess_baby.Add (3, new Color (0.5f, 1f, 0.6f, 1f));
						princess_baby.Add (4, new Color (0.35f, 1f, 0.75f, 1f));

						Dictionary<int,Color> princess_kitty = new Dictionary<int, UnityEngine.Color> ();
						princess_kitty.Add (1, new Color (0f, 1f, 1f, 1f));
						princess_kitty.Add (2, new Color (0.16f, 1f, 0.5f, 1f));
						princess_kitty.Add (3, new Color (0.25f, 1f, 0.5f, 1f));
						princess_kitty.Add (4, new Color (0.53f, 1f, 0.5f, 1f));

						Dictionary<int,Color> princess_puppy = new Dictionary<int, UnityEngine.Color> ();
						princess_puppy.Add (1, new Color (0.15f, 1f, 0.8f, 1f));
						princess_puppy.Add (2, new Color (0.3f, 1f, 0.8f, 1f));
						princess_puppy.Add (3, new Color (0.5f, 1f, 0.8f, 1f));
						princess_puppy.Add (4, new Color (0f, 1f, 1f, 1f));

						Dictionary<int,Color> princess_girl = new Dictionary<int, UnityEngine.Color> ();
						princess_girl.Add (1, new Color (0f, 0f, 1f, 1f));
						princess_girl.Add (2, new Color (0.16f, 1f, 0.5f, 1f));
						princess_girl.Add (3, new Color (0.5f, 1f, 0.5f, 1f));
						princess_girl.Add (4, new Color (0.35f, 1f, 0.7f, 1f));
			
						m_PrincessDecorateColor = new Dictionary<int, Dictionary<int, UnityEngine.Color>> ();
						m_PrincessDecorateColor.Add (1, princess_basic);
						m_PrincessDecorateColor.Add (2, princess_bunny);
						m_PrincessDecorateColor.Add (3, princess_baby);
						m_PrincessDecorateColor.Add (4, princess_kitty);
						m_PrincessDecorateColor.Add (5, princess_puppy);
						m_PrincessDecorateColor.Add (6, princess_girl);

				}

				/// <summary>
				/// Chooses a table by scene and current recipe and indexes it directly. A group or
				/// slot that is not a key, such as slot 0 or group 7 for birthday, throws
				/// KeyNotFoundException rather than returning a default. Cupcake and drinks recipes
				/// return Color.white.
				/// </summary>
				public Color GetDecorateColor (GameSceneID pSceneId, int index, int color_index)
				{
						if (pSceneId == GameSceneID.WeddingCake) {
								return m_DecorateColor [index] [color_index];
						} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
			       || CurRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
								return m_BirthdayDecorateColor [index] [color_index];
						} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
								return m_PrincessDecorateColor [index] [color_index];
						}
						return Color.white;
				}

				// finished
				private List<CakeCategory> m_FinishedCategory;

				/// <summary>
				/// Set of decorating categories recorded as finished; it is recreated empty on
				/// every Init.
				/// </summary>
				private void InitFinishedData ()
				{
						m_FinishedCategory = new List<CakeCategory> ();
				}

				/// <summary>
				/// Behaves like a set: adding a category already present does nothing, so the list
				/// never holds duplicates.
				/// </summary>
				public void AddFinishedScore (CakeCategory category)
				{
						if (!m_FinishedCategory.Contains (category))
								m_FinishedCategory.Add (category);
				}

				/// <summary>
				/// Number of distinct eligible scenes that must be visited before
				/// FinishRateusShowedLimit reports true.
				/// </summary>
				private static int rateusSceneNumberLimit = 3;
				/// <summary>
				/// Once set by ClearRateusLimitData, nothing in this class resets it, and Init does
				/// not touch it, so the prompt condition stays false for the life of the singleton.
				/// </summary>
				private bool mRateUsShowed = false;

				/// <summary>
				/// Scenes that count toward the limit; other scene ids are ignored by
				/// AddRateusSceneList.
				/// </summary>
				private List<GameSceneID> rateusLimitId;

				private List<GameSceneID> RateusSceneList;

				/// <summary>
				/// Creates both lists, so a repeated Init clears the visited-scene progress but
				/// leaves mRateUsShowed as it was.
				/// </summary>
				private void InitRateUsData ()
				{
						rateusLimitId = new List<GameSceneID> ();
						RateusSceneList = new List<GameSceneID> ();

						rateusLimitId.Add (GameSceneID.Dress);
						rateusLimitId.Add (GameSceneID.Photo);
						rateusLimitId.Add (GameSceneID.Contest);
						rateusLimitId.Add (GameSceneID.PaintGame);
						rateusLimitId.Add (GameSceneID.Party);
						rateusLimitId.Add (GameSceneID.BirthdayCake);
						rateusLimitId.Add (GameSceneID.WeddingCake);
						rateusLimitId.Add (GameSceneID.CupCake);
						rateusLimitId.Add (GameSceneID.Drinks);
				}



				/// <summary>
				/// True only when the prompt has not been marked shown and at least three distinct
				/// eligible scenes have been recorded. For example, visiting Dress, Photo and Dress
				/// gives two entries and returns false.
				/// </summary>
				public bool FinishRateusShowedLimit ()
				{
						if (mRateUsShowed) {
								return false;
						}
		    
						if (RateusSceneList.Count >= rateusSceneNumberLimit) {
								return true;
						}
						return false;
				}

				/// <summary>
				/// Ignores scenes outside rateusLimitId and repeats, so RateusSceneList holds each
				/// eligible scene at most once.
				/// </summary>
				public void AddRateusSceneList (GameSceneID pSceneID)
				{
						if (!rateusLimitId.Contains (pSceneID)) {
								return;
						}

						if (RateusSceneList.Contains (pSceneID)) {
								return;
						}
		    
						RateusSceneList.Add (pSceneID);

				}

				/// <summary>
				/// Marks the prompt as shown and empties the visited list. After this,
				/// FinishRateusShowedLimit returns false no matter how many scenes are added.
				/// </summary>
				public void ClearRateusLimitData ()
				{
						mRateUsShowed = true;
						RateusSceneList.Clear ();
				}

				public GameSceneID voteSelectScene { get; set; }

				public bool birthdayCakeIsPrincess { get; set; }

				public bool needCompleteCakeForVote { get; set; }

				// UI
				public Dictionary<CakeCategory,int> m_UICount;

				private void InitUICount ()
				{
						m_UICount = new Dictionary<CakeCategory, int> ();
						m_UICount.Add (CakeCategory.Frosting, 8);
						m_UICount.Add (CakeCategory.Patten, 8);
						m_UICount.Add (CakeCategory.Decoration3d, 9);
						m_UICount.Add (CakeCategory.Topper, 6);
						m_UICount.Add (CakeCategory.Cream, 6);
						m_UICount.Add (CakeCategory.Ribbon, 7);

						m_UICount.Add (CakeCategory.CupCakeFrosting, 6);
						m_UICount.Add (CakeCategory.CupCakeDecoration3d, 6);
						m_UICount.Add (CakeCategory.CupCakeTopper, 6);
						m_UICount.Add (CakeCategory.DrinkStraw, 6);

				}

				/// <summary>
				/// Returns how many choices a decorating category offers for the current recipe.
				/// The counts must match the asset numbering the path and sprite methods produce:
				/// 13 plain-birthday frostings are the five own textures plus the eight wedding
				/// colour masks. Categories not listed return 0.
				/// </summary>
				public int GetCount (CakeCategory category)
				{
						int tCount = 0;
						switch (category) {
						case CakeCategory.Frosting:
								if (CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
				    || CurRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
										tCount = 13;
								} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
										tCount = 7;
								} else {
										tCount = 8;
								}
								break;
						case CakeCategory.Patten:
								if (CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
				    || CurRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
										tCount = 6;
								} else if (CurRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
										tCount = 6;
								} else {
										tCount = 8;
								}
								break;
						case CakeCategory.Decoration3d:
								// Princess has its own nine 3D decorations. Every other recipe
								// shares the 27-item birthday set named by GetDecorationName.
								if (CurRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
										tCount = 9;
								} else {
										tCount = 27;
								}
								break;
						case CakeCategory.Topper:
								if (CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
				    || CurRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
										tCount = 11;
								} else {
										tCount = 6;
								}
								break;
						case CakeCategory.Cream:
								tCount = 6;
								break;
						case CakeCategory.Ribbon:
								tCount = 7;
								break;
						case CakeCategory.CupCakeFrosting:
								// 48 is eight cream groups of six, matching the (index-1)/6 split
								// in GetCupCakeFrostingName and GetSpriteName.
								tCount = 48;
								break;
						case CakeCategory.CupCakeDecoration3d:
								tCount = 6;
								break;
						case CakeCategory.CupCakeTopper:
								tCount = 14;
								break;
						case CakeCategory.DrinkStraw:
								tCount = 6;
								break;
						}
						return tCount;
				}

				/// <summary>
				/// Only WeddingCake_Cheese uses shape 4. Every other recipe, including one not yet
				/// set, gives 1.
				/// </summary>
				public int GetShapeIndex ()
				{
						if (CurRecipeItemId == RecipeItemId.WeddingCake_Cheese) {
								return 4;
						}
						return 1;
				}

				public CakeFrostingRecord m_FrostingRecord = new CakeFrostingRecord ();

				public static CakeUIControl CakeUI;

				private GameObject mVoteCake;

				/// <summary>
				/// Destroys the current vote cake if any. The field keeps its reference, and Unity
				/// compares a destroyed object as null only after the destruction is processed, so
				/// setVoteCake overwrites the field straight after calling this.
				/// </summary>
				public void deleteVoteCake ()
				{
						if (mVoteCake != null) {
								GameObject.Destroy (mVoteCake);
						}
				}

				/// <summary>
				/// Replaces the stored vote cake, then parks the new one: parented under
				/// GameMainController.Instance, every MonoBehaviour disabled except on objects
				/// named "SceneControl", and the root deactivated. pCake must not be null, because
				/// its transform is used right away.
				/// </summary>
				public void setVoteCake (GameObject pCake)
				{
						if (mVoteCake != null) {
								deleteVoteCake ();
						}
						mVoteCake = pCake;

						mVoteCake.transform.parent = GameMainController.Instance.transform;
						// GetComponentsInChildren includes the root itself but skips children that
						// are already inactive, so scripts on those children keep their enabled
						// state.
						foreach (Transform result in mVoteCake.GetComponentsInChildren<Transform>()) {
								if (result.name != "SceneControl") {
										foreach (MonoBehaviour tMono in result.GetComponents<MonoBehaviour>()) {
												tMono.enabled = false;
										}
								}
						}
						// Deactivation runs last. Doing it first would make
						// GetComponentsInChildren skip every child, leaving their scripts enabled.
						mVoteCake.gameObject.SetActive (false);
				}

				/// <summary>
				/// One parked cake GameObject per scene, created in initCakeData.
				/// </summary>
				private Dictionary<GameSceneID,GameObject> m_cakes;

				/// <summary>
				/// Returns null for a scene that has no stored cake instead of throwing.
				/// </summary>
				public GameObject getCake (GameSceneID pSceneId)
				{
						if (!m_cakes.ContainsKey (pSceneId)) {
								return null;
						}
						return m_cakes [pSceneId];
				}

				/// <summary>
				/// Destroys the stored cake and removes its key. A missing scene is a no-op.
				/// </summary>
				public void deteleCake (GameSceneID pSceneId)
				{
						if (!m_cakes.ContainsKey (pSceneId)) {
								return;
						}
						GameObject.Destroy (m_cakes [pSceneId].gameObject);
						m_cakes.Remove (pSceneId);
				}

				/// <summary>
				/// Destroys any cake already stored for the scene, then stores and parks the new
				/// one the same way setVoteCake does. Scripts stay enabled only on objects named
				/// "SceneControl".
				/// </summary>
				public void setCake (GameSceneID pSceneId, GameObject pCakeControl)
				{
						if (m_cakes.ContainsKey (pSceneId)) {
								deteleCake (pSceneId);
						}
						m_cakes [pSceneId] = pCakeControl;

						if (m_cakes [pSceneId] != null) {
								Debug.LogError ("111111");
								m_cakes [pSceneId].transform.parent = GameMainController.Instance.transform;
								foreach (Transform result in m_cakes[pSceneId].GetComponentsInChildren<Transform>()) {
										if (result.name != "SceneControl") {
												foreach (MonoBehaviour tMono in result.GetComponents<MonoBehaviour>()) {
														tMono.enabled = false;
												}
										}
								}
								m_cakes [pSceneId].gameObject.SetActive (false);
						}

				}

				/// <summary>
				/// Rolling history of the most recent maker cakes, oldest at index 0. serMakerCake
				/// keeps the count at three or fewer.
				/// </summary>
				private List<GameObject> mMakerCakes;
				/// <summary>
				/// Reset to 0 whenever a maker cake is added or the list is cleared. Nothing else
				/// in this class reads or changes it.
				/// </summary>
				public int mVoteCakeTime = 0;

				/// <summary>
				/// When three cakes are already stored, the oldest is removed and destroyed before
				/// the new one is appended, so adding A, B, C, D leaves B, C, D. A null argument is
				/// still appended and takes up one of the three places, but is not parked.
				/// </summary>
				public void serMakerCake (GameObject pCake)
				{
						mVoteCakeTime = 0;
						if (mMakerCakes == null) {
								Debug.LogError ("mMakerCakes is null !!");
						}
						// Runs even after the null warning above, so calling this before Init
						// throws at this check.
						if (mMakerCakes.Count >= 3) {
								GameObject tCake = mMakerCakes [0];
								mMakerCakes.RemoveAt (0);
								GameObject.Destroy (tCake);
						}
						mMakerCakes.Add (pCake);
		    
						if (pCake != null) {
								pCake.transform.parent = GameMainController.Instance.transform;
								foreach (Transform result in pCake.GetComponentsInChildren<Transform>()) {
										if (result.name != "SceneControl") {
												foreach (MonoBehaviour tMono in result.GetComponents<MonoBehaviour>()) {
														tMono.enabled = false;
												}
										}
								}
								pCake.gameObject.SetActive (false);
						}
				}

				/// <summary>
				/// Returns the live list, not a copy, so changes by the caller alter the cache that
				/// serMakerCake and getVoteCake use.
				/// </summary>
				public List<GameObject> getMakerCakes ()
				{
						return mMakerCakes;
				}

				/// <summary>
				/// Destroys every stored maker cake and empties the list. It resets mVoteCakeTime
				/// like serMakerCake does.
				/// </summary>
				public void deleteMakerCakes ()
				{
						mVoteCakeTime = 0;
						for (int i = 0; i < mMakerCakes.Count; i++) {
								GameObject.Destroy (mMakerCakes [i]);
						}
						mMakerCakes.Clear ();
				}

				/// <summary>
				/// The vote cake is the most recently added maker cake, the last element. An empty
				/// list returns null.
				/// </summary>
				public GameObject getVoteCake ()
				{
						if (mMakerCakes.Count == 0) {
								return null;
						}
						return mMakerCakes [mMakerCakes.Count - 1];
				}

				/// <summary>
				/// Gives the 1-based position of a category in its decorating flow, matching
				/// GetNext. Wedding runs Frosting 1, Patten 2, Ribbon 3, Topper 4, Decoration3d 5.
				/// Plain birthday puts Cream at 3. Princess skips the middle step, so Topper is 3
				/// and Decoration3d is 4. Cupcake categories number 1 to 4, and anything unlisted
				/// returns 1.
				/// </summary>
				public int getDecoratingIndex (CakeCategory category, RecipeItemId pRecipeItemId)
				{
						int tI = 1;
						switch (category) {
						case CakeCategory.Frosting:
								tI = 1;
								break;
						case CakeCategory.Patten:
								tI = 2;
								break;
						case CakeCategory.Topper:
								if (pRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
										tI = 3;
								} else {
										tI = 4;
								}
								break;
						case CakeCategory.Decoration3d:
								if (pRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
										tI = 4;
								} else {
										tI = 5;
								}
								break;
						case CakeCategory.Ribbon:
								tI = 3;
								break;
						case CakeCategory.Cream:
								tI = 3;
								break;
						case CakeCategory.CupCakeFrosting:
								tI = 1;
								break;
						case CakeCategory.CupCakeDecoration3d:
								tI = 2;
								break;
						case CakeCategory.CupCakeTopper:
								tI = 3;
								break;
						case CakeCategory.DrinkStraw:
								tI = 4;
								break;
						}
						return tI;
				}


				/// <summary>
				/// Gives the category after the given one. Frosting goes to Patten. After Patten,
				/// wedding goes to Ribbon, plain birthday goes to Cream and princess goes straight
				/// to Topper; all three then reach Decoration3d. Decoration3d, the cupcake
				/// categories and any unlisted value return Frosting, the default, so callers must
				/// detect the last step themselves.
				/// </summary>
				public CakeCategory GetNext (CakeCategory category, RecipeItemId pRecipeItemId)
				{
						CakeCategory tNext = CakeCategory.Frosting;
						switch (category) {
						case CakeCategory.Frosting:
								tNext = CakeCategory.Patten;
								break;
						case CakeCategory.Cream:
								tNext = CakeCategory.Topper;
								break;
						case CakeCategory.Patten:
								// The wedding test reads CurSceneID, which may resolve from the
								// loaded level, while the birthday test uses the recipe argument.
								if (CurSceneID == GameSceneID.WeddingCake) {
										tNext = CakeCategory.Ribbon;
								} else if (pRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
					   || pRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
										tNext = CakeCategory.Cream;
								} else {
										tNext = CakeCategory.Topper;
								}
								break;
						case CakeCategory.Ribbon:
								tNext = CakeCategory.Topper;
								break;
						case CakeCategory.Topper:
								tNext = CakeCategory.Decoration3d;
								break;

						}
						return tNext;
				}

				/// <summary>
				/// Inverse of GetNext for the cake steps. Frosting, the cupcake categories and any
				/// unlisted value return CakeCategory.Null to mark that there is no earlier step.
				/// </summary>
				public CakeCategory GetPre (CakeCategory category, RecipeItemId pRecipeItemId)
				{
						CakeCategory tPre = CakeCategory.Null;
						switch (category) {
						case CakeCategory.Cream:
								tPre = CakeCategory.Patten;
								break;
						case CakeCategory.Patten:
								tPre = CakeCategory.Frosting;
								break;
						case CakeCategory.Topper:
								if (CurSceneID == GameSceneID.WeddingCake) {
										tPre = CakeCategory.Ribbon;
								} else if (pRecipeItemId == RecipeItemId.BirthdayCake_Chocolate
					   || pRecipeItemId == RecipeItemId.BirthdayCake_Normal) {
										tPre = CakeCategory.Cream;
								} else {
										tPre = CakeCategory.Patten;
								}
								break;
						case CakeCategory.Ribbon:
								tPre = CakeCategory.Patten;
								break;
						case CakeCategory.Decoration3d:
								tPre = CakeCategory.Topper;
								break;
						}
						return tPre;
				}

				/// <summary>
				/// Pairs each cupcake recipe with a smoothie recipe and gives both the same number
				/// from 1 to 3. Any other current recipe gives 0, which makes
				/// getCupCakeDecorationIcon keep its candy default.
				/// </summary>
				public int getCurCupCakeFrosting ()
				{
						int tFrosting = 0;
						switch (CurRecipeItemId) {
						case RecipeItemId.CupCake_BananaChocolate:
						case RecipeItemId.Smoothie_AppleKiwi:
								tFrosting = 1;
								break;
						case RecipeItemId.CupCake_LemonMarshmallow:
						case RecipeItemId.Smoothie_MangoBanana:
								tFrosting = 2;
								break;
						case RecipeItemId.CupCake_StrawberryVanila:
						case RecipeItemId.Smoothie_StrawberryBanana:
								tFrosting = 3;
								break;
						}
						return tFrosting;
				}

				/// <summary>
				/// Builds the four characters that getRandomCharacter picks from. Each gets a clip
				/// name, a model name, three offsets and its own drink, eat, lemon, chili and
				/// black-pepper animations, in that order.
				/// </summary>
				private void initCharacterData ()
				{
						mCharacterDatas = new List<CharacterData> ();
						CharacterData tCharacterData;
						tCharacterData = new CharacterData (GameCharacterID.Baby, "BabyAnim", "baby", -0.182f, -2.416f, -0.046f,
				                                   CA_Baby_Drink, CA_Baby_Eat, CA_Baby_EatLemon, CA_Baby_EatChili, CA_Baby_EatBlackpepper);
						mCharacterDatas.Add (tCharacterData);
						tCharacterData = new CharacterData (GameCharacterID.Bunny, "BunnyAnim", "bunny", -0.136f, -2.36f, -0.049f,
				                                   CA_Bunny_Drink, CA_Bunny_Eat, CA_Bunny_EatLemon, CA_Bunny_EatChili, CA_Bunny_EatBlackpepper);
						mCharacterDatas.Add (tCharacterData);
						tCharacterData = new CharacterData (GameCharacterID.Kitty, "KittyAnim", "kitty", -0.311f, -2.643f, -0.027f,
				                                   CA_Kitty_Drink, CA_Kitty_Eat, CA_Kitty_EatLemon, CA_Kitty_EatChili, CA_Kitty_EatBlackpepper);
						mCharacterDatas.Add (tCharacterData);
						tCharacterData = new CharacterData (GameCharacterID.Puppy, "PuppyAnim", "puppy", -0.174f, -2.525f, -0.035f,
				                                   CA_Puppy_Drink, CA_Puppy_Eat, CA_Puppy_EatLemon, CA_Puppy_EatChili, CA_Puppy_EatBlackpepper);
						mCharacterDatas.Add (tCharacterData);
				}

				/// <summary>
				/// Each animation pairs a clip name with a second string and a wrap mode. Clips
				/// with the same name, such as "party_eat", are separate objects per character
				/// because their second string differs.
				/// </summary>
				public CCAnimationData CA_Basic_Pose_01 = new CCAnimationData ("pose01", "2.01", WrapMode.Once);
				public CCAnimationData CA_Basic_Pose_02 = new CCAnimationData ("pose02", "2.02", WrapMode.Once);
				public CCAnimationData CA_Basic_Pose_03 = new CCAnimationData ("pose03", "2.03", WrapMode.Once);
				public CCAnimationData CA_Basic_Pose_04 = new CCAnimationData ("pose04", "2.04", WrapMode.Once);
				public CCAnimationData CA_Basic_Standby = new CCAnimationData ("com_standby", "", WrapMode.Once);
				public CCAnimationData CA_Basic_Standby_01 = new CCAnimationData ("standby_01", "", WrapMode.Once);
				public CCAnimationData CA_Basic_Standby_02 = new CCAnimationData ("standby_02", "2.08", WrapMode.Once);

				public CCAnimationData CA_Baby_Standby = new CCAnimationData ("party_standby", "", WrapMode.Once);
				public CCAnimationData CA_Baby_Pose01 = new CCAnimationData ("party_pose01", "2.36", WrapMode.Once);
				public CCAnimationData CA_Baby_Pose02 = new CCAnimationData ("party_pose02", "2.37", WrapMode.Once);
				public CCAnimationData CA_Baby_Pose03 = new CCAnimationData ("party_pose03", "2.38", WrapMode.Once);
				public CCAnimationData CA_Baby_Eat = new CCAnimationData ("party_eat", "2.35", WrapMode.Once);
				public CCAnimationData CA_Baby_Drink = new CCAnimationData ("party_drink", "2.34", WrapMode.Once);
				/// <summary>
				/// Baby's walk loops, while the other characters' walks play once.
				/// </summary>
				public CCAnimationData CA_Baby_Walk = new CCAnimationData ("walk", "", WrapMode.Loop);
				public CCAnimationData CA_Baby_Satisfied = new CCAnimationData ("party_satisfy", "2.39", WrapMode.Once);
				public CCAnimationData CA_Baby_Dissatisfied = new CCAnimationData ("party_unsatisfy", "2.40", WrapMode.Once);
				public CCAnimationData CA_Baby_EatLemon = new CCAnimationData ("eat_lemon", "2.33", WrapMode.Once);
				public CCAnimationData CA_Baby_EatChili = new CCAnimationData ("eat_chili", "2.32", WrapMode.Once);
				public CCAnimationData CA_Baby_EatBlackpepper = new CCAnimationData ("eat_blackpepper", "2.31", WrapMode.Once);
				public CCAnimationData CA_Baby_EatOpenMouth = new CCAnimationData ("party_eatopenmouth", "", WrapMode.Once);
				public CCAnimationData CA_Baby_EatHoldMouth = new CCAnimationData ("party_eathold", "", WrapMode.Loop);
				public CCAnimationData CA_Baby_EatCloseMouth = new CCAnimationData ("party_eatclosemouth", "", WrapMode.Once);
				public CCAnimationData CA_Baby_Getup = new CCAnimationData ("common_get_up", "", WrapMode.Once);
				public CCAnimationData CA_Baby_GifBox = new CCAnimationData ("party_gift", "", WrapMode.Once);


				public CCAnimationData CA_Bunny_Standby = new CCAnimationData ("party_standby", "", WrapMode.Once);
				public CCAnimationData CA_Bunny_Pose01 = new CCAnimationData ("party_pose01", "2.16", WrapMode.Once);
				public CCAnimationData CA_Bunny_Pose02 = new CCAnimationData ("party_pose02", "2.17", WrapMode.Once);
				public CCAnimationData CA_Bunny_Pose03 = new CCAnimationData ("party_pose03", "2.18", WrapMode.Once);
				public CCAnimationData CA_Bunny_Eat = new CCAnimationData ("party_eat", "2.15", WrapMode.Once);
				public CCAnimationData CA_Bunny_Drink = new CCAnimationData ("party_drink", "2.14", WrapMode.Once);
				public CCAnimationData CA_Bunny_Walk = new CCAnimationData ("walk", "", WrapMode.Once);
				public CCAnimationData CA_Bunny_Satisfied = new CCAnimationData ("party_satisfy", "2.19", WrapMode.Once);
				public CCAnimationData CA_Bunny_Dissatisfied = new CCAnimationData ("party_unsatisfy", "2.20", WrapMode.Once);
				public CCAnimationData CA_Bunny_EatLemon = new CCAnimationData ("eat_lemon", "2.12", WrapMode.Once);
				public CCAnimationData CA_Bunny_EatChili = new CCAnimationData ("eat_chili", "2.13", WrapMode.Once);
				public CCAnimationData CA_Bunny_EatBlackpepper = new CCAnimationData ("eat_blackpepper", "2.11", WrapMode.Once);
				public CCAnimationData CA_Bunny_GifBox = new CCAnimationData ("party_gift", "", WrapMode.Once);
				public CCAnimationData CA_Bunny_EatCloseMouth = new CCAnimationData ("party_eatclosemouth", "", WrapMode.Once);
				public CCAnimationData CA_Bunny_EatOpenMouth = new CCAnimationData ("party_eatopenmouth", "", WrapMode.Once);
				public CCAnimationData CA_Bunny_EatHoldMouth = new CCAnimationData ("party_eathold", "", WrapMode.Loop);

				public CCAnimationData CA_Puppy_Standby = new CCAnimationData ("party_standby", "", WrapMode.Once);
				public CCAnimationData CA_Puppy_Pose01 = new CCAnimationData ("party_pose01", "2.26", WrapMode.Once);
				public CCAnimationData CA_Puppy_Pose02 = new CCAnimationData ("party_pose02", "2.27", WrapMode.Once);
				public CCAnimationData CA_Puppy_Pose03 = new CCAnimationData ("party_pose03", "2.28", WrapMode.Once);
				public CCAnimationData CA_Puppy_Eat = new CCAnimationData ("party_eat", "2.25", WrapMode.Once);
				public CCAnimationData CA_Puppy_Drink = new CCAnimationData ("party_drink", "2.21", WrapMode.Once);
				public CCAnimationData CA_Puppy_Walk = new CCAnimationData ("walk", "", WrapMode.Once);
				public CCAnimationData CA_Puppy_Satisfied = new CCAnimationData ("party_satisfy", "", WrapMode.Once);
				public CCAnimationData CA_Puppy_Dissatisfied = new CCAnimationData ("party_unsatisfy", "", WrapMode.Once);
				public CCAnimationData CA_Puppy_EatLemon = new CCAnimationData ("eat_lemon", "2.23", WrapMode.Once);
				public CCAnimationData CA_Puppy_EatChili = new CCAnimationData ("eat_chili", "2.22", WrapMode.Once);
				public CCAnimationData CA_Puppy_EatBlackpepper = new CCAnimationData ("eat_blackpepper", "2.24", WrapMode.Once);
				public CCAnimationData CA_Puppy_GifBox = new CCAnimationData ("party_gift", "", WrapMode.Once);

				public CCAnimationData CA_Kitty_Standby = new CCAnimationData ("party_standby", "", WrapMode.Once);
				public CCAnimationData CA_Kitty_Pose01 = new CCAnimationData ("party_pose01", "2.06", WrapMode.Once);
				public CCAnimationData CA_Kitty_Pose02 = new CCAnimationData ("party_pose02", "2.07", WrapMode.Once);
				public CCAnimationData CA_Kitty_Pose03 = new CCAnimationData ("party_pose03", "2.08", WrapMode.Once);
				public CCAnimationData CA_Kitty_Eat = new CCAnimationData ("party_eat", "2.05", WrapMode.Once);
				public CCAnimationData CA_Kitty_Drink = new CCAnimationData ("party_drink", "2.04", WrapMode.Once);
				public CCAnimationData CA_Kitty_Walk = new CCAnimationData ("walk", "", WrapMode.Once);
				public CCAnimationData CA_Kitty_Satisfied = new CCAnimationData ("party_satisfy", "", WrapMode.Once);
				public CCAnimationData CA_Kitty_Dissatisfied = new CCAnimationData ("party_unsatisfy", "", WrapMode.Once);
				public CCAnimationData CA_Kitty_EatLemon = new CCAnimationData ("eat_lemon", "2.03", WrapMode.Once);
				public CCAnimationData CA_Kitty_EatChili = new CCAnimationData ("eat_chili", "2.02", WrapMode.Once);
				public CCAnimationData CA_Kitty_EatBlackpepper = new CCAnimationData ("eat_blackpepper", "2.01", WrapMode.Once);
				public CCAnimationData CA_Kitty_DrinkOpenMouth = new CCAnimationData ("party_drinkopenmouth", "", WrapMode.Once);
				public CCAnimationData CA_Kitty_DrinkHoldMouth = new CCAnimationData ("party_drinkhold", "", WrapMode.Loop);
				public CCAnimationData CA_Kitty_DrinkCloseMouth = new CCAnimationData ("party_drinkclosemouth", "", WrapMode.Once);
				public CCAnimationData CA_Kitty_GifBox = new CCAnimationData ("party_gift", "", WrapMode.Once);

				public CCAnimationData CA_Girl_Pose01 = new CCAnimationData ("standby01", "", WrapMode.Once);
				public CCAnimationData CA_Girl_Pose02 = new CCAnimationData ("standby02", "", WrapMode.Once);
				public CCAnimationData CA_Girl_Pose03 = new CCAnimationData ("standby03", "", WrapMode.Once);

				public CCAnimationData CA_Dress_Pose01 = new CCAnimationData ("pose_01", "2.44", WrapMode.Once);
				public CCAnimationData CA_Dress_Pose02 = new CCAnimationData ("pose_02", "2.45", WrapMode.Once);
				public CCAnimationData CA_Dress_Pose03 = new CCAnimationData ("pose_03", "2.46", WrapMode.Once);
				public CCAnimationData CA_Dress_Pose04 = new CCAnimationData ("pose_04", "2.47", WrapMode.Once);
				public CCAnimationData CA_Dress_Pose05 = new CCAnimationData ("pose_05", "2.48", WrapMode.Once);
				public CCAnimationData CA_Dress_Pose06 = new CCAnimationData ("pose_06", "2.49", WrapMode.Once);
				public CCAnimationData CA_Dress_Standby = new CCAnimationData ("standby", "", WrapMode.Once);
				public CCAnimationData CA_Dress_LookShoes = new CCAnimationData ("dress_look_shoes", "2.43", WrapMode.Once);
				public CCAnimationData CA_Dress_LookHair = new CCAnimationData ("hair", "2.42", WrapMode.Once);
				public CCAnimationData CA_Dress_LookClothe = new CCAnimationData ("look_clothe", "2.41", WrapMode.Once);
				public CCAnimationData CA_Dress_Walk = new CCAnimationData ("walk", "", WrapMode.Once);
				public CCAnimationData CA_Dress_Win = new CCAnimationData ("win", "2.50", WrapMode.Once);
				public CCAnimationData CA_Dress_Lose = new CCAnimationData ("lose", "2.45", WrapMode.Once);

				public CCAnimationData CA_CoverPage_CoverAnim = new CCAnimationData ("cover", "", WrapMode.Loop);

				private List<CharacterData> mCharacterDatas;

				/// <summary>
				/// Random.Range with int arguments excludes the upper bound, so the index is 0 to
				/// Count-1, i.e. one of the four characters added by initCharacterData.
				/// </summary>
				public CharacterData getRandomCharacter ()
				{
						int i = UnityEngine.Random.Range (0, mCharacterDatas.Count);
						return mCharacterDatas [i];
				}

				/// <summary>
				/// Builds the UI sprite name for a category choice. Index 0 is the "decorate_clean"
				/// sprite for every category. Unlisted categories return an empty string.
				/// </summary>
				public string GetSpriteName (CakeCategory category, int index)
				{
						string result = string.Empty;
						if (index == 0) {
								return "decorate_clean";
						}
						switch (category) {
						case CakeCategory.Frosting: {
										return getCurRecipeSpriteName () + string.Format ("_frosting_{0:D3}", index);
								}
						case CakeCategory.Patten: {
										// The pattern index packs two numbers, hundreds and
										// remainder. Index 203 under a plain birthday recipe gives
										// "birthday_decoration_2d_002_003".
										return getCurRecipeSpriteName () + string.Format ("_decoration_2d_{0:D3}_{1:D3}", index / 100, index % 100);
								}
						case CakeCategory.Decoration3d: {
										// Starts from the shared birthday set and switches to
										// princess only for the princess recipe, matching
										// GetCount's 9 versus 27.
										result = "birthday";
										if (CurRecipeItemId == RecipeItemId.BirthdayCake_Princess) {
												result = "princess";
										}
										return result + string.Format ("_decoration_3d_{0:D3}", index);
								}
						case CakeCategory.Topper: {
										return getCurRecipeSpriteName () + string.Format ("_topper_{0:D3}", index);
								}
						case CakeCategory.Cream: {
										return "birthday" + string.Format ("_topcream_{0:D3}", index);
								}
						case CakeCategory.Ribbon: {
										return "cakedesign" + string.Format ("_ribbon_{0:D3}", index);
								}
						case CakeCategory.CupCakeFrosting: {
										// Same grouping by six as GetCupCakeFrostingName but with
										// no folder, so index 13 gives "papercup_cream_003_001".
										return string.Format ("papercup_cream_{0:D3}", (index - 1) / 6 + 1)
					+ string.Format ("_{0:D3}", (index - 1) % 6 + 1);
								}
						case CakeCategory.CupCakeTopper: {
										return string.Format ("Papercup_decoration_{0:D3}", index);
								}
						case CakeCategory.CupCakeDecoration3d: {
										return string.Format ("birthday_candy_{0:D3}", index);
								}
						case CakeCategory.DrinkStraw: {
										return string.Format ("smoothie_straw_{0:D3}", index);
								}
						}
						return string.Empty;
				}

				/// <summary>
				/// Chooses the icon for cupcake decoration slot 1 to 6 according to the current
				/// frosting from getCurCupCakeFrosting. For example, slot 2 with frosting 3 gives
				/// "Papercup_decoration_006". Slots outside 1 to 6, or frosting 0, keep the
				/// "birthday_candy_" name padded to three digits.
				/// </summary>
				private string getCupCakeDecorationIcon (int pIndex)
				{
						string ret = string.Format ("birthday_candy_{0:D3}", pIndex);
						switch (pIndex) {
						case 1: {
										{
												if (getCurCupCakeFrosting () == 1) {
														ret = "Papercup_decoration_003";
												} else if (getCurCupCakeFrosting () == 2) {
														ret = "Papercup_decoration_001";
												} else if (getCurCupCakeFrosting () == 3) {
														ret = "Papercup_decoration_002";
												}
												break;
										}
								}
						case 2: {
										{
												if (getCurCupCakeFrosting () == 1) {
														ret = "Papercup_decoration_004";
												} else if (getCurCupCakeFrosting () == 2) {
														ret = "Papercup_decoration_004";
												} else if (getCurCupCakeFrosting () == 3) {
														ret = "Papercup_decoration_006";
												}
												break;
										}
								}
						case 3: {
										{
												if (getCurCupCakeFrosting () == 1) {
														ret = "Papercup_decoration_005";
												} else if (getCurCupCakeFrosting () == 2) {
														ret = "Papercup_decoration_007";
												} else if (getCurCupCakeFrosting () == 3) {
														ret = "Papercup_decoration_008";
												}
												break;
										}
								}
						case 4: {
										{
												if (getCurCupCakeFrosting () == 1) {
														ret = "Papercup_decoration_008";
												} else if (getCurCupCakeFrosting () == 2) {
														ret = "Papercup_decoration_008";
												} else if (getCurCupCakeFrosting () == 3) {
														ret = "Papercup_decoration_009";
												}
												break;
										}
								}
						case 5: {
										{
												if (getCurCupCakeFrosting () == 1) {
														ret = "Papercup_decoration_009";
												} else if (getCurCupCakeFrosting () == 2) {
														ret = "Papercup_decoration_010";
												} else if (getCurCupCakeFrosting () == 3) {
														ret = "Papercup_decoration_011";
												}
												break;
										}
								}
						case 6: {
										{
												if (getCurCupCakeFrosting () == 1) {
														ret = "Papercup_decoration_013";
												} else if (getCurCupCakeFrosting () == 2) {
														ret = "Papercup_decoration_011";
												} else if (getCurCupCakeFrosting () == 3) {
														ret = "Papercup_decoration_013";
												}
												break;
										}
								}
						}
						return ret;
				}

				/// <summary>
				/// Sprite prefix for the current recipe: "princess" for the princess cake,
				/// "birthday" for the plain birthday cakes, and "cakedesign" for everything else,
				/// wedding included.
				/// </summary>
				private string getCurRecipeSpriteName ()
				{
						string tName = "cakedesign";
						switch (CurRecipeItemId) {
						case RecipeItemId.BirthdayCake_Princess: {
										tName = "princess";
										break;
								}
						case RecipeItemId.BirthdayCake_Normal:
						case RecipeItemId.BirthdayCake_Chocolate: {
										tName = "birthday";
										break;
								}
						default: {
										tName = "cakedesign";
										break;
								}
						}
						return tName;
				}

				private int[] mCupIndexs;

				public int getCupIndex (int pIndex)
				{
						return mCupIndexs [pIndex];
				}

				public void setCupIndex (int pIndex, int pValue)
				{
						mCupIndexs [pIndex] = pValue;
				}

				/// <summary>
				/// Local rotation for topper index 2, 3, 6 or 7. Every other index, including
				/// out-of-range ones, uses -90 degrees about X.
				/// </summary>
				public Vector3 getTopLocalRotation (int pIndex)
				{
						switch (pIndex) {
						case 2: {
										return new Vector3 (-44.88928f, 13.04814f, -28.77954f);
								}
						case 3: {
										return new Vector3 (-140.93402f, 36.73747f, -2.281006f);
								}
						case 6: {
										return new Vector3 (-83.08536f, 0, 0);
								}
						case 7: {
										return new Vector3 (-84.51189f, 0f, 0f);
								}
						default: {
										return new Vector3 (-90f, 0f, 0f);
								}
						}
				}

				/// <summary>
				/// Local position for topper indexes 1 to 8. Any other index places the topper at
				/// the parent origin.
				/// </summary>
				public Vector3 getTopLocalPos (int pIndex)
				{
						switch (pIndex) {
						case 1: {
										return new Vector3 (0.0033f, 0.0873f, -0.009f);
								}
						case 2: {
										return new Vector3 (0.0021f, 0.0857f, -0.0028f);
								}
						case 3: {
										return new Vector3 (-0.0031f, 0.0816f, -0.0032f);
								}
						case 4: {
										return new Vector3 (0.0033f, 0.0806f, -0.0121f);
								}
						case 5: {
										return new Vector3 (0.0039f, 0.0484f, -0.0065f);
								}
						case 6: {
										return new Vector3 (0.005f, 0.0753f, -0.0103f);
								}
						case 7: {
										return new Vector3 (0.0006f, 0.0517f, -0.01f);
								}
						case 8: {
										return new Vector3 (0.005f, 0.0588f, -0.0084f);
								}
						}
						return Vector3.zero;
				}

				/// <summary>
				/// Index 1 has its own height offset and indexes 2 to 4 share one. Any other index
				/// returns Vector3.zero.
				/// </summary>
				public Vector3 getDecoration3dLocalPos (int pIndex)
				{
						switch (pIndex) {
						case 1:
								return new Vector3 (0, 0.0077f, 0f);
						case 2:
						case 3:
						case 4:
								return new Vector3 (0, 0.0051f, 0);
						}
						return Vector3.zero;
				}

				/// <summary>
				/// Changes the color button sprite.
				///
				/// sprite:0 = 空色块（button style used）
				/// sprite:1 = 蓝色
				/// sprite:2 = 红色
				/// sprite:3 = 绿色
				/// sprite:4 = 黄色
				/// sprite:5 = 紫色
				/// sprite:6 = 桃色
				/// sprite:7 = 紫红色
				/// sprite:8 = 自然色
				/// sprite:9 = 深蓝色
				/// sprite:10 = 深绿色
				/// 
				/// </summary>
				/// <returns>The color button sprite.</returns>
				/// <param name="pName">prefab name</param>
				/// <param name="pIndex">color button index  1 ~ 4</param>

				public string ChangeColorBtnSpriteName (string pName, int pIndex)
				{
						// pIndex indexes the item's five-entry array directly, from 0 to 4.
						// Element 0 is 0 in every entry, so pIndex 0 always gives
						// "dressup_color_none". An unknown prefab name also gives none, while a
						// known name with pIndex outside 0 to 4 throws IndexOutOfRangeException.
						int colorIndex = 0;
						if (mDressColorConfig.ContainsKey (pName)) {
								colorIndex = mDressColorConfig [pName] [pIndex];
						}
						// Values 1 to 10 have sprites. Any other value falls through to the none
						// sprite below.
						switch (colorIndex) {
						case 0: {
										return "dressup_color_none";
								}
						case 1: {
										return "dressup_color_blue";
								}
						case 2: {
										return "dressup_color_red";
								}
						case 3: {
										return "dressup_color_green";
								}
						case 4: {
										return "dressup_color_yellow";
								}
						case 5: {
										return "dressup_color_purple";
								}
						case 6: {
										return "dressup_color_peachpuff";
								}
						case 7: {
										return "dressup_color_fuchsia";
								}
						case 8: {
										return "dressup_color_naturals";
								}
						case 9: {
										return "dressup_color_sapphire";
								}
						case 10: {
										return "dressup_color_yellowgreen";
								}
						}
						return "dressup_color_none";
				}


				public string ChangeColorBtnSpriteName (CCDressItemData data, int colorIndex)
				{
						// This overload takes a 1-based button number and converts it. Button 1
						// reads element 0, which is always 0, so it gets the none sprite, and
						// buttons 2 to 5 read the configured colours.
						colorIndex--;
						int colorValueIndex = 0;
						// The key joins the text CCEnum.Get returns for the category with the item
						// index padded to three digits. It must equal a config key such as
						// "shoes_002" to match, otherwise the none sprite is returned.
						string key = string.Format ("{0}_{1:D3}", CCEnum.Get (data.category, 0), data.itemIndex);
						if (mDressColorConfig.ContainsKey (key)) {
								colorValueIndex = mDressColorConfig [key] [colorIndex];
						}
						switch (colorValueIndex) {
						case 0: {
										return "dressup_color_none";
								}
						case 1: {
										return "dressup_color_blue";
								}
						case 2: {
										return "dressup_color_red";
								}
						case 3: {
										return "dressup_color_green";
								}
						case 4: {
										return "dressup_color_yellow";
								}
						case 5: {
										return "dressup_color_purple";
								}
						case 6: {
										return "dressup_color_peachpuff";
								}
						case 7: {
										return "dressup_color_fuchsia";
								}
						case 8: {
										return "dressup_color_naturals";
								}
						case 9: {
										return "dressup_color_sapphire";
								}
						case 10: {
										return "dressup_color_yellowgreen";
								}
						}
						return "dressup_color_none";
				}

				/// <summary>
				/// Builds the rate-us lists first, then the recipe, cake, colour, UI, character and
				/// cup data, then the dress colours. Call it once on the singleton before the
				/// lookups that depend on these collections. Calling it again rebuilds them and
				/// drops any cached cakes without destroying them.
				/// </summary>
				public void Init ()
				{
						InitRateUsData ();
						initCakeData ();
						InitDressColorData ();
				}

				#region 换装数据

				/// <summary>
				/// Maps a dress item key to five colour codes. Element 0 is always 0 (no colour),
				/// and elements 1 to 4 are the colour buttons. Codes 1 to 10 select sprites in
				/// ChangeColorBtnSpriteName, and codes 1 to 8 select a CCColorType.
				/// </summary>
				private Dictionary<string,int[]> mDressColorConfig;

				/// <summary>
				/// Adds 43 item keys: six each for ornaments, headwear, dress, glass, shoes and
				/// stockings, plus seven suits. Keys must be unique because Dictionary.Add throws
				/// on a duplicate, and every array must keep five elements, or a button index can
				/// read past the end.
				/// </summary>
				private void InitDressColorData ()
				{
						mDressColorConfig = new Dictionary<string,int[]> ();

						mDressColorConfig.Add ("ornaments_001", new int[]{ 0,4,10,9,5 });
						mDressColorConfig.Add ("ornaments_002", new int[]{ 0,4,10,1,8 });
						mDressColorConfig.Add ("ornaments_003", new int[]{ 0,4,1,5,8 });
						mDressColorConfig.Add ("ornaments_004", new int[]{ 0,8,2,1,5 });
						mDressColorConfig.Add ("ornaments_005", new int[]{ 0,2,1,5,8 });
						mDressColorConfig.Add ("ornaments_006", new int[]{ 0,2,10,7,8 });

						mDressColorConfig.Add ("headwear_001", new int[]{ 0,10,1,7,6 });
						mDressColorConfig.Add ("headwear_002", new int[]{ 0,10,1,5,6 });
						mDressColorConfig.Add ("headwear_003", new int[]{ 0,10,1,5,6 });
						mDressColorConfig.Add ("headwear_004", new int[]{ 0,2,10,1,8 });
						mDressColorConfig.Add ("headwear_005", new int[]{ 0,9,1,6,8 });
						mDressColorConfig.Add ("headwear_006", new int[]{ 0,10,1,7,6 });

						mDressColorConfig.Add ("dress_001", new int[]{ 0,2,9,7,1 });
						mDressColorConfig.Add ("dress_002", new int[]{ 0,10,7,6,8 });
						mDressColorConfig.Add ("dress_003", new int[]{ 0,10,9,1,5 });
						mDressColorConfig.Add ("dress_004", new int[]{ 0,2,10,7,8 });
						mDressColorConfig.Add ("dress_005", new int[]{ 0,9,5,6,8 });
						mDressColorConfig.Add ("dress_006", new int[]{ 0,10,9,5,6 });

						mDressColorConfig.Add ("glass_001", new int[]{ 0,4,3,5,6 });
						mDressColorConfig.Add ("glass_002", new int[]{ 0,9,1,5,6 });
						mDressColorConfig.Add ("glass_003", new int[]{ 0,1,5,7,6 });
						mDressColorConfig.Add ("glass_004", new int[]{ 0,2,1,5,7 });
						mDressColorConfig.Add ("glass_005", new int[]{ 0,9,1,5,8 });
						mDressColorConfig.Add ("glass_006", new int[]{ 0,4,10,5,6 });

						mDressColorConfig.Add ("shoes_001", new int[]{ 0,1,5,7,8 });
						mDressColorConfig.Add ("shoes_002", new int[]{ 0,9,1,5,8 });
						mDressColorConfig.Add ("shoes_003", new int[]{ 0,7,1,10,8 });
						mDressColorConfig.Add ("shoes_004", new int[]{ 0,10,9,1,5 });
						mDressColorConfig.Add ("shoes_005", new int[]{ 0,10,5,6,8 });
						mDressColorConfig.Add ("shoes_006", new int[]{ 0,9,1,5,8 });

						mDressColorConfig.Add ("stockings_001", new int[]{ 0,10,9,1,8 });
						mDressColorConfig.Add ("stockings_002", new int[]{ 0,2,9,5,8 });
						mDressColorConfig.Add ("stockings_003", new int[]{ 0,9,1,5,8 });
						mDressColorConfig.Add ("stockings_004", new int[]{ 0,10,9,5,8 });
						mDressColorConfig.Add ("stockings_005", new int[]{ 0,4,10,1,5 });
						mDressColorConfig.Add ("stockings_006", new int[]{ 0,4,10,1,7 });

						mDressColorConfig.Add ("suit_001", new int[]{ 0,1,5,7,6 });
						mDressColorConfig.Add ("suit_002", new int[]{ 0,9,5,6,8 });
						mDressColorConfig.Add ("suit_003", new int[]{ 0,10,1,7,8 });
						mDressColorConfig.Add ("suit_004", new int[]{ 0,10,1,7,8 });
						mDressColorConfig.Add ("suit_005", new int[]{ 0,2,10,1,7 });
						mDressColorConfig.Add ("suit_006", new int[]{ 0,1,5,6,8 });
						mDressColorConfig.Add ("suit_007", new int[]{ 0,1,7,8,5 });
				}

				/// <summary>
				/// Uses the same key and 1-based index as the item-data overload of
				/// ChangeColorBtnSpriteName, but maps only codes 1 to 8. For example,
				/// "ornaments_001" with index 3 reads code 10: the button shows
				/// "dressup_color_yellowgreen" while this method returns CCColorType.None.
				/// </summary>
				public CCColorType GetDressColorType (CCDressItemData data, int index)
				{
						// Converts the 1-based index to an array position. Index 0 would become -1
						// and throw IndexOutOfRangeException when the key exists.
						index--;
						string key = string.Format ("{0}_{1:D3}", CCEnum.Get (data.category, 0), data.itemIndex);
						int value = 0;
						if (mDressColorConfig.ContainsKey (key)) {
								value = mDressColorConfig [key] [index];
						}
						switch (value) {
						case 0: {
										return CCColorType.None;
								}
						case 1: {
										return CCColorType.Blue;
								}
						case 2: {
										return CCColorType.Red;
								}
						case 3: {
										return CCColorType.Green;
								}
						case 4: {
										return CCColorType.Yellow;
								}
						case 5: {
										return CCColorType.Purple;
								}
						case 6: {
										return CCColorType.Powder;
								}
						case 7: {
										return CCColorType.Young;
								}
						case 8: {
										return CCColorType.Orange;
								}
						}
						return CCColorType.None;
				}

				#endregion
		}
}
