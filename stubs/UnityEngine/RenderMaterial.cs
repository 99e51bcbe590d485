// Stand-in for Unity's Material and Shader: a material keeps its named properties (colours, textures, floats, vectors,
// texture offsets/scales) so later reads give back what was set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name yields a new Shader here. Unity returns null when no shader of that name is
		/// found.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			props = new Dictionary<string, object>(source.props);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color
		{
			get
			{
				return GetColor("_Color");
			}
			set
			{
				SetColor("_Color", value);
			}
		}

		public Texture mainTexture
		{
			get
			{
				return GetTexture("_MainTex");
			}
			set
			{
				SetTexture("_MainTex", value);
			}
		}

		T Get<T>(string key, T fallback)
		{
			return props.TryGetValue(key, out object v) && v is T t ? t : fallback;
		}

		public void SetColor(string name, Color c)
		{
			props[name] = c;
		}

		public Color GetColor(string name)
		{
			return Get(name, name == "_Color" ? Color.white : Color.clear);
		}

		public void SetTexture(string name, Texture t)
		{
			props[name] = t;
		}

		public Texture GetTexture(string name)
		{
			return Get<Texture>(name, null);
		}

		public void SetFloat(string name, float f)
		{
			props[name] = f;
		}

		public float GetFloat(string name)
		{
			return Get(name, 0f);
		}

		public void SetVector(string name, Vector4 v)
		{
			props[name] = v;
		}

		public void SetTextureOffset(string name, Vector2 v)
		{
			props[name + "_ST_offset"] = v;
		}

		public Vector2 GetTextureOffset(string name)
		{
			return Get(name + "_ST_offset", Vector2.zero);
		}
	}
}
