/*
 * Flipbook that steps the Image on this object through spriteList at framesPerSecond. It uses
 * either smoothed game time or real time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpriteTest:MonoBehaviour
{
    public List<Sprite> spriteList;
    private Sprite mSprite;
    private int initIndex;
    private int maxIndex;
    public int framesPerSecond = 0;
    public bool IsRealTime = false;
    public bool mSnap = true;
    protected float mDelta = 0f;
    private int mIndex;
    float mStartTime;
    void Start()
    {
        if (mSprite == null)
        {
            mSprite = this.GetComponent<Image>().sprite;
        }
        initIndex = 0;
        maxIndex = spriteList.Count;
        if (IsRealTime)
        {
            mStartTime = Time.realtimeSinceStartup;
        }
    }

    void OnApplicationPause(bool paused)
    {
        // When the app resumes, the start time is reset so the pause is not counted as one huge
        // delta in real-time mode.
        if (!paused)
            mStartTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        // Animates only with two or more sprites and a positive framesPerSecond; framesPerSecond
        // defaults to 0, so nothing moves until it is set.
        if (spriteList.Count > 1 && Application.isPlaying && framesPerSecond > 0)
        {
            if (IsRealTime)
            {
                mDelta += (Time.realtimeSinceStartup - mStartTime);
                mStartTime = Time.realtimeSinceStartup;
            }

            else 
                mDelta += Time.smoothDeltaTime;
            float rate = 1f / framesPerSecond;
            // Advances at most one frame per Update and keeps the remainder. At 10 fps the rate is
            // 0.1; with mDelta at 0.25, one frame advances and 0.15 carries over.
            if (rate < mDelta)
            {
                mDelta = (rate > 0f) ? mDelta - rate : 0f;
                // mIndex starts at 0, so the first change shows spriteList[1], and the index wraps
                // back to 0 after the last sprite.
                if (++mIndex >= spriteList.Count)
                {
                    mIndex = 0;
                }
                this.GetComponent<Image>().sprite = spriteList[mIndex];
                if (mSnap)
                {
                    // When mSnap is true, the Image is resized to each sprite's pixel size.
                    this.GetComponent<Image>().SetNativeSize();
                }
            }

        }
    }



}
