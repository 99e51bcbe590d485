/*
 * Steps an Animation clip by hand instead of letting it play: each PlayByFrame call samples the
 * clip at a time taken from a frame counter. Init picks the clip and the frame count, and
 * GetPercent and GetTime report progress from that same counter.
 */
using UnityEngine;
using System;

public class CCFrameAniamtion : MonoBehaviour
{
    public Action onFinished = () => { };

    public Animation Animation { get { return m_Animation; } }

    Animation m_Animation;
    AnimationClip m_Clip;
    int m_Frame;
    int m_MaxFrame;
    float m_Anilength;

    void Start()
    {
        if (m_Animation == null)
        {
            Init();
        }
    }

    public void Init(string animation_name = null, float speed = 1f)
    {
        m_Animation = GetComponent<Animation>();
        if (m_Animation == null)
        {
            Debug.LogError(this.name + " doesn't containt [CCFrameAniamtion]");
            return;
        }
        m_Animation.GetClipCount();
        if (string.IsNullOrEmpty(animation_name))
        {
            m_Clip = m_Animation.clip;
        }
        else
        {
            m_Clip = m_Animation.GetClip(animation_name);
        }
        m_Frame = 0;
        m_Anilength = m_Clip.length;
        // The frame count assumes 30 per second scaled by speed, so a 2-second clip at speed 1
        // gives 60 frames and at speed 0.5 gives 30.
        m_MaxFrame = (int)(m_Anilength * 30f * speed);
    }

    public void PlayByFrame()
    {
        if (m_Frame > m_MaxFrame)
        {
            m_Frame = m_Frame % m_MaxFrame;
        }
        // With 60 frames on a 2-second clip, frame 30 samples the clip at 1.0 seconds.
        float anipos = (float)m_Frame / m_MaxFrame * m_Anilength;
        m_Clip.SampleAnimation(m_Animation.gameObject, anipos);
        m_Frame++;
        // The callback fires right after the last frame is sampled. With 60 frames the counter is
        // then 61, and the next call wraps it to 1.
        if (m_Frame > m_MaxFrame)
        {
            onFinished();
        }
    }

    public float GetPercent()
    {
        if (m_MaxFrame == 0)
        {
            return 0f;
        }
        return (float)m_Frame / m_MaxFrame;
    }

    public float GetTime()
    {
        return (float)m_Frame / m_MaxFrame * m_Anilength;
    }
}
