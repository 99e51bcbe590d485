/*
 * Turns a left-button drag into planar cuts. On release it casts raycastCount rays along the
 * screen line from press to release. Each hit cuts that object with a plane holding the ray and
 * the drag direction, queued on the scheduler if set, else sent as a Split message.
 */
using UnityEngine;

public class MouseSplit : MonoBehaviour
{
  public ShatterScheduler scheduler;
  
  public int raycastCount = 5;
  
  private bool started;
  private Vector3 start;
  private Vector3 end;
  
  public void Update()
  {
    if(Input.GetMouseButtonDown(0))
    {
      start = Input.mousePosition;
      started = true;
    }
    
    if(Input.GetMouseButtonUp(0) && started)
    {
      end = Input.mousePosition;
      
      Camera c = Camera.main;
      
      float distance = c.near;
      Vector3 forward = c.ScreenToWorldPoint(new Vector3(end.x, end.y, distance)) - c.ScreenToWorldPoint(new Vector3(start.x, start.y, distance));
      
      for(int i=0; i<raycastCount; ++i)
      {
        // f runs from 0 up to (n-1)/n, so the release point is never sampled. With 5 rays, f is 0,
        // .2, .4, .6 and .8.
        float f = (float)i / (float)(raycastCount);
        Ray ray = c.ScreenPointToRay(Vector3.Lerp(start, end, f));
        
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit))
        {
          Plane plane = new Plane(Vector3.Normalize(Vector3.Cross(forward, ray.direction)), hit.point);
          
          if(scheduler != null)
              scheduler.AddTask(new SplitTask(hit.collider.gameObject, new Plane[] { plane }));
          else
              hit.collider.SendMessage("Split", new Plane[] { plane }, SendMessageOptions.DontRequireReceiver);
        }
      }
      
      started = false;
    }
  }
}
