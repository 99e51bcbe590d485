/*
 * Drives a juice model whose Animation component and MegaPointCacheAnimator play clips of the same
 * names side by side. Automatic mode chains rotate_start into a looping rotate_loop. Manual mode,
 * after InitManaual, steps a child frame animation on each PlayByFrame call, drives the point
 * cache time from it and reports progress through GetPercent. InitColor swaps in recipe-specific
 * materials.
 */
using UnityEngine;
using TabTale.Zenmenia;

public class CakeJuiceWaterControl : MonoBehaviour
{
    [SerializeField]
    MegaPointCacheAnimator m_MegaControl;
    Animation m_Animation;
    MegaPointCache m_MegaCache;
    [SerializeField]
    public CCFrameAniamtion m_RotateAnimation;

    [SerializeField]
    SkinnedMeshRenderer m_SkinnedMeshRender;
    [SerializeField]
    MeshRenderer m_Meshrender;

    private void Awake()
    {
        m_Animation = GetComponent<Animation>();
        m_MegaCache = m_MegaControl.GetComponent<MegaPointCache>();
    }

    /// <summary>
    /// Starts rotate_start on the point cache only; the callback given to WaitForPlay then moves
    /// both players to rotate_loop together.
    /// </summary>
    public void PlayRotate()
    {
        m_MegaControl.PlayClip("rotate_start");
        StartCoroutine(m_Animation.WaitForPlay("rotate_start", delegate () {
            m_Animation.Play("rotate_loop");
            m_MegaControl.PlayClip("rotate_loop");
        }));
    }

    /// <summary>
    /// The end and pour clips start on both players at once, with no chaining.
    /// </summary>
    public void PlayRotateEnd()
    {
        m_MegaControl.PlayClip("rotate_end");
        m_Animation.Play("rotate_end");
    }

    public void PlayPour()
    {
        m_MegaControl.PlayClip("pour");
        m_Animation.Play("pour");
    }

    /// <summary>
    /// m_InManaualInit is true while the rotate_start callback is pending and m_ManaualInitFinished
    /// after it ran, so rotate_start starts at most once per InitManaual.
    /// </summary>
    bool m_InManaualInit;
    bool m_ManaualInitFinished;
    int m_ManualIndex = 0;
    int m_ManualCount = 150;

    public void InitManaual()
    {
        m_RotateAnimation = GetComponentInChildren<CCFrameAniamtion>();
        m_RotateAnimation.Init("rotate_loop", 1);
        m_InManaualInit = false;
        m_ManaualInitFinished = false;
        m_ManualIndex = 0;
    }

    public void PlayByFrame()
    {
        if (!m_ManaualInitFinished && !m_InManaualInit)
        {
            m_InManaualInit = true;
            m_MegaControl.PlayClip("rotate_start");
            StartCoroutine(m_Animation.WaitForPlay("rotate_start", delegate () {
                m_InManaualInit = false;
                m_ManaualInitFinished = true;
            }));
        }
        m_RotateAnimation.PlayByFrame();
        // The point cache follows the frame animation's time plus a fixed 2.4 instead of its own
        // clock.
        m_MegaCache.time = 2.4f + m_RotateAnimation.GetTime();
        m_ManualIndex++;
    }

    /// <summary>
    /// Not clamped: 75 PlayByFrame calls give 75/150 = 0.5, and 200 calls give about 1.33.
    /// </summary>
    public float GetPercent()
    {
        return ((float)m_ManualIndex) / ((float)m_ManualCount);
    }

    /// <summary>
    /// Only the two smoothie recipes change materials, and each call instantiates fresh copies from
    /// Resources; any other recipe keeps the current ones.
    /// </summary>
    public void InitColor()
    {
        if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_AppleKiwi)
        {
            m_SkinnedMeshRender.material = GameObject.Instantiate(Resources.Load<Material>("mat_green/juice_002_green"));
            Material[] mats = new Material[] {
            GameObject.Instantiate(Resources.Load<Material>("mat_green/fruit_juice_001_01_green")),
            GameObject.Instantiate(Resources.Load<Material>("mat_green/fruit_juice_001_green"))};
            m_Meshrender.materials = mats;
        }
        else if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_MangoBanana)
        {
            m_SkinnedMeshRender.material = GameObject.Instantiate(Resources.Load<Material>("mat_yellow/juice_002_yellow"));
            Material[] mats = new Material[] {
            GameObject.Instantiate(Resources.Load<Material>("mat_yellow/fruit_juice_001_01_yellow")),
            GameObject.Instantiate(Resources.Load<Material>("mat_yellow/fruit_juice_001_yellow"))};
            m_Meshrender.materials = mats;
        }
    }
}
