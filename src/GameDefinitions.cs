/*
 * Values shared by the game's views.
 */
public static class GameDefinitions
{
    /// <summary>
    /// Length in seconds of the talk views' slide and pop animations.
    /// </summary>
    public static float s_AnimTime = 0.3f;
}
