/*
 * Empty marker component with no fields or methods of its own.
 */
using UnityEngine;
using strange.extensions.context.impl;

public class CakejuiceGlassCollider : MonoBehaviour
{
}
