/*
 * Finds the neck and spine bones by name on wake and sorts a touch raycast hit into head, body or
 * left/right foot by comparing the hit point with those bones. The hit only counts when its
 * transform is this object's parent. Height splits head, body and legs, and the x position
 * relative to the spine decides which foot.
 */
using UnityEngine;


// Character Touch Control
// head , foot , body

public class CCCharacterTouch : MonoBehaviour
{
    Transform m_Neck;
    Transform m_LeftFoot;
    Transform m_RightFoot;
    Transform m_Body;

    void Awake()
    {
        Transform[] trans = GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            // Exact bone names are required. GetTouchPart needs both bones found, because it reads
            // their positions after any accepted hit.
            if (t.name == "Bip001 Neck1")
            {
                m_Neck = t;
            }
            else if (t.name == "Bip001 Spine")
            {
                m_Body = t;
            }
            if (m_Neck != null  && m_Body != null)
            {
                break;
            }
        }
    }
    public CharacterTouchPart GetTouchPart()
    {
        CharacterTouchPart part = CharacterTouchPart.Non;
        RaycastHit r = CCCollider.GetTouchHit();

        if (r.transform == null)
        {
            return part;
        }
        
        // The hit must land on the collider of the parent object, the character root. Hits on
        // child colliders return Non.
        if(r.transform != transform.parent)
        {
            return part;
        }
		
		// With the neck at y 1.4 and the spine at y 0.9, a hit at y 1.5 is Head and one at 1.0 is
		// Body. A hit at 0.5 is Right_Foot when its x is at or right of the spine, since >= is
		// tested first, and Left_Foot otherwise.
		if (r.point.y >= m_Neck.position.y)
		{
			part =CharacterTouchPart.Head;
		}
		else if(r.point.y < m_Neck.position.y && r.point.y >= m_Body.position.y)
		{
			part =CharacterTouchPart.Body;
		}
		else if(r.point.y < m_Body.position.y)
		{	
			if (r.point.x >= m_Body.position.x)
			{
				part = CharacterTouchPart.Right_Foot;
			}
			else if(r.point.x <= m_Body.position.x)
			{
				part = CharacterTouchPart.Left_Foot;
			}
		}

        return part;
    }
}
