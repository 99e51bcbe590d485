/*
 * Animation data source that answers both the next-animation and the touch request with the single
 * stand-by clip given through SetStanbyData.
 */
using UnityEngine;

using TabTale;

public class CCSceneAnimationData : ISceneAnimationData
{
	public CharacterAniStatus mStatus;

	public CCAnimationData Basic_StandBy;

	public CCSceneAnimationData ()
	{
	}

	public CCAnimationData GetNextAnimData()
	{
		return Basic_StandBy;
	}

	/// <summary>
	/// The touched part does not change the result.
	/// </summary>
	public CCAnimationData GetTouchData(CharacterTouchPart part)
	{
		return Basic_StandBy;
	}

	public void SetStanbyData(CCAnimationData _StandBy)
	{
		Basic_StandBy = _StandBy;
	}
}
