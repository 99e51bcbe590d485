/*
 * An empty component with no members, serving only as a marker.
 */
using UnityEngine;

public class CakePhotoTag : MonoBehaviour {

}
