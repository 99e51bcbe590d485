/*
 * Exposes the character's bones and attach points, wired up in the inspector, as read-only
 * properties, so other components can parent items or read positions without searching the
 * hierarchy. Only BodyMiddlePos does any work: it sends the body centre's current world position
 * through CCTool.GetSceneToUIWorldPos. m_RingFingerBone is public and has no wrapper property.
 */
using UnityEngine;

// bind bone object by character bone
public class CCCharacterBoneControl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_MainBone;
	[SerializeField]
	private GameObject m_Neck;
	[SerializeField]
	private GameObject m_Body_Center;
	[SerializeField]
	private GameObject m_Personal_Glass;
	[SerializeField]
	private GameObject m_Personal_Wing;
	[SerializeField]
	private GameObject m_Personal_Bag;
	[SerializeField]
	private GameObject m_Walk_Wan_Bag;
	[SerializeField]
	private GameObject m_Walk_Ti_Bag;
	[SerializeField]
	private GameObject m_HandBone;
	[SerializeField]
    private GameObject m_Right_Hand;
	public GameObject m_RingFingerBone;

    [SerializeField]
	private GameObject m_head;

		[SerializeField]
	private GameObject m_mouth;

	public GameObject MainBone
	{
		get{ return m_MainBone;}
	}
	
	public GameObject Neck
	{
		get{ return m_Neck;}
	}
	
	public GameObject personalGlass
	{
		get{ return m_Personal_Glass;}
	}
	
	public GameObject personalWing
	{
		get{ return m_Personal_Wing;}
	}
	
	public GameObject personalBag
	{
		get{ return m_Personal_Bag;}
	}
	
	public GameObject walkWanBag
	{
		get{ return m_Walk_Wan_Bag;}
	}
	
	public GameObject walkTiBag
	{
		get{ return m_Walk_Ti_Bag;}
	}

    public GameObject rightHand
    {
        get { return m_Right_Hand; }
    }
	/// <summary>
	/// This is recomputed on every read from the live bone position, so it follows the animated
	/// pose. m_Body_Center must be assigned.
	/// </summary>
	public Vector3 BodyMiddlePos
	{
		get{ return  CCTool.GetSceneToUIWorldPos(m_Body_Center.transform.position); }
	}
	
	public GameObject Body_Center
	{
		get{ return m_Body_Center; }
	}
	
	public GameObject HandBone
	{
		get{ return m_HandBone; }
	}

    public GameObject Head
    {
        get { return m_head; }
    }

    public GameObject Mouth
	{
		get{ return m_mouth; }
	}
}
