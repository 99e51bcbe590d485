/*
 * On each left click, casts a ray from the mouse and shatters the first collider hit at the hit
 * point. It goes through the scheduler when one is set, or else sends a Shatter message that needs
 * no receiver.
 */
using UnityEngine;

public class MouseShatter : MonoBehaviour
{
    public ShatterScheduler scheduler;

    public void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
          Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
          RaycastHit hit;
          if(Physics.Raycast(ray, out hit))
          {
              if (scheduler != null)
                  scheduler.AddTask(new ShatterTask(hit.collider.gameObject, hit.point));
              else
                hit.collider.SendMessage("Shatter", hit.point, SendMessageOptions.DontRequireReceiver);
          }
        }
    }
}
