/*
 * Controls a pan whose skinned mesh is hidden at load with alpha set to 200/255. PlayFadeIn shows
 * the mesh, fades it to opaque and waits for the ready animation. PlayPour plays the pour clip
 * with a timed sound, and ShowPan makes the mesh visible and fully opaque at once.
 */
using UnityEngine;
using System.Collections;

public class CakeMeltPanControl : MonoBehaviour
{
    [SerializeField]
    SkinnedMeshRenderer m_Render;
    Animation m_Animaiton;
    void Awake()
    {
        CCTool.SetMaterialAlpha(m_Render.material, 200f / 255f);
        m_Render.gameObject.SetActive(false);
    }
    void Start()
    {
        m_Animaiton = GetComponent<Animation>();
    }

    public IEnumerator PlayFadeIn()
    {
        CCTool.SetMaterialAlpha(m_Render.material, 200f / 255f);
        m_Render.gameObject.SetActive(true);
        LeanTween.value(this.gameObject, (float percent) =>
        {
            CCTool.SetMaterialAlpha(m_Render.material, percent);
        }, 200f / 255f, 1, 1f);

        yield return m_Animaiton.WaitForPlay("ready");
    }
    public IEnumerator PlayPour()
    {
        m_Animaiton.Play("pour");
        var length = m_Animaiton.GetClipLength("pour");       
        // The pour sound starts 1.3 s in, and the second wait covers the rest of the clip, so the
        // coroutine lasts as long as the clip.
        yield return new WaitForSeconds(1.3f);
        CCSound.PlayTimedSound(GameAudioType.Cake_Stove_Pour, 2.9333334f);
        yield return new WaitForSeconds(length - 1.3f);
    }
    public void ShowPan()
    {
        m_Render.gameObject.SetActive(true);
        CCTool.SetMaterialAlpha(m_Render.material, 1);
    }
}
