/*
 * Stores a cursor status of ENABLED or DISABLED, defaulting to ENABLED; Start is empty.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class OSCursorManager : MonoBehaviour
{
    public enum CursorStatus    {
        ENABLED,
        DISABLED,
    }
    public CursorStatus status = CursorStatus.ENABLED;

	void Start()
	{
	}

}
