/*
 * On Start, merges the meshes under target into one mesh on this object, with copies of their
 * materials, then destroys the source objects and the component itself. Submeshes and materials
 * are collected in the same renderer order, the combined mesh is built from them, and
 * GetOrAddComponent puts it on this object before the sources are removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TallenorModelMeshCombiner : MonoBehaviour {
    /// <summary>
    /// If left empty, Start falls back to this object and merges its children.
    /// </summary>
    public GameObject target;

    void Start()
    {
        if (target == null)
        {
            target = gameObject;
        }
        CombineMeshs();
        Destroy(this);
    }

    void CombineMeshs() 
    {
        MeshRenderer[] targetRenderers = target.GetComponentsInChildren<MeshRenderer>();
        if (targetRenderers.Length <= 0) {
            return;
        }

        List<CombineInstance> ciList = new List<CombineInstance>();
        List<Material> ciMaterials = new List<Material>();
        foreach (MeshRenderer targetRenderer in targetRenderers)
        {
            MeshFilter mFilter = targetRenderer.gameObject.GetComponent<MeshFilter>();
            if (mFilter == null || mFilter.sharedMesh == null) {
                continue;
            }

            // One entry is added per submesh, in renderer order. A renderer with two submeshes
            // followed by one with a single submesh gives submeshes 0, 1 and 2, and the materials
            // are appended in that same order so they line up with them.
            for (int o = 0; o < mFilter.sharedMesh.subMeshCount; o++)
            {
                CombineInstance ci = new CombineInstance();
                ci.mesh = mFilter.sharedMesh;
                ci.transform = transform.worldToLocalMatrix * mFilter.gameObject.transform.localToWorldMatrix;
                ci.subMeshIndex = o;
                ciList.Add(ci);
            }
            foreach (Material material in targetRenderer.materials)
            {
                // Each material is copied, so the merged renderer keeps its own materials after
                // the source objects are destroyed below.
                ciMaterials.Add(new Material(material));
            }
        }

        Mesh combinedMesh = new Mesh();
        combinedMesh.name = "combine_mesh";
        // Passing false keeps every entry as its own submesh, so each can take its own material.
        combinedMesh.CombineMeshes(ciList.ToArray(),false);

        MeshFilter targetFilter = GetOrAddComponent<MeshFilter>(gameObject);
        targetFilter.sharedMesh = combinedMesh;
        MeshRenderer combinedRenderer = GetOrAddComponent<MeshRenderer>(gameObject);
        combinedRenderer.sharedMaterials = ciMaterials.ToArray();

        if (target != gameObject)
        {
            gameObject.tag = target.tag;
            gameObject.layer = target.layer;
            Destroy(target);
        }
        else 
        {
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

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
