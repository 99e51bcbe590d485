/*
 * Holds fixed lookup tables for each recipe, all built once in the constructor: the ordered making
 * steps, the model shape, the layer count and, for three smoothies, the ingredient list. Callers
 * reach the tables through the lazily created Instance. They walk a recipe with GetNextStep,
 * starting from CakeStep.None and feeding each returned step back in until None comes out. A
 * lookup for a recipe missing from a table returns a default instead of throwing. GetJuiceList is
 * the exception: it returns null, and it reads the current recipe from GameData instead of taking
 * an id.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale.Zenmenia;

	public class CakeStepData
	{
		/// <summary>
		/// Ordered step sequence per recipe. A step's position in its list decides what GetNextStep
		/// returns after it and the 1-based number GetStepIndex reports.
		/// </summary>
		private Dictionary< RecipeItemId , List<CakeStep> > m_StepData;

		/// <summary>
		/// Model shape per recipe. All fifteen recipe ids added in Init appear here, and
		/// GetCurRecipeShape returns Round for any id not listed.
		/// </summary>
		private Dictionary<RecipeItemId, CakeShapeType> m_RecipeItemShapeType;

		/// <summary>
		/// Only the three birthday and four wedding recipes have entries, so cupcakes and smoothies
		/// get 1 from GetCurRecipeLayer's fallback.
		/// </summary>
		private Dictionary<RecipeItemId, int> m_RecipeItemLayer;//配方的层数

		/// <summary>
		/// Backing field for Instance. It stays null until Instance is first read.
		/// </summary>
		private static CakeStepData _this = null;
		/// <summary>
		/// Both tables must be filled here, because every getter reads the dictionaries directly
		/// without checking them for null.
		/// </summary>
		public CakeStepData()
		{
			Init();
			InitJuiceType();
		}

		public static CakeStepData Instance
		{
			get 
			{ 
				// The instance is created on the first read and reused afterwards, so Init and
				// InitJuiceType run once for it.
				if (_this == null) 
				{
					_this = new CakeStepData();
				}
				return _this;
			}
		}
		/// <summary>
		/// 各配置对应的模型形状initialization
		/// </summary>
		private void Init()
		{
			//配方模型形状type
			m_RecipeItemShapeType = new Dictionary<RecipeItemId, CakeShapeType>();
			//生日蛋糕
			m_RecipeItemShapeType.Add(RecipeItemId.BirthdayCake_Normal,CakeShapeType.Round);
			m_RecipeItemShapeType.Add(RecipeItemId.BirthdayCake_Chocolate,CakeShapeType.Round);
			m_RecipeItemShapeType.Add(RecipeItemId.BirthdayCake_Princess,CakeShapeType.Ball);
			//婚礼蛋糕
			m_RecipeItemShapeType.Add(RecipeItemId.WeddingCake_Lemon,CakeShapeType.Round);
			m_RecipeItemShapeType.Add(RecipeItemId.WeddingCake_Chocolate,CakeShapeType.Round);
			m_RecipeItemShapeType.Add(RecipeItemId.WeddingCake_Cheese,CakeShapeType.Heart);
			m_RecipeItemShapeType.Add(RecipeItemId.WeddingCake_BananaValentine,CakeShapeType.Heart);
			//纸杯蛋糕
			m_RecipeItemShapeType.Add(RecipeItemId.CupCake_BananaChocolate,CakeShapeType.CupCake1);
			m_RecipeItemShapeType.Add(RecipeItemId.CupCake_CherryCheese,CakeShapeType.CupCake2);
			m_RecipeItemShapeType.Add(RecipeItemId.CupCake_LemonMarshmallow,CakeShapeType.CupCake3);
			m_RecipeItemShapeType.Add(RecipeItemId.CupCake_StrawberryVanila,CakeShapeType.CupCake4);
			//果汁
			m_RecipeItemShapeType.Add(RecipeItemId.Smoothie_AppleKiwi,CakeShapeType.Drink1);
			m_RecipeItemShapeType.Add(RecipeItemId.Smoothie_CherryKiwi,CakeShapeType.Drink2);
			m_RecipeItemShapeType.Add(RecipeItemId.Smoothie_MangoBanana,CakeShapeType.Drink3);
			m_RecipeItemShapeType.Add(RecipeItemId.Smoothie_StrawberryBanana,CakeShapeType.Drink4);
			//配方的层数
			m_RecipeItemLayer = new Dictionary<RecipeItemId , int>();
			// Dictionary.Add throws ArgumentException on a repeated key, so each recipe id may
			// appear only once per table or the constructor fails.
			m_RecipeItemLayer.Add(RecipeItemId.BirthdayCake_Normal,1);
			m_RecipeItemLayer.Add(RecipeItemId.BirthdayCake_Chocolate,1);
			m_RecipeItemLayer.Add(RecipeItemId.BirthdayCake_Princess,1);
			m_RecipeItemLayer.Add(RecipeItemId.WeddingCake_Lemon,2);
			m_RecipeItemLayer.Add(RecipeItemId.WeddingCake_Chocolate,2);
			m_RecipeItemLayer.Add(RecipeItemId.WeddingCake_Cheese,2);
			m_RecipeItemLayer.Add(RecipeItemId.WeddingCake_BananaValentine,2);
			//配方steps
			m_StepData = new Dictionary<RecipeItemId, List<CakeStep>>();
			//生日皇冠糖果蛋糕specalStep
			List<CakeStep> l_StepData_Princess = new List<CakeStep>() {
				CakeStep.Sugar_Weight, CakeStep.Butter_Melt, CakeStep.Sugar_Pour, CakeStep.Egg, CakeStep.Butter_Pour,
				CakeStep.Flour_Shake, CakeStep.Flour_Mix, CakeStep.Flour_Pour, CakeStep.Baking, CakeStep.CakeDesign };
			// Walking this list from None gives Sugar_Weight first and CakeDesign last. Asking for
			// the step after CakeDesign then yields None.
			m_StepData.Add(RecipeItemId.BirthdayCake_Princess, l_StepData_Princess);
			//生日巧克力蛋糕specalStep
			List<CakeStep> l_StepData_Chocolate = new List<CakeStep>() {
				CakeStep.Chocolate_Melt, CakeStep.Egg, CakeStep.Flour_Shake, CakeStep.Chocolate_Pour,
				CakeStep.Flour_Mix, CakeStep.Flour_Pour, CakeStep.Baking, CakeStep.CakeDesign };
			// GetStepIndex for Egg in this list returns 2, because Egg sits at zero-based position
			// 1.
			m_StepData.Add(RecipeItemId.BirthdayCake_Chocolate, l_StepData_Chocolate);
            //生日草莓蛋糕配方普通
            List<CakeStep> l_StepData_Normal = new List<CakeStep>() {
                CakeStep.StrawBerry_Cut, CakeStep.Butter_Melt, CakeStep.StrawBerry_Bowl, CakeStep.Egg, CakeStep.Butter_Pour,
				CakeStep.Flour_Shake, CakeStep.Flour_Mix, CakeStep.Flour_Pour, CakeStep.Baking, CakeStep.CakeDesign };

			m_StepData.Add(RecipeItemId.BirthdayCake_Normal, l_StepData_Normal);

			//婚礼巧克力蛋糕
			List<CakeStep> l_StepData_ChocolateW = new List<CakeStep>() { CakeStep.Cocoa_Weight, CakeStep.Egg, CakeStep.Cocoa_Pour,
				CakeStep.Flour_Shake ,CakeStep.Flour_Mix, CakeStep.Flour_Pour, CakeStep.Baking, CakeStep.CakeDesign };
			m_StepData.Add(RecipeItemId.WeddingCake_Chocolate, l_StepData_ChocolateW);

			//婚礼柠檬蛋糕
			List<CakeStep> l_StepData_LemonW = new List<CakeStep>() { 
				CakeStep.Lemon_Zest,  CakeStep.Lemon_Put, CakeStep.Egg,
				CakeStep.Flour_Shake, CakeStep.Milk, CakeStep.Mix_Heavy, CakeStep.Flour_Pour, CakeStep.Baking, CakeStep.CakeDesign };
			m_StepData.Add(RecipeItemId.WeddingCake_Lemon, l_StepData_LemonW);

			//cheese蛋糕步骤
			List<CakeStep> l_StepData_Cheese = new List<CakeStep>() {  CakeStep.Egg, CakeStep.Flour_Shake,
				CakeStep.Cheese_Grate, CakeStep.Cheese_Pour, CakeStep.FragranceBottle,
				CakeStep.Flour_Mix, CakeStep.Flour_Pour, CakeStep.Baking, CakeStep.CakeDesign };
			m_StepData.Add(RecipeItemId.WeddingCake_Cheese, l_StepData_Cheese);
			//情人节香蕉蛋糕
			List<CakeStep> l_StepData_Banana = new List<CakeStep>() { 
				CakeStep.Egg,CakeStep.Flour_Shake,
				CakeStep.Butter_Melt,CakeStep.Butter_Pour,
				CakeStep.Banana_Peel,
				CakeStep.Flour_Mix,CakeStep.Flour_Pour,CakeStep.Baking, CakeStep.CakeDesign };
			m_StepData.Add(RecipeItemId.WeddingCake_BananaValentine, l_StepData_Banana);
			
			// Cupcake sequences bake midway and continue with topping steps. The strawberry,
			// banana and lemon cupcake lists and every smoothie list end with CakeStep.End, so
			// GetNextStep hands out End before None for them, while this cherry list stops at
			// CupcakeDecoration3D.
			List<CakeStep> l_StepData_CherryCheese = new List<CakeStep>() {
				CakeStep.PullOffCherryStems,CakeStep.Egg,CakeStep.Flour_Shake,CakeStep.PourCherries,CakeStep.Flour_Mix
				,CakeStep.FillTheCups,CakeStep.Baking,
				CakeStep.Cheese_Grate,CakeStep.Cheese_Pour,CakeStep.Sugar_Weight,CakeStep.Sugar_Pour,CakeStep.Milk,
				CakeStep.CupcakeFrosting,
				CakeStep.CupcakeDecoration3D
			};
m_StepData.Add(RecipeItemId.CupCake_CherryCheese, l_StepData_CherryCheese);
List<CakeStep> l_StepData_StrawberryVanilla = new List<CakeStep>() {
				CakeStep.StrawBerry_Cut,CakeStep.StrawBerry_Bowl,CakeStep.Egg,CakeStep.Flour_Shake,CakeStep.Flour_Mix,CakeStep.FillTheCups,
				CakeStep.Baking,CakeStep.Bowl_Create,CakeStep.Milk,CakeStep.Sugar_Weight,CakeStep.Sugar_Pour,
				CakeStep.FragranceBottle,CakeStep.Mix_Heavy,CakeStep.Flour_Pour_PipingBag,
				CakeStep.CupcakeFrosting,CakeStep.CupcakeDecoration3D,CakeStep.End
			};
m_StepData.Add(RecipeItemId.CupCake_StrawberryVanila, l_StepData_StrawberryVanilla);
List<CakeStep> l_StepData_BananaChocolate = new List<CakeStep>() {
				CakeStep.Banana_Peel,CakeStep.Egg,CakeStep.Banana_Bowl,CakeStep.Flour_Shake,CakeStep.Flour_Mix,CakeStep.FillTheCups,
				CakeStep.Baking,CakeStep.Chocolate_Melt,CakeStep.Chocolate_Pour,CakeStep.Sugar_Weight,CakeStep.Sugar_Pour,
				CakeStep.Milk,CakeStep.Mix_Heavy,CakeStep.Flour_Pour_PipingBag,
				CakeStep.CupcakeFrosting,CakeStep.CupcakeDecoration3D,CakeStep.End
			};
m_StepData.Add(RecipeItemId.CupCake_BananaChocolate, l_StepData_BananaChocolate);
List<CakeStep> l_StepData_LemonMarshmallow = new List<CakeStep>() {
				CakeStep.Lemon_Zest,CakeStep.Lemon_Put,CakeStep.Egg,CakeStep.Flour_Shake,CakeStep.Flour_Mix,CakeStep.FillTheCups,
				 CakeStep.Baking,CakeStep.Marshmallow_Melt,CakeStep.Flour_Pour_PipingBag, CakeStep.CupcakeFrosting,CakeStep.CupcakeDecoration3D,CakeStep.End
			};
m_StepData.Add(RecipeItemId.CupCake_LemonMarshmallow, l_StepData_LemonMarshmallow);

			//果汁配方
			List<CakeStep> l_Smoothie_StrawberryBanana = new List<CakeStep>() { CakeStep.StrawBerry_Cut, CakeStep.Banana_Peel, CakeStep.Mix_Fruit,CakeStep.CupcakeFrosting, CakeStep.End  };
			// Smoothie sequences are short. The fruit preparation steps come first, followed by
			// Mix_Fruit, CupcakeFrosting and End.
			m_StepData.Add(RecipeItemId.Smoothie_StrawberryBanana, l_Smoothie_StrawberryBanana);

			List<CakeStep> l_Smoothie_CherryKiwi = new List<CakeStep>() { CakeStep.PullOffCherryStems, CakeStep.Kiwi_Peel, CakeStep.Mix_Fruit,CakeStep.CupcakeFrosting, CakeStep.End   };
			m_StepData.Add(RecipeItemId.Smoothie_CherryKiwi, l_Smoothie_CherryKiwi);

			List<CakeStep> l_Smoothie_MangoBanana = new List<CakeStep>() { CakeStep.Mango_Peel, CakeStep.Banana_Peel, CakeStep.Mix_Fruit,CakeStep.CupcakeFrosting , CakeStep.End  };
			m_StepData.Add(RecipeItemId.Smoothie_MangoBanana, l_Smoothie_MangoBanana);

			List<CakeStep> l_Smoothie_AppleKiwi = new List<CakeStep>() { CakeStep.Apple_Peel, CakeStep.Apple_Cut, CakeStep.Kiwi_Peel, CakeStep.Mix_Fruit ,CakeStep.CupcakeFrosting, CakeStep.End };
			m_StepData.Add(RecipeItemId.Smoothie_AppleKiwi, l_Smoothie_AppleKiwi);
		}
		/// <summary>
		/// 获取蛋糕制作的下一步骤
		/// </summary>
		/// <returns>The next step.</returns>
		/// <param name="Step">Step.</param>
		public CakeStep GetNextStep(RecipeItemId ID , CakeStep Step)
		{
			// An unknown recipe yields None, which a caller cannot tell apart from a finished
			// sequence.
			if(m_StepData.ContainsKey(ID) == false)
				return CakeStep.None;
			List<CakeStep> item = m_StepData[ID];
			// None stands for "not started", so the first step of the recipe is returned.
			if (Step == CakeStep.None)
				return item[0];
			// IndexOf returns the first match or -1. A step absent from the list and the last step
			// both end the sequence with None; for example, Baking in the chocolate birthday list
			// returns CakeDesign.
			int index = item.IndexOf(Step);
			if (index == item.Count - 1 || index < 0)
				return CakeStep.None;
			return item[index + 1];
		}

		/// <summary>
		/// Returns the step's 1-based position in the recipe. Both an unknown recipe and a step not
		/// in the list give 0, because IndexOf's -1 plus one is 0.
		/// </summary>
		public int GetStepIndex(RecipeItemId ID , CakeStep Step)
		{
			if(m_StepData.ContainsKey(ID) == false)
				return 0;
			List<CakeStep> item = m_StepData[ID];
			int index = item.IndexOf(Step);
			return index + 1;
		}
		/// <summary>
		/// 获取当前蛋糕制作配方对应的模型形状type
		/// </summary>
		/// <returns>The cur recipe shape.</returns>
		public CakeShapeType GetCurRecipeShape(RecipeItemId ID)
		{
			// Recipes without an entry are drawn with the Round shape.
			if(m_RecipeItemShapeType.ContainsKey(ID) == false)
				return CakeShapeType.Round;

			return m_RecipeItemShapeType[ID];
		}
		/// <summary>
		/// 获取当前蛋糕制作配方对应的蛋糕层层数
		/// </summary>
		/// <returns>The cur recipe layer.</returns>
		public int GetCurRecipeLayer(RecipeItemId ID)
		{
			// Recipes without an entry count as a single layer.
			if(m_RecipeItemLayer.ContainsKey(ID) == false)
				return 1;
			return m_RecipeItemLayer[ID];
		}

		/// <summary>
		/// Ingredient list per smoothie. It covers strawberry-banana, mango-banana and apple-kiwi
		/// only, so cherry-kiwi has no entry.
		/// </summary>
		private Dictionary<RecipeItemId , List<CakeJuiceType>> m_JuiceDict;

		public CakeJuiceType juiceType = CakeJuiceType.Banana;
		/// <summary>
		/// 初始化不同果汁配方 , 选取不同的原料配方
		/// </summary>
		private void InitJuiceType()
		{
			// The constructor calls this after Init, so all tables exist before Instance is first
			// returned.
			m_JuiceDict = new Dictionary<RecipeItemId, List<CakeJuiceType>>();
			m_JuiceDict.Add(RecipeItemId.Smoothie_StrawberryBanana, new List<CakeJuiceType>() { CakeJuiceType.StawBerry, CakeJuiceType.Banana, CakeJuiceType.Ice, CakeJuiceType.Milk });
			m_JuiceDict.Add(RecipeItemId.Smoothie_MangoBanana, new List<CakeJuiceType>() { CakeJuiceType.Mango, CakeJuiceType.Banana, CakeJuiceType.Ice, CakeJuiceType.Milk });
			m_JuiceDict.Add(RecipeItemId.Smoothie_AppleKiwi, new List<CakeJuiceType>() { CakeJuiceType.Apple, CakeJuiceType.Kiwi, CakeJuiceType.Ice, CakeJuiceType.Milk });
        }

		public List<CakeJuiceType> GetJuiceList()
		{
			// The stored list itself is returned rather than a copy, so changes a caller makes to
			// it show up in every later call. Any recipe other than the three listed gives null.
			if(m_JuiceDict.ContainsKey(GameData.Instance.CurRecipeItemId))
				return m_JuiceDict[GameData.Instance.CurRecipeItemId];
			return null;
		}
	}
