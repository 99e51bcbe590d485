/*
 * Scrubs an Animation clip one frame at a time under player control, then plays the rest by itself
 * and calls onFinished. Each PlayAnimation call advances one frame, at 30 frames per second of
 * clip. After 16 frames, or after a fast enough swipe measured by CheckSpeed against the start
 * stored by SetDragStartPostion, the PlayAll coroutine runs to the last frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeKiwiAnimation : MonoBehaviour
{
    public int index;
    public Action onFinished = () => { };
    [HideInInspector]
    public float m_TouchHeight;

    Animation m_Animation;
    int m_Frame;
    int m_MaxFrame;
    float m_Anilength;
    bool m_Finished = false;

    private float m_Time;         //手势开始滑动的时间
    private float m_pos_y;        //手势开始滑动的点y坐标
    
    void Start()
    {
        this.Init();
    }
    public bool IsFinished
    {
        get {  return m_Finished; }
    }
    void Init()
    {
        this.m_Animation = this.GetComponent<Animation>();
        this.m_Frame = 0;
        this.m_Anilength = m_Animation.clip.length;
        // At 30 samples per second, a 2-second clip gives 60 frames.
        this.m_MaxFrame = (int)(m_Anilength * 30) ;
    }
    public void PlayAnimation()
    {    
        if (m_Finished) return;
      
        // Maps the frame to a time: frame 15 of 60 in a 2-second clip samples 0.5 s.
        float time = (float)m_Frame / (float)m_MaxFrame* m_Anilength;
        m_Animation.clip.SampleAnimation(m_Animation.gameObject, time);
        m_Frame++;

        if(m_Frame>15)
        {
            StartCoroutine(PlayAll());
        }
    }

    public IEnumerator PlayAll()
    {
        // m_Finished is set before the loop, so a second call returns at once and the ending runs
        // only once.
        if(m_Finished)               
            yield break; 
          
        m_Finished = true;
        while (true)
        {
            float time = (float)m_Frame / (float)m_MaxFrame* m_Anilength;
            m_Animation.clip.SampleAnimation(m_Animation.gameObject, time);
            m_Frame++;
            if (m_Frame > m_MaxFrame)
            {
                onFinished();
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
    public void SetDragStartPostion(float time,float pos)
    {
        this.m_Time = time;
        this.m_pos_y = pos ;
    }
    //当移动速度大于500像素每秒就跳过了  刷的一下
    public void CheckSpeed(float time, float pos)
    {

        // Moves where pos has risen above the stored start value are ignored.
        if (m_pos_y < pos) return;
        string _debug = string.Empty;
        _debug += "offset = " + (m_pos_y - pos) + " ";
        _debug += "speed = " + (m_pos_y - pos) / (time - m_Time);

        // Needs more than 80 units of travel and more than 500 units per second; 100 units in 0.1
        // s gives 1000 and triggers PlayAll.
        if ((m_pos_y - pos)>80 && (m_pos_y - pos) / (time-m_Time)> 500)
        {
            StartCoroutine(PlayAll());
        }
    }


}
