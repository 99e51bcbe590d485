/*
 * Scrolls the texture of this renderer's second material sideways by basePositionNumber UV units
 * every frame, so the speed follows the frame rate.
 */
using UnityEngine;

public class MapTextPicMove : MonoBehaviour
{

	public float basePositionNumber = 0.0055f;

	private Vector2 TexOffset = Vector2.zero;


    private void Update()
	{
		TexOffset = GetComponent<Renderer>().materials[1].GetTextureOffset("_MainTex");
		TexOffset.x += basePositionNumber;
		GetComponent<Renderer>().materials[1].SetTextureOffset("_MainTex", TexOffset);
	}
}
