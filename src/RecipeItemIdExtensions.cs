/*
 * Gives the colour of a recipe's batter, which picks the mixing textures: cocoa and chocolate
 * doughs are brown, strawberry and cherry doughs pink, every other recipe white.
 */
public static class RecipeItemIdExtensions
{
	public static CakeColorType GetColor(this RecipeItemId pRecipeId)
	{
		switch (pRecipeId)
		{
			case RecipeItemId.BirthdayCake_Chocolate:
			case RecipeItemId.WeddingCake_Chocolate:
				return CakeColorType.Brown;
			case RecipeItemId.BirthdayCake_Normal:
			case RecipeItemId.CupCake_StrawberryVanila:
			case RecipeItemId.CupCake_CherryCheese:
				return CakeColorType.Pink;
		}
		return CakeColorType.White;
	}
}
