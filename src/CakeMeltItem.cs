/*
 * Tracks touches on its collider. When played, it runs a start animation queued into a loop and
 * fades its meshes in; FadeOut sinks it and fades it to transparent. Callers count touches with
 * AddTouch and ClearTouch and test them with GetTouchCountEnable.
 */
using UnityEngine;

public class CakeMeltItem : MonoBehaviour
{
    Animation m_Aniamton;
    Collider m_Collider;
    bool m_InPlay = false;
    int m_TouchCount = 0;
    int m_MaxCount = 5;
    public bool InPlay()
    {
        return m_InPlay;
    }
    void Awake()
    {
        m_Aniamton = GetComponent<Animation>();
        m_Collider = GetComponentInChildren<Collider>();
    }
    public bool GetTouchEnable()
    {
        return CCCollider.GetHitEnable(m_Collider, Input.mousePosition);
    }
    public void AddTouch()
    {
        m_TouchCount++;
    }
    public void ClearTouch()
    {
        m_TouchCount = 0;
    }

    public bool GetTouchCountEnable()
    {
        // Becomes true only after more than five touches, so the sixth AddTouch enables it.
        return m_TouchCount > m_MaxCount;
    }

    public void Play()
    {
        // Play takes effect once; m_InPlay is not cleared anywhere here, so later calls do
        // nothing.
        if (m_InPlay)
            return;
        m_InPlay = true;
        m_Aniamton.Play("start");
        m_Aniamton.PlayQueued("loop");
        var mesh = GetComponentsInChildren<MeshRenderer>();
        LeanTween.value(this.gameObject, (float percent) =>
        {
            foreach (var item in mesh)
            {
                CCTool.SetMaterialAlpha(item.material, percent);
            }
        }, 0, 1, 1f);
    }
    public void FadeOut()
    {
        // Sinks to local y -0.004 while alpha tweens from 1 to 0 over the same 0.3 s.
        LeanTween.moveLocalY(this.gameObject, -0.004f, 0.3f);

        var mesh = GetComponentsInChildren<MeshRenderer>();
        LeanTween.value(this.gameObject, (float percent) =>
        {
            foreach (var item in mesh)
            {
                CCTool.SetMaterialAlpha(item.material, percent);
            }
        }, 1, 0, 0.3f);
    }
}
