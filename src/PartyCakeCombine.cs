/*
 * Turns the decorated cake into one sliceable mesh. It adds a mesh combiner for obj, then waits
 * for the combined renderer before setting the cake's pose, slice infill and collider, and finally
 * hands over to a CutCakeControl added to the parent.
 */
using System.Collections;
using UnityEngine;
using TabTale;

public class PartyCakeCombine : GameView 
{
	public PartySceneManager sceneManager;
	Rect infillRect;
	
	public GameObject obj;
	
	void Start ()
	{
		infillRect = new Rect(0.03f, 0.84f, 0.14f, 0.14f);
		
		this.gameObject.AddComponent<TallenorModelMeshCombiner>().target = obj;
		
		StartCoroutine(WaitForCombiner());
	}

	IEnumerator WaitForCombiner()
	{
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		
		// Checks once per frame until a MeshRenderer appears on this object, because the infill
		// setup below needs its materials.
		while(renderer == null)
		{
			yield return new WaitForEndOfFrame();
			
			renderer = GetComponent<MeshRenderer>();
		}

        transform.localPosition = new Vector3(-0.38f, 0.357f, 1.603f);
		
		transform.localScale = Vector3.one * 0.3f;
		
		Sliceable slice = this.gameObject.AddComponent<Sliceable>();
		
		var materials = renderer.sharedMaterials;
		
		var infillers = new TurboSlice.InfillConfiguration[materials.Length];
		
		// Each material gets its own infill entry, and all of them use the same texture region for
		// the cut faces.
		for(int i=0; i<materials.Length; i++)
		{
			infillers[i] = new TurboSlice.InfillConfiguration();
			
			infillers[i].material = materials[i];
			
			infillers[i].regionForInfill = infillRect;
		}
		
		slice.infillers = infillers;
		
		// CutCakeControl finds the cake with raycasts that hit this collider, so the collider must
		// exist before that component is added below.
		var mc = this.gameObject.AddComponent<MeshCollider>();
		
		mc.convex = false;
		
		sceneManager.cake = this.gameObject;

        this.transform.parent.gameObject.AddComponent<CutCakeControl>();
    }
}
