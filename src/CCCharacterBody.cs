/*
 * Holds the character's part objects and skinned renderers, and swaps a tattoo texture in and out
 * of the body renderer's second material slot. SetTattoo loads the texture by numbered path and
 * either reuses the existing second material or builds a new one. RemoveTatton cuts the material
 * list back to the first entry. Other components read the public fields to reach the meshes and
 * the shot anchor transforms.
 */
using UnityEngine;

public class CCCharacterBody : MonoBehaviour
{
	[SerializeField]
	public GameObject Body;
	[SerializeField]
	public GameObject Head;
	[SerializeField]
	public GameObject Eye;
	[SerializeField]
	public GameObject EyeBlow;
	[SerializeField]
	public GameObject Eyelash;
	
	[SerializeField]
	public SkinnedMeshRenderer m_bodyMeshRenderer;
	[SerializeField]
	public SkinnedMeshRenderer m_HeadMeshRenderer;
	public SkinnedMeshRenderer m_EyeMeshRenderer;
	public SkinnedMeshRenderer m_EyelashMeshRenderer;
	
	public Transform m_ShotDressPosition;
	public Transform m_ShotHeadPosition;
	public Transform m_ShotCharacterPosition;
	
	public void SetTattoo(int index)
	{
		// The index is zero-padded to three digits, so 7 becomes "tattoo/tattoo_007".
		string tatooPath = string.Format("tattoo/tattoo_{0:D3}", index);
		Texture tatooTex = Resources.Load<Texture>(tatooPath);

		Material mat;
		// Renderer.materials hands back per-renderer material instances, so changes made here
		// touch only this body.
		Material[] mats = m_bodyMeshRenderer.materials;
		// Reusing slot 1 keeps the material already there. With only one material, a new
		// cutout-shader material is made to hold the tattoo.
		if (mats.Length>1)
		{
			mat = mats[1];
		}
		else
		{
            Shader pShader = Shader.Find("CUSTOM/Toon/Transparent_Cutout/HSVDiscolor"); 
			mat = new Material(pShader);
		}
		mat.mainTexture = tatooTex;
		mat.color = Color.white;

		// The final list always has exactly two entries: the base material and the tattoo. Any
		// third or later slot is dropped.
		Material[] FinalMats = {mats[0],mat};
		m_bodyMeshRenderer.materials = FinalMats;
	}
	
	public void RemoveTatton()
	{
		Material[] mats = m_bodyMeshRenderer.materials;
		// Keeping only entry 0 removes the tattoo along with any other extra slots. The renderer
		// must have at least one material.
		Material[] FinalMats = { mats[0] };
		m_bodyMeshRenderer.materials = FinalMats;
	}
	
	public void toggleMessyHairVisable(bool b,Color color)
	{
		
	}
	public void loadColor(DressCategory type , CCCharacterDress dress)
	{
		switch(type)
		{
		case DressCategory.Hair:
			
			GameObject hairobject = dress.GetDressObject(type);
			if (hairobject != null)
			{
				CCDressItemData item = dress.GetDressItem(type);
				SkinnedMeshRenderer hairMesh = hairobject.GetComponentInChildren<SkinnedMeshRenderer>();
				Material m  = hairMesh.materials[0];
			}
			break;
		}
	}
}
