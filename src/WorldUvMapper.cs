/*
 * Projects cut-face points onto a 2D basis in the cutting plane and shifts them so the smallest
 * coordinate on each axis is zero. It then multiplies them by scale without fitting them to any
 * fixed range, so the UVs grow with the size of the face.
 */
using UnityEngine;
using System.Collections.Generic;

/// Maps the two UV channels of a mesh to the "world" space of the splitting plane.
/// The 2D world space of each mesh splitting on the same plane is the same, given a scale.
/// Matching geometries or duplicate geometries always have the same result
public class WorldUvMapper : UvMapper
{
  public Vector2 scale = Vector2.one;
  
  public override void Map(IList<Vector3> points, Vector3 planeNormal, out Vector4[] tangentsA, out Vector4[] tangentsB, out Vector2[] uvsA, out Vector2[] uvsB)
  {
    // calculate our 2D plane axes
    Vector3 axiStangential = Vector3.Cross(planeNormal, Vector3.up);
    if(axiStangential == Vector3.zero)
      axiStangential = Vector3.Cross(planeNormal, Vector3.forward);
    Vector3 normalAxi = Vector3.Cross(axiStangential, planeNormal);
    
    axiStangential.Normalize();
    normalAxi.Normalize();
    
    // The tangent is the in-plane axis for every point, with w = +1 for side A and -1 for side B
    // to flip the bitangent.
    Vector4 tA = new Vector4(axiStangential.x, axiStangential.y, axiStangential.z, 1.0f);
    Vector4 tB = new Vector4(axiStangential.x, axiStangential.y, axiStangential.z, -1.0f);
    
    tangentsA = new Vector4[points.Count];
    tangentsB = new Vector4[points.Count];
    
    for(int i=0; i<points.Count; ++i)
    {
      tangentsA[i] = tA;
      tangentsB[i] = tB;
    }
    
    // using our plane axes, map mesh points in a 2D space
    Vector2[] uVs = new Vector2[points.Count];
    Vector2 min = Vector2.zero;
    for(int i=0; i<points.Count; ++i)
    {
      Vector3 p = points[i];
      
      uVs[i].x = Vector3.Dot(p, axiStangential);
      uVs[i].y = Vector3.Dot(p, normalAxi);
      
      if(i == 0)
        min = uVs[i];
      else
        min = Vector2.Min(uVs[i], min);      
    }
    
    // remap 2D space onto UV space
    for(int i=0; i<points.Count; ++i)
    {
      // Example: points (3,5) and (7,6) give min (3,5), and with scale (0.5,1) they map to (0,0)
      // and (2,1).
      uVs[i] -= min;
      
      uVs[i].x *= scale.x;
      uVs[i].y *= scale.y;
    }
    
    // Both outputs reference the same array, so a change to one shows in the other.
    uvsA = uVs;
    uvsB = uVs;
  }
}
