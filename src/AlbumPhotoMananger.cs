/*
 * Stores one album slot's base photo path; empty means there is nothing to open.
 */
using UnityEngine;

public class AlbumPhotoMananger : MonoBehaviour {
	public string photoPath = string.Empty;
}
