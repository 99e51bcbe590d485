/*
 * Plays a character's animations through its Animator. PlayAnimation starts a state with its
 * sound; when a state that does not loop has run its clip's length and auto switching is on, the
 * next animation comes from the scene's ISceneAnimationData, so a character cycles between standby
 * and poses. A state with no clip in the controller has no length and does not switch.
 */
using System.Collections;
using UnityEngine;

public class CCCharacterAnimation : MonoBehaviour
{
    private Animator m_Animator;
    private ISceneAnimationData m_AnimData;
    private CCAnimationData m_CurrAnimData;
    private bool m_AutoSwitch;
    private bool m_SoundEnable = true;
    private Coroutine m_WaitEnd;

    public CCAnimationData CurrAnimData
    {
        get { return m_CurrAnimData; }
    }

    private Animator animator
    {
        get
        {
            if (m_Animator == null)
            {
                m_Animator = GetComponent<Animator>();
            }
            return m_Animator;
        }
    }

    /// <summary>
    /// Loads the controller by its name under Resources, e.g. "KimAnim".
    /// </summary>
    public void SetAnimatorController(string pName)
    {
        RuntimeAnimatorController controller = Resources.Load<RuntimeAnimatorController>(pName);
        if (controller == null)
        {
            Debug.LogError("CCCharacterAnimation: " + pName + " is null");
        }
        if (animator != null)
        {
            animator.runtimeAnimatorController = controller;
        }
    }

    public void SetAnimationData(ISceneAnimationData pData)
    {
        m_AnimData = pData;
    }

    public void SetAutoSwithEnable(bool pEnable)
    {
        m_AutoSwitch = pEnable;
    }

    public void SwitchAnimation()
    {
        if (m_AnimData != null)
        {
            PlayAnimation(m_AnimData.GetNextAnimData());
        }
    }

    /// <summary>
    /// A touch on any part moves the character on to its next animation.
    /// </summary>
    public void PlayTouch(CharacterTouchPart pPart)
    {
        SwitchAnimation();
    }

    public void PlayAnimation(CCAnimationData pData)
    {
        if (pData == null)
        {
            return;
        }
        Stop();
        m_CurrAnimData = pData;
        if (animator != null)
        {
            animator.Play(pData.name);
        }
        if (m_SoundEnable && !string.IsNullOrEmpty(pData.sound))
        {
            CCSound.Play(gameObject, pData.sound);
        }
        if (pData.wrapMode != WrapMode.Loop)
        {
            m_WaitEnd = StartCoroutine(WaitAnimationEnd(GetAnimatinClipLength(pData)));
        }
    }

    private IEnumerator WaitAnimationEnd(float pLength)
    {
        if (pLength <= 0f)
        {
            yield break;
        }
        yield return new WaitForSeconds(pLength);
        m_WaitEnd = null;
        if (m_AutoSwitch)
        {
            SwitchAnimation();
        }
    }

    /// <summary>
    /// The length of the clip named like the data's state, 0 when the controller has none.
    /// </summary>
    public float GetAnimatinClipLength(CCAnimationData pData)
    {
        if (pData == null || animator == null || animator.runtimeAnimatorController == null)
        {
            return 0f;
        }
        foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip != null && clip.name == pData.name)
            {
                return clip.length;
            }
        }
        return 0f;
    }

    /// <summary>
    /// Ends the current animation's wait and sound; auto switching resumes with the next play.
    /// </summary>
    public void Stop()
    {
        if (m_WaitEnd != null)
        {
            StopCoroutine(m_WaitEnd);
            m_WaitEnd = null;
        }
        m_CurrAnimData = null;
        SetStopSound();
    }

    public void SetSoundEnable(bool pEnable)
    {
        m_SoundEnable = pEnable;
        if (!pEnable)
        {
            SetStopSound();
        }
    }

    public void SetStopSound()
    {
        CCSound.Stop(gameObject);
    }
}
