/*
 * Moves a given transform to the world point under the mouse, 4 units in front of the main camera.
 */
using UnityEngine;

public class DecControl : TabTale.GameView
{
    public void TransformMove(Transform itemTransform)
    {
        Vector3 ScreenPos = Input.mousePosition;

        ScreenPos.z = 4.0f;

        Vector3 WorldPos = Camera.main.ScreenToWorldPoint(ScreenPos);

        itemTransform.position = WorldPos;
    }
}
