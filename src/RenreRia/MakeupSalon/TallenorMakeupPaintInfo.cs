/*
 * Tracks paint on one region: an alpha mask taken from a texture, a private copy of the original
 * pixels, and a paint-alpha byte per original pixel. UpdatePaintAlpha and CleanPaintAlpha keep a
 * running count of pixels whose paint alpha is above zero, so IsPainted needs no scan.
 */
using UnityEngine;

namespace RenreRia.MakeupSalon
{
    public class TallenorMakeupPaintInfo
    {
        #region Variables

        private int mTypeId;

        private int mMaskWidth;

        private int mMaskHeight;

        private byte[] mMaskPoints;

        private Color32[] mOriginPixels;

        private byte[] mPaintAlphas;

        private int mPaintPixelCount;

        #endregion


        #region Constructors

        public TallenorMakeupPaintInfo(int pPaintTypeId, Texture2D pPaintMask, Color32[] pPaintOriginPixels)
        {
            mTypeId = pPaintTypeId;

            if (pPaintMask != null)
            {
                mMaskWidth = pPaintMask.width;

                mMaskHeight = pPaintMask.height;

                Color32[] pMaskColors = pPaintMask.GetPixels32();

                mMaskPoints = new byte[pMaskColors.Length];

                for (int i = 0; i < pMaskColors.Length; i++)
                {
                    mMaskPoints[i] = pMaskColors[i].a;
                }
            }
            else
            {
                mMaskWidth = 1;

                mMaskHeight = 1;

                mMaskPoints = new byte[1] { 255 };
            }

            // Cloned so later changes to the caller's array do not alter the stored originals; a
            // null array throws here.
            mOriginPixels = (Color32[])pPaintOriginPixels.Clone();

            // Sized by the original pixels, not the mask, and starting at zero, so nothing counts
            // as painted yet.
            mPaintAlphas = new byte[mOriginPixels.Length];

            mPaintPixelCount = 0;
        }

        #endregion


        #region Properties

        public int PaintTypeId
        {
            get
            {
                return mTypeId;
            }
        }

        public int PaintMaskWidth
        {
            get
            {
                return mMaskWidth;
            }
        }

        public int PaintMaskHeight
        {
            get
            {
                return mMaskHeight;
            }
        }

        public byte[] PaintMaskPoints
        {
            get
            {
                return mMaskPoints;
            }
        }

        public Color32[] PaintOriginPixels
        {
            get
            {
                return mOriginPixels;
            }
        }

        public bool IsPainted
        {
            get
            {
                return mPaintPixelCount > 0;
            }
        }

        #endregion


        #region Functions

        public int UpdatePaintAlpha(int pIndex, int pDeltaAlpha, int pMaxAlpha = 255)
        {
            // An index outside the paint array changes nothing and returns 0.
            if (pIndex < 0 || pIndex >= mPaintAlphas.Length)
            {
                return 0;
            }

            byte pOldAlpha = mPaintAlphas[pIndex];

            // Old 0 with delta 100 gives 100; a later delta of -150 clamps to 0.
            int pNewAlpha = Mathf.Clamp(pOldAlpha + pDeltaAlpha, 0, pMaxAlpha);

            mPaintAlphas[pIndex] = (byte)pNewAlpha;

            // The count changes only when a pixel leaves or returns to zero: in the example above
            // it goes up by one, then back down.
            if (pNewAlpha > pOldAlpha && pOldAlpha == 0)
            {
                mPaintPixelCount++;
            }
            else if (pNewAlpha < pOldAlpha && pNewAlpha == 0)
            {
                mPaintPixelCount--;
            }

            return pNewAlpha;
        }

        /// <summary>
        /// Zeroes every paint alpha and the count; the mask and original pixels stay.
        /// </summary>
        public void CleanPaintAlpha()
        {
            for (int i = 0; i < mPaintAlphas.Length; i++)
            {
                mPaintAlphas[i] = 0;
            }

            mPaintPixelCount = 0;
        }

        #endregion
    }
}
