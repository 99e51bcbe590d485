/*
 * Flashes a dress piece that was just put on: a copy of its skinned mesh on the same bones, drawn
 * with the glow material Resources/Tallenor_SkinnedMesh_Effect (else the piece's own), fades from
 * full to clear over Duration seconds and then removes itself. A new flash on the same piece
 * replaces the running one.
 */
using UnityEngine;

public class TallenorSkinnedMeshEffect : MonoBehaviour
{
	private const float Duration = 0.5f;

	private Material mMaterial;

	private float mTime;

	public static TallenorSkinnedMeshEffect Create(SkinnedMeshRenderer pTarget)
	{
		Transform tOld = pTarget.transform.Find(PlayerKey.Tallenor_SkinnedMesh_Effect);
		if (tOld != null)
		{
			Destroy(tOld.gameObject);
		}
		GameObject tObj = new GameObject(PlayerKey.Tallenor_SkinnedMesh_Effect);
		tObj.transform.SetParent(pTarget.transform, false);
		SkinnedMeshRenderer tRenderer = tObj.AddComponent<SkinnedMeshRenderer>();
		tRenderer.sharedMesh = pTarget.sharedMesh;
		tRenderer.bones = pTarget.bones;
		tRenderer.rootBone = pTarget.rootBone;
		Material tSource = Resources.Load<Material>(PlayerKey.Tallenor_SkinnedMesh_Effect);
		if (tSource == null)
		{
			tSource = pTarget.sharedMaterial;
		}
		TallenorSkinnedMeshEffect tEffect = tObj.AddComponent<TallenorSkinnedMeshEffect>();
		if (tSource != null)
		{
			tEffect.mMaterial = new Material(tSource);
			tRenderer.sharedMaterial = tEffect.mMaterial;
		}
		return tEffect;
	}

	void Update()
	{
		mTime += Time.deltaTime;
		if (mTime >= Duration)
		{
			Destroy(gameObject);
			return;
		}
		if (mMaterial != null)
		{
			Color tColor = mMaterial.color;
			tColor.a = 1 - mTime / Duration;
			mMaterial.color = tColor;
		}
	}

	void OnDestroy()
	{
		if (mMaterial != null)
		{
			Destroy(mMaterial);
		}
	}
}
