/*
 * Component that only holds an integer index for a kiwi collider object.
 */
using UnityEngine;

public class CakeKiwiCollider : MonoBehaviour
{
    public int index;
}
