/*
 * Declares the mesh-shattering contracts: a hull that reports emptiness, yields a mesh and splits
 * into two by a local plane with optional cut filling; a runnable shatter task; and a triangulator
 * that outputs edge and triangle index arrays.
 */
using UnityEngine;

public enum HullType
{
    FastHull = 0,
    LegacyHull,
}

public interface IHull
{
    bool IsEmpty { get; }

    Mesh GetMesh();

    void Split(Vector3 localPointOnPlane, Vector3 localPlaneNormal, bool fillCut, UvMapper uvMapper, out IHull resultA, out IHull resultB);
}

public interface IShatterTask
{
    void Run();
}

public interface ITriangulator
{
    void Fill(out int[] newEdges, out int[] newTriangles, out int[] newTriangleEdges);
}

/// <summary>
/// Stores a float scalar with two Edge values, splitA and splitB.
/// </summary>
public struct EdgeHit
{
    public float scalar;
    public Edge  splitA;
    public Edge  splitB;
}
