/*
 * Wraps an object with a use counter that starts at zero; Reference adds one, Unreference
 * subtracts one but never goes below zero, and hasReferences is true while the count is above
 * zero. The counter never frees or changes the wrapped object.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// An implementation of an object counted by reference
	/// </summary>
	public class TallenorRCObject<T>
	{
		/// <summary>
		/// The object enerty.
		/// </summary>
		private T mObjEnerty;
		
		/// <summary>
		/// The reference count.
		/// </summary>
		private int mRefCount;
	
	
		public TallenorRCObject(T pObj)
		{
			mObjEnerty = pObj;
			mRefCount = 0;
		}
		
		#region Public functions
		/// <summary>
		/// Gets content
		/// </summary>
		public T ObjectEnerty
		{
			get
			{
				return mObjEnerty;
			}
		}
		
		public bool hasReferences
		{
			get
			{
				return mRefCount > 0;
			}
		}
		
		public int ReferenceCount
		{
			get
			{
				return mRefCount;
			}
		}
		
		public void Reference()
		{
			mRefCount++;
		}
		
		public void Unreference()
		{
			if (mRefCount > 0)
				mRefCount--;
		}
		
		#endregion
	}
}
