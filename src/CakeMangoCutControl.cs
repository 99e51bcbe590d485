/*
 * Runs a fruit-slicing step in two stages, cut then push, plus a helper that scrubs an animation
 * clip under the player's control. Start turns the fruit and moves the camera, then drops the
 * knife into place and enables cutting. Each knife cut splits every remaining piece along the cut
 * plane; the split callback then lays the pieces out for the next cut, depending on the cut count,
 * and moves the knife and plane. After six cuts the pieces become physics bodies and drags go to
 * the push control, whose finish raises the step-finished signal with Mango_Peel and destroys this
 * object.
 */
using UnityEngine;
using System;
using System.Collections;
using TabTale;
using TabTale.Zenmenia;
using strange.extensions.signal.impl;

/// <summary>
/// Plays a clip one sampled frame per call at an assumed 30 frames per second, then finishes the
/// rest automatically after enough manual frames or a fast downward drag.
/// </summary>
public class CakeMangoAnimation
{
	private Animation m_Animation;
	private AnimationClip m_Clip;

	private int m_Frame;
	private int m_MaxFrame;
	private float m_Anilength;
	private bool m_Finished;
	public System.Action onFinished = ()=>{};
	public CakeMangoAnimation()
	{
	}
	public void Init(Animation ani,AnimationClip clip)
	{
		m_Animation = ani;
		m_Clip = clip;
		m_Frame = 0;
		m_Anilength = clip.length;
		// Example: a 2-second clip gives 60 frames, and frame 15 samples at 15/60 × 2 = 0.5 s.
		m_MaxFrame = (int)(m_Anilength * 30);
	}
	public bool IsFinished
	{
		get{ return m_Finished;}
	}
	public void PlayAnimation()
	{
		if(m_Finished)
		{
			return;
		}
		CCSound.Play(m_Animation.gameObject,GameAudioType.Cake_Fruit_Peel_Normal,false);
		float time = ((float)m_Frame / (float)m_MaxFrame) * m_Anilength;
		m_Clip.SampleAnimation(m_Animation.gameObject, time);
		m_Frame++;

		// From the 11th manual call on, the rest plays by itself. Repeated calls start nothing
		// new, because PlayAll sets m_Finished and this method then returns early.
		if(m_Frame > 10)
		{
			GameMainController.Instance.StartCoroutine (PlayAll ());
		}
	}

	/// <summary>
	/// Samples up to and including the last frame, whose time equals the clip length, then calls
	/// onFinished once.
	/// </summary>
	public IEnumerator PlayAll()
	{
		if(m_Finished)
		{
			yield break;
		}
		m_Finished = true;
		while(true)
		{
			float time = ((float)m_Frame / (float)m_MaxFrame) * m_Anilength;
			m_Clip.SampleAnimation(m_Animation.gameObject, time);
			m_Frame ++ ;
			if (m_Frame > m_MaxFrame)
			{
				onFinished ();
				break;
			}
			yield return new WaitForEndOfFrame ();
		}
	}
	private float m_Time;
	private float m_pos_y;
	public void SetDragStartPostion(float time,float pos)
	{
		m_Time = time;
		m_pos_y = pos;
	}
	/// <summary>
	/// Only a decrease in pos counts. Auto-play needs a drop over 40 at a rate over 500 per unit
	/// time, e.g. 60 over 0.1 gives 600.
	/// </summary>
	public void CheckSpeed(float time,float pos)
	{
		if(m_pos_y < pos)
		{
			return;
		}
		string s = string.Empty;
		s += "offset = " + (m_pos_y - pos)+" ";
		s += "speed = " + ((m_pos_y - pos) / (time - m_Time));
		if ((m_pos_y - pos) > 40 && (m_pos_y - pos) / (time - m_Time) > 500)
		{
			GameMainController.Instance.StartCoroutine (PlayAll ());
		}
	}
}

/// <summary>
/// Cake mango cut control.
/// </summary>
public class CakeMangoCutControl : CCDragGameView
{
	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal{ get; set;}

	[SerializeField]private CakeKiwiPushControl m_Push;
	[SerializeField]private Transform m_CutPlane;
	[SerializeField]private GameObject m_RotateRoot;
	[SerializeField]private CakeKnifeControl m_KnifeControl;
	private int m_CutCount;
	private bool m_InRotate = false;
	private System.Collections.Generic.List<GameObject> m_MoveList;
	private FruitCutStep m_Step;
    public static CakeMangoCutControl Create()
	{
		CakeMangoCutControl control = CCLoad.Load<CakeMangoCutControl> ("cake_mango_cut");
        return control;
	}
	protected override void Awake()
	{
		base.Awake ();
	}
	protected override void Start()
	{
		base.Start();
		m_MoveList = new System.Collections.Generic.List<GameObject> ();
		ShatterTool shatter = GetComponentInChildren<ShatterTool> ();
		shatter.onPost = OnCutPost;
		LeanTween.rotateAround (shatter.gameObject, Vector3.left, 90, 0.5f);
		StartCoroutine(shatter.gameObject.MoveGameobject(new Vector3(-0.013f,0.034f,0f),0.8f));
		// Cutting is only enabled after the camera move, through InitKnife.
		StartCoroutine(Camera.main.gameObject.MoveGameobject(new Vector3(-1.65f,0.332f,-0.441f),new Vector3(49.05702f,180f,0f),0.8f,()=>
			{
				InitKnife();
			}));
	}
	private void InitKnife()
	{
		m_KnifeControl.Init ();
		m_KnifeControl.onCut = OnCut;
		m_KnifeControl.transform.AddLocal_Y (0.1f);
		m_KnifeControl.gameObject.SetActive (true);
		// The knife drops from 0.1 above its rest height, and the step becomes Cut only when it
		// lands, so earlier drags are ignored.
		LeanTween.moveLocalY (m_KnifeControl.gameObject, 0f, 0.33f).setOnComplete (()=>
			{
				m_Step = FruitCutStep.Cut;
			});
	}
	protected override void OnDrag(DragGesture pDragGesture)
	{
		if(m_Step == FruitCutStep.Cut)
		{
			// m_InRotate blocks knife drags while pieces and the knife are being rearranged
			// between cuts.
			if(m_InRotate)
			{
				return;
			}
			m_KnifeControl.OnDrag (pDragGesture);
		}
		else if(m_Step == FruitCutStep.Push)
		{
			m_Push.OnDrag (pDragGesture);
		}
	}
	private void OnCut()
	{
		m_CutCount++;
		Cut ();
		// From the third cut, stored pieces shift slightly along local Z, and the two newest get a
		// small random turn of up to 5 degrees.
		if(m_CutCount >= 3)
		{
			foreach(GameObject obj in m_MoveList)
			{
				if(obj != null)
				{
					obj.transform.AddLocal_Z (-0.002f);
				}
			}
			int s = m_MoveList.Count;
			LeanTween.rotateAround (m_MoveList[s-2], Vector3.up, UnityEngine.Random.Range(-5f,5f), 0.2f);
			LeanTween.rotateAround (m_MoveList[s-1], Vector3.up, UnityEngine.Random.Range(-5f,5f), 0.2f);
		}

		// The sixth cut ends cutting and hands control to the push stage.
		if(m_CutCount == 6)
		{
			InitPush ();
		}
	}

	private ShatterTool GetShatter(Vector3 pos)
	{
		RaycastHit hit;
		Physics.Raycast(pos,Vector3.down,out hit,1);
		if(hit.collider == null)
		{
			return null;
		}
		return hit.collider.GetComponent<ShatterTool>();
	}
	private void Cut()
	{
		ShatterTool[] shatters = m_RotateRoot.GetComponentsInChildren<ShatterTool> ();
		foreach (ShatterTool shatter in shatters)
		{
			// Pieces in m_MoveList are set aside and never split again.
			if(m_MoveList.Contains(shatter.gameObject))
			{
				continue;
			}
			shatter.TestSplit (new Plane (m_CutPlane.right, m_CutPlane.position));
		}
	}

	private void PlayEnd()
	{
		this.RemoveListeners ();
		m_FinishedSingal.Dispatch (CakeStep.Mango_Peel);
		Destroy (this.gameObject);
	}
	private void InitPush()
	{
		m_Step = FruitCutStep.Push;
		// Convex colliders, no constraints, gravity and non-kinematic bodies hand every piece over
		// to physics for the push stage.
		ShatterTool[] shatters = m_RotateRoot.GetComponentsInChildren<ShatterTool> ();
		foreach(ShatterTool shatter in shatters)
		{
			MeshCollider collider = shatter.GetComponent<MeshCollider> ();
			collider.convex = true;
			Rigidbody rigidbody = shatter.GetComponent<Rigidbody> ();
			rigidbody.constraints = RigidbodyConstraints.None;
			rigidbody.useGravity = true;
			rigidbody.isKinematic = false;
		}
		m_KnifeControl.SetFinished ();
		m_Push.Init ();
		m_Push.onFinished = PlayEnd;
	}
	private void OnCutPost(GameObject[] array)
	{
		// Branches on the cut count at the time the split reports, so the layout follows the cut
		// just made.
		if(m_CutCount == 1)
		{
			StartCoroutine (MoveCut_01 (array));
		}
		else if(m_CutCount == 2)
		{
			StartCoroutine (MoveCut_02 (array));
		}
		else if(m_CutCount >= 3)
		{
			StartCoroutine (MoveCut_03(array));
		}
	}
	/// <summary>
	/// First cut: the right half slides off and is destroyed, and the left half is turned 90
	/// degrees and repositioned. Only the left keeps a split callback.
	/// </summary>
	private IEnumerator MoveCut_01(GameObject[] array)
	{
		m_InRotate = true;
		GameObject left = array [0];
		GameObject right = array [1];
		left.name = "left";
		right.name = "right";
		left.GetComponent<ShatterTool> ().onPost = OnCutPost;
		LeanTween.moveLocalX (right, -0.3f, 0.5f).setOnComplete (()=>
		{
			Destroy (right);
		});
		LeanTween.rotateAround (left, Vector3.forward, 90, 0.5f);
		LeanTween.moveLocal (left, new Vector3 (-0.017f, 0f, -0.0085f), 0.5f);
		yield return new WaitForSeconds (0.5f);
		m_InRotate = false;
	}

	/// <summary>
	/// Second cut: both halves go under a new root that turns 90 degrees about the vertical axis,
	/// and the knife moves aside. The cut plane moves to the knife only after both waits (0.8 s),
	/// when the knife has arrived.
	/// </summary>
	private IEnumerator MoveCut_02(GameObject[] array)
	{
		GameObject left = array [0];
		GameObject right = array [1];
		left.name = "left";
		right.name = "right";
		left.transform.AddLocal_X (0.002f);
		right.transform.AddLocal_X (-0.002f);
		left.GetComponent<ShatterTool> ().onPost = OnCutPost;
		right.GetComponent<ShatterTool> ().onPost = OnCutPost;
		GameObject root = new GameObject ("root_01");
		root.transform.parent = m_RotateRoot.transform;
		root.transform.localPosition = new Vector3 (0.015f, 0f, 0f);
		left.transform.parent = root.transform;
		right.transform.parent = root.transform;
		LeanTween.rotateAround (root, Vector3.up, 90f, 0.5f);
		LeanTween.moveLocal (m_KnifeControl.gameObject, new Vector3 (-0.02f, 0f, 0f), 0.3f);
		m_InRotate = true;
		yield return new WaitForSeconds (0.5f);
		yield return new WaitForSeconds (0.3f);
		m_CutPlane.position = m_KnifeControl.transform.position;
		m_InRotate = false;
	}
	/// <summary>
	/// Cuts three to five: the right slice goes into m_MoveList and the left stays cuttable. The
	/// knife then steps to the next x position, and the plane follows it after the 0.3 s move.
	/// </summary>
	private IEnumerator MoveCut_03(GameObject[] array)
	{
		m_InRotate = true;
		GameObject left = array [0];
		left.GetComponent<ShatterTool> ().onPost = OnCutPost;
		GameObject right = array [1];
		m_MoveList.Add (right);
		// Example: cut 4 names the pieces left_04 and right_04.
		left.name = string.Format("left_{0:D2}",m_CutCount);
		right.name = string.Format("right_{0:D2}",m_CutCount);
		left.GetComponent<ShatterTool> ().onPost = OnCutPost;
		if(m_CutCount == 3)
		{
			float x = -0.0066666678f;
			LeanTween.moveLocal (m_KnifeControl.gameObject, new Vector3 (x, 0f, 0f), 0.3f);
		}
		else if(m_CutCount == 4)
		{
			float x = 0.006666666f;
			LeanTween.moveLocal (m_KnifeControl.gameObject, new Vector3 (x, 0f, 0f), 0.3f);
		}
		else if(m_CutCount == 5)
		{
			LeanTween.moveLocal (m_KnifeControl.gameObject, new Vector3 (0.022f, 0f, 0f), 0.3f);
		}
		yield return new WaitForSeconds (0.3f);
		m_CutPlane.position = m_KnifeControl.transform.position;
		m_InRotate = false;
	}
}
