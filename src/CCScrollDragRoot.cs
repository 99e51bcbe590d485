/*
 * Component with no members; attached to a GameObject it adds no behavior beyond its presence.
 */
using UnityEngine;

public class CCScrollDragRoot : MonoBehaviour 
{
}
