/// <summary>
/// Returns a fixed string equal to the member name for each SceneEnterEventType listed; any other
/// value falls back to "From_Other".
/// </summary>
public static class SceneEnterEventTypeExtensions 
{
    public static string GetName(this SceneEnterEventType ID)
    {
        switch (ID)
        {
            case SceneEnterEventType.From_Other: return "From_Other";
            case SceneEnterEventType.From_Done_Click: return "From_Done_Click";
            case SceneEnterEventType.From_Map_Click: return "From_Map_Click";
        }

        return "From_Other";
    }
}
