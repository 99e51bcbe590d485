/*
 * Short messages for the player that would show as a toast for a few seconds; here the message
 * and its time go to the log.
 */
using UnityEngine;

public static class CCLog
{
    public static void ShowPopMsg(string pMessage, float pDuration)
    {
        Debug.Log("PopMsg (" + pDuration + "s): " + pMessage);
    }
}
