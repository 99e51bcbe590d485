// Stand-in for Unity's textures: Texture2D keeps real pixels (bottom row first, as Unity) and reads/writes PNG
// through StbImageSharp/StbImageWriteSharp; RenderTexture is plain storage with a cleared pixel buffer (nothing renders);
// WebCamTexture has no device; Sprite is a textured rect.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47
	}

	public enum TextureWrapMode
	{
		Repeat, Clamp, Mirror, MirrorOnce
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		int w, h;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = Math.Max(1, width);
			h = Math.Max(1, height);
			this.format = format;
			pixels = new Color32[w * h];
		}

		public override int width
		{
			get
			{
				return w;
			}
			set
			{
			}
		}

		public override int height
		{
			get
			{
				return h;
			}
			set
			{
			}
		}

		public TextureFormat format { get; private set; }
		static Texture2D white;

		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4);
					white.SetPixels32(Array.ConvertAll(white.pixels, _ => new Color32(255, 255, 255, 255)));
				}

				return white;
			}
		}

		bool HasAlpha
		{
			get
			{
				return format != TextureFormat.RGB24 && format != TextureFormat.RGB565 && format != TextureFormat.DXT1 && format != TextureFormat.ETC_RGB4;
			}
		}

		Color32 Fit(Color32 c)
		{
			if (!HasAlpha)
			{
				c.a = 255;
			}

			return c;
		}

		int Wrap(int v, int n)
		{
			return wrapMode == TextureWrapMode.Repeat ? ((v % n) + n) % n : Mathf.Clamp(v, 0, n - 1);
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[Wrap(y, h) * w + Wrap(x, w)];
		}

		public void SetPixel(int x, int y, Color c)
		{
			if (x >= 0 && y >= 0 && x < w && y < h)
			{
				pixels[y * w + x] = Fit(c);
			}
		}

		public Color[] GetPixels()
		{
			return GetPixels(0, 0, w, h);
		}

		public Color[] GetPixels(int x, int y, int bw, int bh)
		{
			Color[] r = new Color[bw * bh];
			for (int j = 0; j < bh; j++)
			{
				for (int i = 0; i < bw; i++)
				{
					r[j * bw + i] = pixels[(y + j) * w + x + i];
				}
			}

			return r;
		}

		public void SetPixels(Color[] c)
		{
			SetPixels(0, 0, w, h, c);
		}

		public void SetPixels(int x, int y, int bw, int bh, Color[] c)
		{
			for (int j = 0; j < bh; j++)
			{
				for (int i = 0; i < bw; i++)
				{
					pixels[(y + j) * w + x + i] = Fit(c[j * bw + i]);
				}
			}
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] c)
		{
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = Fit(c[i]);
			}
		}

		/// <summary>
		/// Apply does nothing in this stub, because pixels live only in this array; in Unity it
		/// uploads the CPU copy of the pixels to the GPU.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// <summary>
		/// With no active RenderTexture, this stub writes black for every in-range screen pixel
		/// because nothing is rendered, while Unity reads the real screen contents.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			RenderTexture rt = RenderTexture.active;
			int sw = rt != null ? rt.width : Screen.width, sh = rt != null ? rt.height : Screen.height;
			for (int j = 0; j < (int)source.height; j++)
			{
				for (int i = 0; i < (int)source.width; i++)
				{
					int sx = (int)source.x + i, sy = (int)source.y + j;
					if (sx < 0 || sy < 0 || sx >= sw || sy >= sh)
					{
						continue;
					}

					SetPixel(destX + i, destY + j, rt != null ? rt.pixels[sy * sw + sx] : Color.black);
				}
			}
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[(h - 1 - y) * w + x];
					int o = (y * w + x) * 4;
					data[o] = c.r;
					data[o + 1] = c.g;
					data[o + 2] = c.b;
					data[o + 3] = c.a;
				}
			}

			using MemoryStream ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}

		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try
			{
				img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}

			w = img.Width;
			h = img.Height;
			format = TextureFormat.RGBA32;
			pixels = new Color32[w * h];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int o = (y * w + x) * 4;
					pixels[(h - 1 - y) * w + x] = new Color32(img.Data[o], img.Data[o + 1], img.Data[o + 2], img.Data[o + 3]);
				}
			}

			return true;
		}
	}

	public class RenderTexture : Texture
	{
		internal Color[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public static RenderTexture active { get; set; }

		public void Release()
		{
		}
	}

	public struct WebCamDevice
	{
		public string name { get; set; }
		public bool isFrontFacing { get; set; }
	}

	public class WebCamTexture : Texture
	{
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			width = 16;
			height = 16;
		}

		/// <summary>
		/// This list is always empty in this stub, unlike Unity, which lists the connected cameras.
		/// </summary>
		public static WebCamDevice[] devices
		{
			get
			{
				return new WebCamDevice[0];
			}
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
		}
	}
}
