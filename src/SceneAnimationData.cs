/*
 * Animation data source that fills its clip lists from the GameData singleton when constructed and
 * always returns the first basic clip, the stand-by one, as the next animation.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using UnityEngine;

public class SceneAnimationData : ISceneAnimationData
{
	#region implement ISceneAnimationData Interface

	List<CCAnimationData> m_basicData;
	List<CCAnimationData> m_PoseData;


	public SceneAnimationData()
	{
		Init();
	}


	void Init()
	{
		TabTale.Zenmenia.GameData gameData = TabTale.Zenmenia.GameData.Instance;

		m_basicData = new List<CCAnimationData>()
		{
			gameData.CA_Basic_Standby,
		};

		m_PoseData = new List<CCAnimationData>
		{
			gameData.CA_Basic_Pose_01,
			gameData.CA_Basic_Pose_02,
			gameData.CA_Basic_Pose_03,
		};
	}

	int random_count;

	public CCAnimationData GetNextAnimData ()
	{
		return m_basicData[0];
	}
	/// <summary>
	/// No touch animation is provided; null is returned for every part.
	/// </summary>
	public CCAnimationData GetTouchData(CharacterTouchPart part)
	{
		return null;
	}


	#endregion
}
