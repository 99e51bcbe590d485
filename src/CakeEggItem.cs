/*
 * An egg that is cracked by hits and then poured. The caller sets the start and end positions with
 * SetEndPos, then runs PlayHit for each hit. With the default m_Index of 2, the first hit plays
 * "hit_03" and finishes cracking, moving the egg to its end position. Any other resulting index
 * returns it to the start. InHit is true while a hit runs. PlayPour plays the pour animation and
 * sounds, moves the camera to m_CameraPour, and finally deactivates the collider object.
 */
using System.Collections;
using TabTale;
using UnityEngine;

public class CakeEggItem : MonoBehaviour
{
    [SerializeField] private Collider m_Collider;

    [SerializeField] private GameObject m_Shadow;

    [SerializeField] private Transform m_CameraPour;
    
    private Vector3 m_StartPos;
    private Vector3 m_EndPos;

    /// <summary>
    /// PlayHit increments this before use, and the egg cracks when it reaches 3. Starting at 0
    /// would take three hits: hit_01, hit_02, hit_03.
    /// </summary>
    public int m_Index = 2;

    private Animation m_Animation;

    public bool InHit;


    public GameObject Collider
    {
        get { return m_Collider.gameObject; }
    }


    public static CakeEggItem Create(Transform parent)
    {
        return CCLoad.Load<CakeEggItem>("egg/cake_egg", parent);
    }

    public void Hide()
    {
        m_Shadow.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    void Start()
    {
        m_Animation = GetComponentInChildren<Animation>();
    }

    public bool GetTouchEnable()
    {
        if (m_Collider != null && CCCollider.IsTouchCollider(Camera.main, m_Collider))
        {
            return true;
        }
        return false;
    }

    public void SetEndPos(Vector3 start, Vector3 pos)
    {
        m_StartPos = start;
        m_EndPos = pos;
        // Only stores the positions, and shrinks the shadow to nothing over 0.15 s.
        LeanTween.scale(m_Shadow, Vector3.zero, 0.15f);
    }

    public IEnumerator PlayHit()
    {
        m_Index++;
        InHit = true;
        // The camera and the egg move together over 0.2 s. The wait below lets both arrive before
        // the sound and animation.
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.057f, 0.209f, -0.2f),
            new Vector3(9.58f, 180, 0), 0.2f, null, LeanTweenType.linear));
        CCAction.MoveLocal(gameObject, new Vector3(-0.1338f, 0.1039f, -0.005f), 0.2f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.2f); //Sound
        CCSound.Play(GameAudioType.Cake_Egg_Hit);
        // D2 pads the index. For example, 3 gives "hit_03".
        m_Animation.Play(string.Format("hit_{0:D2}", m_Index));

        if (m_Index == 3)
        {
            CCAction.MoveLocal(gameObject, m_EndPos, 0.5f, LeanTweenType.linear);
            CCAction.RotateTo(gameObject, new Vector3(-90, 0, 0), 0.5f, LeanTweenType.linear);
            // Yielding on the camera move keeps InHit true until the 0.5 s move to the pour view
            // ends.
            yield return CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-0.952f, 0.481f, -0.232f),
                new Vector3(37.285f, 180, 0), 0.5f, null, LeanTweenType.linear);
        }
        else
        {
            StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.02f, 0.229f, -0.152f),
                new Vector3(9.58f, 180, 0), 0.2f, null, LeanTweenType.linear));
            CCAction.MoveLocal(gameObject, m_StartPos, 0.2f, LeanTweenType.linear);

            // Waits slightly longer than the 0.2 s return tweens before clearing InHit.
            yield return new WaitForSeconds(0.25f);
        }
        InHit = false;
    }


    public IEnumerator PlayPour()
    {
        CCSound.Play(GameAudioType.Cake_Egg_Open);
        CCSound.Play(GameAudioType.Cake_Egg_Pour);

        m_Animation.Play("pour");

        float length = m_Animation.GetClipLength("pour");

        yield return new WaitForSeconds(0.3f);

     

        // Waits for the 0.8 s eased camera move to the pour viewpoint.
        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraPour, 0.8f, null, LeanTweenType.easeOutSine);

        yield return new WaitForSeconds(0.2f);

        m_Collider.gameObject.SetActive(false);

    }
}
