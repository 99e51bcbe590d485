/*
 * A ground shadow that repositions itself every frame at a followed transform plus RootOffset and
 * turns to the yaw of a rotation target. Create loads the "CharacterShadow" resource under a
 * parent, places it under the target at a fixed height and sets both targets. SetFollowRootTrans
 * and the InitSize overloads set RootOffset in different ways, and each later call replaces the
 * earlier value. The height comes only from OffsetY, relative to the target or absolute depending
 * on followY. Once the follow target is gone, the next Update destroys the shadow.
 */
using UnityEngine;

public class GameShadow : MonoBehaviour
{
	/// <summary>
	/// The starting height set in Create. The first UpdatePosition replaces it.
	/// </summary>
	private const float POSY = 0.01f;
	
	[SerializeField]
	public Vector3 RootOffset;
	
	[SerializeField]
	private Transform mFollowRootTrans;
	
	private Transform mFollowRotateTrans;

    /// <summary>
    /// Reapplied by every SetFollowRootTrans and replaced by SetScale.
    /// </summary>
    public Vector3 defaultScale = Vector3.one *2;
	
	public bool followY = true;
	/// <summary>
	/// When non-zero, these local angles are used in place of yaw following. They only apply while
	/// a rotation target is set.
	/// </summary>
	public Vector3 loaclAngles = Vector3.zero;

    public float OffsetY
    {
        get { return m_offsetY; }
        set { m_offsetY = value; }
    }

    [SerializeField]
    private float m_offsetY = 0.002f;
    /// <summary>
    /// The value that Reset and ResetRootOffset restore to OffsetY.
    /// </summary>
    private float mOriginOffsetY = 0.002f;

	public static GameShadow Create(Transform followTrans , Transform parentTrans)
	{
		GameShadow Shadow = CCLoad.Load<GameShadow>("CharacterShadow" , parentTrans);
		CCPosition.Set_X(Shadow.transform, followTrans.position.x);
        CCPosition.Set_Z(Shadow.transform, followTrans.position.z);
        CCPosition.Set_Y(Shadow.transform, POSY);
		Shadow.SetFollowRootTrans (followTrans);
		Shadow.SetFollowRotateTrans (followTrans);

        return Shadow;
	}

    public void SetFollowRootTrans(Transform root)
    {
        mFollowRootTrans = root;
		// Keeps the shadow's current offset from the new root. Shadow at (0,0.01,0) and root at
		// (1,0.9,2) give (-1,-0.89,-2). The y part has no effect, because UpdatePosition always
		// overwrites pos.y.
		RootOffset = transform.position - mFollowRootTrans.position;
        transform.localScale = defaultScale;
    }
	
	public void SetFollowRotateTrans(Transform root)
    {
        mFollowRotateTrans = root;
    }
	
	public void InitSize(Vector3 size)
	{
		// Size (1,0.5,2) gives RootOffset (0.5,0.25,0) and scale (12,6,24). The y offset is later
		// overwritten.
		RootOffset =  new Vector3(size.x/2 , size.y/2 , 0);
		size *=12;
		transform.localScale = size;
	}

    public void SetScale(Vector3 scale)
    {
        transform.localScale = scale;
        defaultScale = scale;
    }
	
	public void InitSize(Bounds bounds )
	{
		MeshRenderer mesh = GetComponent<MeshRenderer>();
		Bounds bound = mesh.bounds;
		
		// Scales the shadow mesh to the given bounds in x and z, then doubles it. Bounds 2 wide
		// over a 1-wide mesh give x scale 4, and y ends up 2. This needs a MeshRenderer and a
		// follow root already set, and a mesh with zero width divides by zero.
		float scalex = bounds.size.x / bound.size.x;
		float scalez = bounds.size.z / bound.size.z;
		
		Vector3 scale = new Vector3(scalex , 1 , scalez );
		scale *=2;
		
		Vector3 boundsize = bounds.size;
		boundsize *=12;
		boundsize.y = 1;
		transform.localScale = scale;
		
		Vector3 size = bounds.size;
		// The offset is the bounds centre relative to the root, flattened to the ground plane.
		Vector3 offset = bounds.center - mFollowRootTrans.position;
		offset.y = 0;
		RootOffset = offset;
	}

    /// <summary>
    /// Unity also calls a method with this name in the editor when the component is reset.
    /// </summary>
    public void Reset()
    {
        m_offsetY = mOriginOffsetY;

    }
	
	void Update()
	{
		UpdatePosition();
	}

	public void ResetRootOffset()
	{
		transform.position = Vector3.zero;
		RootOffset = Vector3.zero;

        m_offsetY = mOriginOffsetY;
	}
	
	public void UpdatePosition()
	{
		// A destroyed target compares equal to null in Unity, so the shadow removes itself with
		// its character.
		if (mFollowRootTrans == null)
		{
			Destroy(gameObject);
			return ;	
		}
		
		Vector3 pos = mFollowRootTrans.position  + RootOffset;
		if (followY)
		{
			// With followY the shadow sits OffsetY above the root. Otherwise OffsetY is an
			// absolute world height.
			pos.y = mFollowRootTrans.position.y + m_offsetY;
		}
		else 
		{
			pos.y = m_offsetY;
		}
		
		transform.position = pos;
		

		if (mFollowRotateTrans != null)
		{
			if (loaclAngles != Vector3.zero)
			{
				transform.localEulerAngles = loaclAngles;
			}
			else
			{
				// Only yaw is copied, so the shadow stays flat when the target pitches or rolls.
				Quaternion rot = Quaternion.Euler(0, mFollowRotateTrans.eulerAngles.y, 0);
				transform.rotation = rot;
			}
			
		}
	}
}
