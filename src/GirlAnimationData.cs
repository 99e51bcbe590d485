/*
 * Supplies the idle animation clips for a dressed character, mostly the standby clip with a
 * randomly chosen pose clip at intervals. All clips are read from the GameData singleton once, in
 * the constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class GirlAnimationData : ISceneAnimationData
{
    private CCAnimationData m_basicData;
    private List<CCAnimationData> m_PoseData;
    private CCAnimationData m_lastData;

    int random_count = 0;
    int index = 0;

    public GirlAnimationData()
    {
        Init();
    }

    private void Init()
    {
        TabTale.Zenmenia.GameData data = TabTale.Zenmenia.GameData.Instance;
        m_basicData = data.CA_Dress_Standby;
        m_PoseData = new List<CCAnimationData>
        { 
            data.CA_Dress_Pose03,
            data.CA_Dress_Pose04,
            data.CA_Dress_Pose05,
        };
    }

    /// <summary>
    /// index starts at 0, so the calls return: standby, pose, standby, standby, standby, pose, and
    /// so on. After each pose the index is reset to 2, which gives three standby clips between
    /// poses.
    /// </summary>
    public CCAnimationData GetNextAnimData()
    {
        if (index < 0)
        {
            index = 2;
            int pose_index = Random.Range(0, m_PoseData.Count);
            return m_PoseData[pose_index];
        }
        index--;

        return m_basicData;

    }

    /// <summary>
    /// Touches get no reaction: null is returned for every part.
    /// </summary>
    public CCAnimationData GetTouchData(CharacterPart part)
    {
        return null;
    }
}
