/*
 * Maps each character ID to the resource name of its prefab and its body model.
 * CCCharacterControl.CreateCharacter loads the prefab name, and CCCharacterDress.SetCharacter
 * loads the body name. GetCharterName returns the ID's text through CCEnum.
 */
using UnityEngine;

public static class GameCharacterIDExtensions
{
	public static string GetPrefabsName(this GameCharacterID ID)
	{
		switch (ID)
		{	
			case GameCharacterID.Bridge:
				return "player_prefabs";
				
			case GameCharacterID.Bridgroom:
				return "groom_prefabs";
				
			case GameCharacterID.Flowergirl:
				return "flowergirl_prefabs";
				
			case GameCharacterID.Baby:
				return "baby_prefab";
				
			case GameCharacterID.Puppy:
				return "puppy_prefab";
				
			case GameCharacterID.Bunny:
				return "bunny_prefab";
				
			case GameCharacterID.Kitty:
				return "kitty_prefab";

            case GameCharacterID.Cakegirl:
                return "player_prefab";
		}
	
		// Any ID not listed falls back to the same prefab as Bridge.
		return "player_prefabs";
	}
	
	public static string GetCharterName(this GameCharacterID ID)
	{
		return CCEnum.Get (ID);
	}
	
	public static string GetBodyName(this GameCharacterID ID)
	{
		switch (ID)
		{	
			case GameCharacterID.Bridge:
				return "bridge_001";
            case GameCharacterID.Cakegirl:
                return "cakegirl_001";
            // Only Bridge and Cakegirl have a separate body. The empty string makes LoadCharacter
            // skip loading a body.
            default:
                return string.Empty;
				
		}
		
	}
}
