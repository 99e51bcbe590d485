/*
 * Holds the setup for one game character: its id, animator controller string, name, a position,
 * and five animation clips for drinking and for eating food, lemon, chili and black pepper. The
 * constructor copies every value in. The id, strings and position can only be read afterwards,
 * through getters, while the five animation fields stay public and can be reassigned.
 */
using UnityEngine;

namespace TabTale.Zenmenia
{
	public class CharacterData
	{
		private GameCharacterID	mCharacterId;
		private string					mAnimatorControlStr;
		private string					mCharacterName;
		private float					mPosY;
		private float					mPosX;
		private float					mPosZ;

		/// <summary>
		/// These are plain public fields, so any holder of this object can swap a clip after
		/// construction.
		/// </summary>
		public CCAnimationData mDrinkAniData;
		public CCAnimationData mEatAniData;
		public CCAnimationData mEatLemonAniData;
		public CCAnimationData mEatChiliAniData;
		public CCAnimationData mEatBlackpepperAniData;

		/// <summary>
		/// The position parameters come in Y, X, Z order, so callers must pass the Y coordinate
		/// before X.
		/// </summary>
		public CharacterData(   GameCharacterID pCharacterId,
	                         	string pAniControl,
		                     	string pName,
		                     	float pPosY,
		                     	float pPosX,
		                     	float pPosZ,
		                     	CCAnimationData pDrinkAniData,
		                     	CCAnimationData pEatAniData,
		                     	CCAnimationData pEatLemonAniData,
		                     	CCAnimationData pEatChiliAniData,
		                     	CCAnimationData pEatBlackpepperAniData)
		{
			mCharacterId			= pCharacterId;
			mAnimatorControlStr		= pAniControl;
			mCharacterName			= pName;
			mPosY					= pPosY;
			mPosX					= pPosX;
			mPosZ					= pPosZ;
			mDrinkAniData			= pDrinkAniData;
			mEatAniData				= pEatAniData;
			mEatLemonAniData		= pEatLemonAniData;
			mEatChiliAniData		= pEatChiliAniData;
			mEatBlackpepperAniData	= pEatBlackpepperAniData;
		}

		public GameCharacterID	CharacterId
		{
			get{ return mCharacterId; }
		}

		public string			AnimatorControlStr
		{
			get{ return mAnimatorControlStr; }
		}

		public string			CharacterName
		{
			get{ return mCharacterName; }
		}

		public float			PosY
		{
			get{ return mPosY; }
		}

		public float			PosX
		{
			get{ return mPosX; }
		}

		public float			PosZ
		{
			get{ return mPosZ; }
		}
	}
}
