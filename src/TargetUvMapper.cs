/*
 * Projects the points of a cut face onto a 2D basis lying in the cutting plane. It fits their
 * bounding box into the rectangle from targetStart to targetStart+targetSize and returns the
 * result as UVs for both sides of the cut. Optional flags first pad the box to a square or make it
 * symmetric about the mesh origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetUvMapper : UvMapper
{
  public bool square;
  public bool centerMeshOrigo;
  public Vector2 targetStart = Vector2.zero;
  
  public Vector2 targetSize = Vector2.one;
  
  /// <summary>
  /// Every point gets the same tangent, the in-plane axis, with w = +1 for side A and -1 for side B
  /// so each side's bitangent flips. uvsA and uvsB are one shared array.
  /// </summary>
  public override void Map(IList<Vector3> points, Vector3 planeNormal, out Vector4[] tangentsA, out Vector4[] tangentsB, out Vector2[] uvsA, out Vector2[] uvsB)
  {
    // calculate our 2D plane axes
    Vector3 axiStangential = Vector3.Cross(planeNormal, Vector3.up);
    // The cross with up is zero when the normal is parallel to up, so forward supplies the axis
    // instead.
    if(axiStangential == Vector3.zero)
      axiStangential = Vector3.Cross(planeNormal, Vector3.forward);
    Vector3 normalAxi = Vector3.Cross(axiStangential, planeNormal);
    
    axiStangential.Normalize();
    normalAxi.Normalize();
    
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
    Vector2 max = Vector2.zero;
    Vector2 min = Vector2.zero;
    for(int i=0; i<points.Count; ++i)
    {
      Vector3 p = points[i];
      
      uVs[i].x = Vector3.Dot(p, axiStangential);
      uVs[i].y = Vector3.Dot(p, normalAxi);
      
      if(i == 0)
        max = min = uVs[i];
      else
      {
        min = Vector2.Min(uVs[i], min);      
        max = Vector2.Max(uVs[i], max);      
      }
    }
    
    Vector2 size = max - min;
    
    // Example: a box from (2,1) to (6,3) has size (4,2), so largest is 4 and offset is (0,1). The
    // box becomes (2,0) to (6,4).
    if(square)
    {
      float largest = Mathf.Max(size.x, size.y);
      
      Vector2 offset;
      offset.x = (largest - size.x) * .5f;
      offset.y = (largest - size.y) * .5f;
      
      min -= offset;
      max += offset;
    }
    
    // centerOrigo
    if(centerMeshOrigo)
    {
      // Taking the largest absolute coordinate per axis centres the box on the origin, so (2,0) to
      // (6,4) becomes (-6,-4) to (6,4).
      Vector2 clipExtent;
      clipExtent.x = Mathf.Max(Mathf.Abs(min.x), Mathf.Abs(max.x));
      clipExtent.y = Mathf.Max(Mathf.Abs(min.y), Mathf.Abs(max.y));
      
      min = -clipExtent;
      max = clipExtent;
    }
    
    // remap 2D space onto UV space
    size = max - min;
    
    Vector2 clipScale = new Vector2(1.0f / size.x, 1.0f / size.y);
    for(int i=0; i<points.Count; ++i)
    {
      uVs[i].x = (uVs[i].x - min.x) * clipScale.x;
      uVs[i].y = (uVs[i].y - min.y) * clipScale.y;
      
      uVs[i].x = targetStart.x + targetSize.x * uVs[i].x;
      uVs[i].y = targetStart.y + targetSize.y * uVs[i].y;
    }
    
    uvsA = uVs;
    uvsB = uVs;
  }
}
