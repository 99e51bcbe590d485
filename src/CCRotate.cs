/*
 * Turns its object around the local Y axis at speed degrees per second while enabled, e.g. a cake
 * plate spinning on the vote stage; disabling the component stops it where it is.
 */
using UnityEngine;

public class CCRotate : MonoBehaviour
{
    public bool m_Rotate_Y = true;

    public float speed = 30f;

    private void Update()
    {
        if (m_Rotate_Y)
        {
            transform.Rotate(0f, speed * Time.deltaTime, 0f);
        }
    }
}
