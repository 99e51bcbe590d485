/// <summary>
/// Declares a dress slot contract with one method that returns the next CCAnimationData.
/// </summary>
public interface IDressSlot
{
    CCAnimationData GetNextAnimData();
}
