/*
 * Holds a painting brush: a size with a derived point spacing, a colour, an alpha mask and pattern
 * pixels copied out of textures, and a pattern fill mode. The texture setters copy pixels once, so
 * later edits to a texture do not reach the brush. A null texture becomes a 1×1 fully opaque mask
 * or a 1×1 white pattern. The constructor sets the mask before the size because the default size
 * comes from the mask width.
 */
using UnityEngine;

namespace RenreRia.MakeupSalon
{
    public class TallenorMakeupBrushInfo
    {
        #region Variables

        private float mSize;

        private float mMaxSpacing;

        private Color32 mColor;

        private int mMaskWidth;

        private int mMaskHeight;

        private byte[] mMaskPoints;

        private int mPatternWidth;

        private int mPatternHeight;

        private Color32[] mPatternPixels;

        public enum PatternFillMode
        {
            Area,

            Point,
        }

        #endregion


        #region Constructors

        public TallenorMakeupBrushInfo(Texture2D pBrushMask, Texture2D pBrushPattern, PatternFillMode pBrushPatternFillMode = PatternFillMode.Area)
        {
            BrushMask = pBrushMask;

            BrushPattern = pBrushPattern;

            BrushPatternFillMode = pBrushPatternFillMode;

            // Integer half of the mask width, rounded up: a 32-pixel mask gives 16, a 33-pixel
            // mask gives 17, a 1-pixel mask gives 1.
            BrushSize = (BrushMaskWidth + 1) / 2;

            // Color.gray converts implicitly to a Color32 here.
            BrushColor = Color.gray;
        }

        #endregion


        #region Properties

        public float BrushSize
        {
            get
            {
                return mSize;
            }

            set
            {
                mSize = value;

                if (mSize < 1)
                {
                    mSize = 1;
                }

                // Spacing is an eighth of the size above 8, else 1: size 32 gives 4, size 10 gives
                // 1.25, size 6 gives 1.
                mMaxSpacing = (mSize > 8) ? mSize / 8 : 1;
            }
        }

        public float BrushMaxPointSpacing
        {
            get
            {
                return mMaxSpacing;
            }
        }

        public Color32 BrushColor
        {
            get
            {
                return mColor;
            }

            set
            {
                mColor = value;
            }
        }

        public Texture2D BrushMask
        {
            set
            {
                if (value != null)
                {
                    mMaskWidth = value.width;

                    mMaskHeight = value.height;

                    // GetPixels32 needs a readable texture and returns pixels row by row from the
                    // bottom; only each pixel's alpha byte is kept as the mask strength.
                    Color32[] pMaskColors = value.GetPixels32();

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

                    // A single full-strength point, so the brush still paints without a mask.
                    mMaskPoints = new byte[1] { 255 };
                }
            }
        }

        public int BrushMaskWidth
        {
            get
            {
                return mMaskWidth;
            }
        }

        public int BrushMaskHeight
        {
            get
            {
                return mMaskHeight;
            }
        }

        public byte[] MaskPoints
        {
            get
            {
                return mMaskPoints;
            }
        }

        public Texture2D BrushPattern
        {
            set
            {
                if (value != null)
                {
                    mPatternPixels = value.GetPixels32();

                    mPatternWidth = value.width;

                    mPatternHeight = value.height;
                }
                else
                {
                    mPatternPixels = new Color32[1] { new Color32(255, 255, 255, 255) };

                    mPatternWidth = 1;

                    mPatternHeight = 1;
                }
            }
        }

        public int BrushPatternWidth
        {
            get
            {
                return mPatternWidth;
            }
        }

        public int BrushPatternHeight
        {
            get
            {
                return mPatternHeight;
            }
        }

        public Color32[] BrushPatternPixels
        {
            get
            {
                return mPatternPixels;
            }
        }

        public PatternFillMode BrushPatternFillMode { get; set; }

        #endregion
    }
}
