/// <summary>
/// Parameterless signal raised after a recipe becomes the current selection.
/// </summary>
public class SelectRecipeItemFinishedSignal : strange.extensions.signal.impl.Signal
{
    public SelectRecipeItemFinishedSignal() {
        
    }
}
