/*
 * Turns the rigidbody each physics step by angularVelocity degrees per second about axis, taken in
 * the body's local frame.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class RotateRigidbody : MonoBehaviour
{
  public Vector3 axis = Vector3.up;
  
  public float angularVelocity = 7;
  
  public void FixedUpdate()
  {
    Quaternion rot = Quaternion.AngleAxis(angularVelocity * Time.fixedDeltaTime, axis);
    GetComponent<Rigidbody>().MoveRotation(GetComponent<Rigidbody>().rotation * rot);
  }
}
