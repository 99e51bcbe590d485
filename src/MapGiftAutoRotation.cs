/*
 * Spins this object around local Z at m_RotationSpeed degrees per second (default 90, with the
 * angle decreasing) in a coroutine started on each enable.
 */
using UnityEngine;
using System.Collections;

public class MapGiftAutoRotation : MonoBehaviour
{
	[SerializeField]
    private float m_RotationSpeed = 90;


    private void OnEnable()
    {
        StartCoroutine(PlayAnim());
    }

    private IEnumerator PlayAnim()
    {
        while (true)
        {
			gameObject.transform.localEulerAngles += Vector3.back * Time.deltaTime * m_RotationSpeed;
            yield return new WaitForEndOfFrame();
        }
    }
}
