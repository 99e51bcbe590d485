/*
 * Input stub whose key-down query reports every key as not pressed.
 */
using UnityEngine;

public class CCInput 
{
	public CCInput ()
	{
	}
	public static bool GetKeyDown(KeyCode code)
	{
		return false;
	}
}
