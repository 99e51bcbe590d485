/*
 * Signal that carries the recipe item view whose star-spending unlock animation should play.
 */
using strange.extensions.signal.impl;

public class UnlockRecipitemSignal : Signal<RecipeItemView>
{
}
