/*
 * Turns scene ids into the names of the Unity scenes that hold them and back. Every scene is named
 * exactly as its GameSceneID member (BirthdayCake, CupCake, ...); a name no member carries, such
 * as the "Empty" transition scene, reads as None. Analytics names come from CCFlurry.
 */
using System;

public static class GameSceneIDExtensions
{
	public static string GetSceneName(this GameSceneID pSceneId)
	{
		return pSceneId.ToString();
	}

	public static string GetFlurrySceneName(this GameSceneID pSceneId)
	{
		return CCFlurry.getFlurrySceneName(pSceneId);
	}

	public static GameSceneID GetSceneID(string pSceneName)
	{
		GameSceneID tSceneId;
		if (!Enum.TryParse(pSceneName, false, out tSceneId) || !Enum.IsDefined(typeof(GameSceneID), tSceneId))
		{
			return GameSceneID.None;
		}
		return tSceneId;
	}
}
