/*
 * Another empty marker component; it adds no data or behaviour.
 */
using UnityEngine;

public class CakeTopTag : MonoBehaviour {

}
