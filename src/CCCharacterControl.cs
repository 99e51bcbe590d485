/*
 * Root controller of a loaded character. CreateCharacter loads the prefab, stamps the ID and has
 * the dress component load the matching body. Awake gathers the sibling animation and dress
 * components, adding them if missing, and finds the touch and bone components in children. The
 * shadow is created lazily by the Shadow getter, so SetLayer, SetActive and InitShadow each spawn
 * one if none exists yet. Touch handling goes from the touch component's part lookup into the
 * animation component.
 */
using UnityEngine;

public class CCCharacterControl : MonoBehaviour
{
    public GameCharacterID CharacterID;

	CCCharacterAnimation m_Animation;
    CCCharacterDress m_DressControl;
    CCCharacterTouch m_Touch;
    CCCharacterBoneControl m_Bone;
	
	public GameShadow m_Shadow ;
    CapsuleCollider m_colider;
	
	Quaternion m_StartRotation;
	
	public CCCharacterAnimation Animation
	{
		get
		{
			return m_Animation;
		}	
	}
	
	public CCCharacterDress Dress
	{
		get
		{
			return m_DressControl;
		}
	}

	public CCCharacterBoneControl Bone
	{
		get{ return m_Bone; }
	}
	
	public GameShadow Shadow
	{
		get
		{
			if (m_Shadow == null)
			{
				// The shadow is parented next to the character. It first tracks the root transform
				// and is then switched to the main bone, which recomputes RootOffset from the
				// current positions. The scale (4,1,6) also becomes its defaultScale.
				m_Shadow = GameShadow.Create(transform , transform.parent);
				m_Shadow.SetFollowRootTrans(Bone.MainBone.transform);
				m_Shadow.SetScale(new Vector3(4,1,6));
			}
			return m_Shadow;
		}
	}
	
	/// <summary>
	/// Returns the existing component or adds one, so Animation and Dress are never left null after
	/// Awake.
	/// </summary>
	T GetControl<T>() where T :Component
	{
		T c = GetComponent<T>();
        if (c == null)
        {
            c = gameObject.AddComponent<T>();
        }
		
		return c;
	}

    public static CCCharacterControl CreateCharacter(GameCharacterID ID ,   Transform parent = null)
    {
        GameObject resultGo = CCLoad.LoadGameObject(ID.GetPrefabsName(), parent, true);
        CCCharacterControl result = resultGo.GetComponent<CCCharacterControl>();
        result.CharacterID = ID;
        // Dress is assigned in Awake, so this relies on Awake having run on the freshly loaded
        // object.
        result.Dress.SetCharacter(ID);

        return result;
    }

    void Awake()
    {
        m_Animation = GetControl<CCCharacterAnimation>();
        m_DressControl = GetControl<CCCharacterDress>();
        m_Touch = GetComponentInChildren<CCCharacterTouch>();
        m_colider = GetComponent<CapsuleCollider>();
        m_Bone = GetComponentInChildren<CCCharacterBoneControl>();
		
		// Stored so SetDefaultPositon can restore the original facing.
		m_StartRotation = transform.rotation;
	}
	
	void Start()
	{
		if (m_Shadow == null)
		{
			return ;
		}
	}
	
    /// <summary>
    /// Returns false when the touch or animation component is missing, or when the ray hit no
    /// recognised part. Returns true only after an animation was started.
    /// </summary>
    public bool PlayTouch()
    {
        if (m_Touch == null || m_Animation ==null )
        {
            return false;
        }

        CharacterTouchPart part = m_Touch.GetTouchPart();
        if (part == CharacterTouchPart.Non)
        {
            return false;
        }

        m_Animation.PlayTouch(part);
		
		return true;
    }

    public bool IsTouch()
    {
        // The hit test uses the capsule collider found on this object in Awake.
        return CCCollider.GetHitEnable(m_colider, Input.mousePosition);
    }

    public void SetLayer(int layer)
    {
        // Unity's default lookup includes the root itself and skips inactive children, so inactive
        // objects keep their old layer.
        Transform[] childs = GetComponentsInChildren<Transform>();

        foreach (Transform t in childs)
        {
           t. gameObject.layer = layer;
        }
		
		// Reading Shadow creates the shadow when it is missing, so changing the layer also spawns
		// a shadow.
		if (Shadow == null)
		{
			return ;
		}
		Shadow.gameObject.layer = layer ;
    }

    public void SetActive(bool Enable)
    {
        gameObject.SetActive(Enable);

        if (Shadow == null)
        {
            return;
        }

        Shadow.gameObject.SetActive(Enable);
    }
	
	public void SetDefaultPositon()
	{
		transform.position = Vector3.zero;
		transform.localScale = Vector3.one;
		// Position goes to the world origin and scale to one, not to values saved earlier. Only
		// the rotation is restored from Awake.
		transform.rotation = m_StartRotation;
        
	}
	
	public void InitShadow()
	{
        if (Shadow == null)
        {
            return;
        }

		// ResetRootOffset moves the shadow to the origin. SetFollowRootTrans then sets RootOffset
		// to minus the bone position and reapplies defaultScale. The next line replaces that
		// offset, so the shadow ends up 0.02 along x from the bone at the fixed height OffsetY.
		Shadow.ResetRootOffset();
		Shadow.SetFollowRootTrans(Bone.MainBone.transform);
		Shadow.RootOffset = new Vector3(0.02f, 0 , 0);
		Shadow.followY = false ;
	}	
}
