// Stand-in for the mesh-shattering toolkit's ShatterTool and NullableShatterTool. The mesh is not cut (there is no
// geometry here): a split hands on whole copies of the object as its pieces (two per plane), destroys the original,
// calls onPost with the pieces and says so in the Debug log.
using System;
using UnityEngine;

public class ShatterTool : MonoBehaviour
{
	public int cuts = 2;
	public Action<GameObject[]> onPost;

	internal static GameObject[] CopyPieces(Component tool, int count, string what)
	{
		GameObject go = tool.gameObject;
		Transform t = go.transform;
		Debug.Log(what + " stand-in: mesh of '" + go.name + "' not cut; " + count + " whole copies handed on as its pieces");
		GameObject[] pieces = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			GameObject piece = (GameObject)Instantiate(go);
			piece.name = go.name;
			piece.transform.SetParent(t.parent, false);
			piece.transform.localPosition = t.localPosition;
			piece.transform.localRotation = t.localRotation;
			piece.transform.localScale = t.localScale;
			foreach (ShatterTool copy in piece.GetComponents<ShatterTool>())
			{
				copy.onPost = null;
			}

			pieces[i] = piece;
		}
		Destroy(go);
		return pieces;
	}

	// Shatters by `cuts` planes of random direction through the given world point.
	public void Shatter(Vector3 point)
	{
		Plane[] planes = new Plane[Mathf.Max(cuts, 1)];
		for (int i = 0; i < planes.Length; i++)
		{
			planes[i] = new Plane(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)), point);
		}

		Split(planes);
	}

	public void Split(Plane[] planes)
	{
		GameObject[] pieces = CopyPieces(this, planes.Length * 2, GetType().Name);
		if (onPost != null)
		{
			onPost(pieces);
		}
	}

	public void TestSplit(Plane plane)
	{
		Split(new Plane[] { plane });
	}
}

public class NullableShatterTool : ShatterTool
{
	public void Split(Plane[] planes, bool fillCut)
	{
		Split(planes);
	}
}
