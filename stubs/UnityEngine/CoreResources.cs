// Stand-in for Unity's Resources: loads shipped files under <AppContext.BaseDirectory>/Resources/ (TextAsset from text
// files, Texture2D/Sprite from images); anything else (prefabs, materials, clips...) is not shipped and loads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();
		static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" }, ImageExtensions = { ".png", ".jpg", ".jpeg" };

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			if (s_Loaded.TryGetValue((path, type), out var cached) && cached != null)
			{
				return cached;
			}

			var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			var dir = Path.GetDirectoryName(full);
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			if (file == null)
			{
				return null;
			}

			var ext = Path.GetExtension(file).ToLowerInvariant();
			Object asset = null;
			// Only these extensions become TextAssets here; Unity also imports others, such as
			// .html, .htm and .yaml, as text.
			if (TextExtensions.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset)))
			{
				asset = new TextAsset(File.ReadAllBytes(file));
			}
			else if (ImageExtensions.Contains(ext))
			{
				var tex = new Texture2D(2, 2);
				if (!tex.LoadImage(File.ReadAllBytes(file)))
				{
					return null;
				}

				tex.name = Path.GetFileNameWithoutExtension(file);
				if (type == typeof(Sprite))
				{
					asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				}
				else if (type.IsAssignableFrom(typeof(Texture2D)))
				{
					asset = tex;
				}
			}

			if (asset == null)
			{
				return null;
			}

			asset.name = Path.GetFileNameWithoutExtension(file);
			return s_Loaded[(path, type)] = asset;
		}

		/// <summary>
		/// Does nothing here, so the asset stays cached and loaded; Unity's UnloadAsset frees the
		/// asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		// Nothing is dropped: Resources.Load after it finds the same assets again, as Unity's does.
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
