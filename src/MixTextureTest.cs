/*
 * Holds two sprites, mix_A and mix_B, set in the Inspector, and has no behaviour.
 */
using UnityEngine;

public class MixTextureTest : MonoBehaviour {
	public Sprite mix_A;
	public Sprite mix_B;
}
