// Stand-in for TurboSlice and its Sliceable component. No mesh is sliced (there is no geometry here): Slice hands
// on two whole copies of the object as the halves, destroys the original and says so in the Debug log.
using UnityEngine;

public static class TurboSlice
{
	[System.Serializable]
	public class InfillConfiguration
	{
		public Material material;
		public Rect regionForInfill;
	}
}

public class Sliceable : MonoBehaviour, ISliceable
{
	public TurboSlice.InfillConfiguration[] infillers = new TurboSlice.InfillConfiguration[0];

	public GameObject[] Slice(Vector3 positionInWorldSpace, Vector3 normalInWorldSpace)
	{
		return ShatterTool.CopyPieces(this, 2, "Sliceable");
	}
}
