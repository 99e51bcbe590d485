/*
 * Makes a tool follow the pointer on its own depth plane and face away from m_LookTrans in the
 * horizontal plane, and exposes m_CutTrans as the cut point.
 */
using UnityEngine;

public class CakeKiwiTool : MonoBehaviour
{
    [SerializeField]
    Transform m_CutTrans;
    [SerializeField]
    Transform m_LookTrans;

    public Vector3 GetCutPos()
    {
        return m_CutTrans.transform.position;
    }

    public void UpdatePosition()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance = (transform.position.z - ray.origin.z) / ray.direction.z;
        var pos =ray.GetPoint(distance);
        transform.position = pos;
        var look= transform.position - m_LookTrans.position;
        // Zeroing y keeps the rotation level, turning only about the vertical axis.
        look.y = 0;
        transform.rotation = Quaternion.LookRotation(look);    
    }
}
