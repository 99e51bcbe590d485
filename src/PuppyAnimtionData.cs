/*
 * Gives a puppy its idle animations: the constructor loads a standby clip and two puppy poses from
 * GameData, and GetNextAnimData alternates between them.
 */
using System.Collections.Generic;
using UnityEngine;

// custom
using TabTale.Zenmenia;

public class PuppyAnimtionData : ISceneAnimationData
{
	CCAnimationData m_basicData;
	List<CCAnimationData> m_PoseData;
	private CCAnimationData m_lastData;
	private int random_count;

	public PuppyAnimtionData()
	{
		Init ();
	}



	void Init()
	{
		GameData _gameData = GameData.Instance;

		m_basicData = _gameData.CA_Baby_Standby;

		m_PoseData = new List<CCAnimationData> ();
		m_PoseData.Add (_gameData.CA_Puppy_Pose01);
		m_PoseData.Add (_gameData.CA_Puppy_Pose02);
	}



	public CCAnimationData GetNextAnimData()
	{
		// Starting from 0, the calls return standby (count -1), then a pose (count 0), and so on.
		if (random_count < 0)
		{
			random_count = 0;
			// With two poses and an exclusive upper bound, the index is 0 or 1.
			int index = Random.Range(0, m_PoseData.Count);
			return m_PoseData[index];
		}
		else
		{
			random_count--;
			return m_basicData;
		}
	}

	public CCAnimationData GetTouchData(CharacterPart part)
	{
		return null;
	}
}
