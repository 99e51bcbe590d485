/*
 * Slides a mask from startPos to endPos over moveTotalTime, then hides it. While it moves, it
 * raises the render queue of the mask and the target's renderers.
 */
using UnityEngine;

public class VenueMaskMove : MonoBehaviour
{
    public Vector3 startPos;

    public Vector3 endPos;

    public float moveTotalTime = 1f;

    private float m_MoveTime;

    private bool m_IsMoving;

    public GameObject target;

    public GameObject effect;

    private Renderer m_MaskRenderer;

    private Renderer[] m_TargetRenderers;

    // Use this for initialization
    void Start ()
    {
        m_MaskRenderer = GetComponent<Renderer>();
        m_TargetRenderers = target.GetComponentsInChildren<Renderer>(true);

        // Adds 4000 to the render queue of the mask and every target renderer, including inactive
        // children. Update subtracts the same amount when the move ends.
        ChangeRenderQueue(4000);
        
        m_MoveTime = 0f;
        m_IsMoving = true;
    }
	
	// Update is called once per frame
	void Update () {
        if (m_IsMoving)
        {
            m_MoveTime += Time.deltaTime;
            // Lerp clamps t to 1, so a frame overshooting the total time still lands on endPos.
            // With moveTotalTime 1, at 0.5 seconds the mask is halfway.
            this.transform.localPosition = Vector3.Lerp(startPos, endPos, m_MoveTime / moveTotalTime);
            if (m_MoveTime >= moveTotalTime)
            {
                ChangeRenderQueue(-4000);

                m_IsMoving = false;
                gameObject.SetActive(false);
            }
        }
	}

    private void ChangeRenderQueue(int value)
    {
        m_MaskRenderer.material.renderQueue += value;
        for(int i = 0; i < m_TargetRenderers.Length; i++)
        {
            m_TargetRenderers[i].material.renderQueue += value;
        }
    }
}
