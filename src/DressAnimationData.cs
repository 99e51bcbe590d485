/*
 * Gives the dress-scene character an alternating sequence of animations from GameData.Instance:
 * the standby clip, then one of six pose clips picked at random. Touch queries always return null.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale.Zenmenia;

public class DressAnimationData : ISceneAnimationData
{
    List<CCAnimationData> m_PoseData;
    CCAnimationData m_BasicData;

    int index;
    public DressAnimationData()
    {
        Init();
    }

    void Init()
    {
        GameData _GameData = GameData.Instance;
        m_BasicData = _GameData.CA_Dress_Standby;
        m_PoseData = new List<CCAnimationData>()
        {
            _GameData.CA_Dress_Pose01 , _GameData.CA_Dress_Pose02 , _GameData.CA_Dress_Pose03 ,
            _GameData.CA_Dress_Pose04 , _GameData.CA_Dress_Pose05 , _GameData.CA_Dress_Pose06
        };

    }

    public CCAnimationData GetNextAnimData()
    {
        // index starts at 0, so the calls alternate. The first call lowers it to -1 and returns
        // the standby clip. The second resets it to 0 and returns a random pose, and the cycle
        // repeats.
        if (index < 0)
        {
            index = 0;
            int randomIndex = UnityEngine.Random.Range(0, m_PoseData.Count);
            return m_PoseData[randomIndex];
        }
        else
        {
            index--;
            return m_BasicData;
        }
    }

    public CCAnimationData GetTouchData(CharacterPart part)
    {
        return null;
    }
}
