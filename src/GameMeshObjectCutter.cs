/*
 * Cuts a GameObject and its active descendants into wedge pieces, using vertical planes through
 * the target's position. CutProcess builds a tree of nodes, adding a NullableShatterTool and a
 * TargetUvMapper to each cuttable mesh, and moves every node under the cutter. It then builds the
 * planes, waits a frame, and cuts each node from the top down. Each node's pieces are parented to
 * its parent's pieces. After another frame, endAction receives the top-level pieces. A node
 * without a tool is cloned cutCount * 2 times instead of being split.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameMeshObjectCutter : MonoBehaviour
{
    public class CutTargetInfo
    {
        public GameObject                       target;
        public NullableShatterTool              tool;
        public List<CutTargetInfo>              childInfos;
    }

    private Plane[]                             m_Planes;

    /// <summary>
    /// UV region that is copied to the TargetUvMapper of each cut mesh. By default it starts at (0,
    /// 0) with a size of 0.25.
    /// </summary>
    public Vector2                              cutTargetUvStart = Vector2.zero;
    public Vector2                              cutTargetUvSize = Vector2.one * 0.25f;

    /// <summary>
    /// When true, a node needs a MeshRenderer as well as a MeshFilter to be split.
    /// </summary>
    public bool                                 cutOnlyVisible = true;

    private void PreparePlanes(GameObject target, int cutCount, float cutStartAngle)
    {
        m_Planes = new Plane[cutCount];
        Transform targetTransform = target.transform;

        Vector3 cutCenter = targetTransform.position;
        
        Vector3 axis;
        // The planes are spaced over half a turn, since each plane cuts both sides. Example:
        // cutCount 2 at 45 degrees gives angles of 135 and 225 degrees in the local XZ plane.
        // Those two normals give four wedges.
        float stepAngle = Mathf.PI / cutCount;
        float angle = (cutStartAngle + 90) * Mathf.Deg2Rad;
        for (int i = 0; i < cutCount; ++i)
        {
            axis = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
			m_Planes[i] = new Plane(targetTransform.TransformDirection(axis), cutCenter);
            angle += stepAngle;
        }

    }
    private CutTargetInfo PrepareCutInfos(GameObject target)
    {
        CutTargetInfo targetInfo = new CutTargetInfo();
        targetInfo.target = target;
        targetInfo.tool = AddShatterTool(target);

        // Inactive children get no node, so they are neither moved nor cut.
        List<CutTargetInfo> childInfos = new List<CutTargetInfo>(target.transform.childCount);
        foreach (Transform tr in target.transform)
        {
            if (tr.gameObject.activeInHierarchy)
            {
                CutTargetInfo childInfo = PrepareCutInfos(tr.gameObject);
                childInfos.Add(childInfo);
            }
        }
        targetInfo.childInfos = childInfos;

        return targetInfo;
    }
    private void UnParentTargetAndChilds(CutTargetInfo targetInfo)
    {
        // SetParent keeps world poses by default. Each node is cut on its own, and
        // CutTargetAndChilds rebuilds the hierarchy from the pieces.
        targetInfo.target.transform.SetParent(transform);

        foreach (CutTargetInfo childInfo in targetInfo.childInfos)
        {
            UnParentTargetAndChilds(childInfo);
        }
    }

    private NullableShatterTool AddShatterTool(GameObject go)
    {
        // Returns null for a node without a MeshFilter, or without a MeshRenderer when
        // cutOnlyVisible is set. CutTarget then clones that node.
        MeshFilter mesh_Filter = go.GetComponent<MeshFilter>();
        if (mesh_Filter == null)
        {
            return null;
        }
        if(cutOnlyVisible)
        {
            MeshRenderer mesh_Renderer = go.GetComponent<MeshRenderer>();
            if (mesh_Renderer == null)
            {
                return null;
            }
        }
        TargetUvMapper targetUvMapper = GetOrAddComponent<TargetUvMapper>(go);
        targetUvMapper.targetStart = cutTargetUvStart;
        targetUvMapper.targetSize = cutTargetUvSize;

        return GetOrAddComponent<NullableShatterTool>(go);
    }

    public void Cut(GameObject target, int cutCount, float cutStartAngle, Action<GameObject[]> endAction = null)
    {
        StartCoroutine(CutProcess(target, cutCount, cutStartAngle, endAction));
    }
    IEnumerator CutProcess(GameObject target, int cutCount, float cutStartAngle, Action<GameObject[]> endAction)
    {
        // Captured before unparenting, because the top-level pieces are attached back to this
        // parent.
        Transform originParent = target.transform.parent;
        
        CutTargetInfo targetInfo = PrepareCutInfos(target);
        UnParentTargetAndChilds(targetInfo);

        PreparePlanes(target, cutCount, cutStartAngle);

        yield return new WaitForEndOfFrame();

        // A one-element parent array sends every top-level piece to the original parent, or to the
        // scene root if there was none.
        GameObject[] pieces = CutTargetAndChilds(targetInfo, new GameObject[]{ originParent != null ? originParent.gameObject : null }, cutCount);

        yield return new WaitForEndOfFrame();

        if(endAction != null)
        {
            endAction(pieces);
        }
    }
    private GameObject[] CutTargetAndChilds(CutTargetInfo targetInfo, GameObject[] parentPieces, int cutCount)
    {
        GameObject[] pieces = CutTarget(targetInfo, cutCount);

        // Piece p goes to parentPieces[cutIndex]. The index advances until it reaches the last
        // parent and then stays there. Example: four child pieces under four parents map one to
        // one, while under one parent all four share it.
        for (int p = 0, cutIndex = 0; p < pieces.Length; ++p)
        {
            pieces[p].transform.SetParent(parentPieces[cutIndex] != null ? parentPieces[cutIndex].transform : null);

            if(cutIndex < parentPieces.Length - 1)
            {
                ++cutIndex;
            }
        }

        foreach(CutTargetInfo childInfo in targetInfo.childInfos)
        {
            CutTargetAndChilds(childInfo, pieces, cutCount);
        }

        return pieces;
    }

    private GameObject[] CutTarget(CutTargetInfo targetInfo, int cutCount)
    {
        GameObject[] pieces = null;

        string namePrefix = targetInfo.target.name + "_";

        NullableShatterTool tool = targetInfo.tool;
        if(tool != null)
        {
            // The pieces array is filled by the onPost callback and read by the naming loop below.
            tool.onPost = objs => pieces = objs;
            tool.Split(m_Planes, true);
        }
        else
        {
            // Fallback for a node without a tool: cutCount 2 gives four clones, matching the wedge
            // count, and the original is destroyed.
            pieces = new GameObject[cutCount * 2];

            GameObject target = targetInfo.target;
            for (int i = 0; i < pieces.Length; ++i)
            {
                pieces[i] = GameObject.Instantiate(target);
            }

            GameObject.Destroy(target);
        }

        for (int i = 0; i < pieces.Length; ++i)
        {
            // Pieces are named with a three-digit suffix, such as "<name>_000".
            pieces[i].name = string.Format("{0}{1:000}", namePrefix, i);
        }

        return pieces;
    }


	/// <summary>
	/// Reuses an existing component, so cutting the same object again does not add a second one.
	/// </summary>
	private T GetOrAddComponent<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			component = go.AddComponent<T>();
		}

		return component;
	}

}
