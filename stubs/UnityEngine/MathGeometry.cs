// Stand-in for Unity's Rect, RectOffset, Bounds, Plane and Ray: real geometry.
using System;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
		{
		}

		public static Rect zero
		{
			get
			{
				return new Rect(0, 0, 0, 0);
			}
		}

		public Vector2 position
		{
			get
			{
				return new Vector2(x, y);
			}
			set
			{
				x = value.x;
				y = value.y;
			}
		}

		public Vector2 size
		{
			get
			{
				return new Vector2(width, height);
			}
			set
			{
				width = value.x;
				height = value.y;
			}
		}

		public Vector2 center
		{
			get
			{
				return new Vector2(x + width / 2, y + height / 2);
			}
			set
			{
				x = value.x - width / 2;
				y = value.y - height / 2;
			}
		}

		public Vector2 min
		{
			get
			{
				return new Vector2(xMin, yMin);
			}
		}

		public Vector2 max
		{
			get
			{
				return new Vector2(xMax, yMax);
			}
		}

		public float xMin
		{
			get
			{
				// Takes the smaller edge, so a negative width still yields the left edge; Unity's
				// xMin is simply x, and its xMax is x plus width. This also changes Contains and
				// the min and max getters for rects with a negative size.
				return Math.Min(x, x + width);
			}
			set
			{
				float m = xMax;
				x = value;
				width = m - x;
			}
		}

		public float yMin
		{
			get
			{
				return Math.Min(y, y + height);
			}
			set
			{
				float m = yMax;
				y = value;
				height = m - y;
			}
		}

		public float xMax
		{
			get
			{
				return Math.Max(x, x + width);
			}
			set
			{
				width = value - x;
			}
		}

		public float yMax
		{
			get
			{
				return Math.Max(y, y + height);
			}
			set
			{
				height = value - y;
			}
		}

		public bool Contains(Vector2 p)
		{
			return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
		}

		public bool Contains(Vector3 p)
		{
			return Contains((Vector2)p);
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Rect a, Rect b)
		{
			return !a.Equals(b);
		}

		public bool Equals(Rect o)
		{
			return x.Equals(o.x) && y.Equals(o.y) && width.Equals(o.width) && height.Equals(o.height);
		}

		public override bool Equals(object o)
		{
			return o is Rect r && Equals(r);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, width, height);
		}

		public override string ToString()
		{
			return $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
		}
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal
		{
			get
			{
				return left + right;
			}
		}

		public int vertical
		{
			get
			{
				return top + bottom;
			}
		}
	}

	public struct Bounds
	{
		Vector3 c, e;

		public Bounds(Vector3 center, Vector3 size)
		{
			c = center;
			e = size * 0.5f;
		}

		public Vector3 center
		{
			get
			{
				return c;
			}
			set
			{
				c = value;
			}
		}

		public Vector3 size
		{
			get
			{
				return e * 2;
			}
			set
			{
				e = value * 0.5f;
			}
		}

		public Vector3 extents
		{
			get
			{
				return e;
			}
			set
			{
				e = value;
			}
		}

		public Vector3 min
		{
			get
			{
				return c - e;
			}
			set
			{
				SetMinMax(value, max);
			}
		}

		public Vector3 max
		{
			get
			{
				return c + e;
			}
			set
			{
				SetMinMax(min, value);
			}
		}

		public void SetMinMax(Vector3 mn, Vector3 mx)
		{
			e = (mx - mn) * 0.5f;
			c = mn + e;
		}

		public void Encapsulate(Vector3 p)
		{
			SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
		}

		public void Encapsulate(Bounds b)
		{
			Encapsulate(b.min);
			Encapsulate(b.max);
		}

		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}

		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, oa = o.min, ob = o.max;
			return a.x <= ob.x && b.x >= oa.x && a.y <= ob.y && b.y >= oa.y && a.z <= ob.z && b.z >= oa.z;
		}

		public bool IntersectRay(Ray ray)
		{
			return IntersectRay(ray, out _);
		}

		public bool IntersectRay(Ray ray, out float distance)
		{
			// Slab test.
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 a = min, b = max, o = ray.origin, d = ray.direction;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < a[i] || o[i] > b[i])
					{
						return false;
					}

					continue;
				}

				float t1 = (a[i] - o[i]) / d[i], t2 = (b[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					(t1, t2) = (t2, t1);
				}

				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax)
				{
					return false;
				}
			}

			if (tmax < 0)
			{
				return false;
			}

			distance = tmin < 0 ? 0 : tmin;
			return true;
		}

		public override string ToString()
		{
			return $"Center: {c}, Extents: {e}";
		}
	}

	public struct Ray
	{
		Vector3 o, d;

		public Ray(Vector3 origin, Vector3 direction)
		{
			o = origin;
			d = direction.normalized;
		}

		public Vector3 origin
		{
			get
			{
				return o;
			}
			set
			{
				o = value;
			}
		}

		public Vector3 direction
		{
			get
			{
				return d;
			}
			set
			{
				d = value.normalized;
			}
		}

		public Vector3 GetPoint(float distance)
		{
			return o + d * distance;
		}

		public override string ToString()
		{
			return $"Origin: {o}, Dir: {d}";
		}
	}

	public struct Plane
	{
		Vector3 n;
		float dist;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			n = inNormal.normalized;
			dist = -Vector3.Dot(n, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			n = inNormal.normalized;
			dist = d;
		}

		public Vector3 normal
		{
			get
			{
				return n;
			}
			set
			{
				n = value;
			}
		}

		public float distance
		{
			get
			{
				return dist;
			}
			set
			{
				dist = value;
			}
		}

		public float GetDistanceToPoint(Vector3 p)
		{
			return Vector3.Dot(n, p) + dist;
		}

		public bool Raycast(Ray ray, out float enter)
		{
			float vd = Vector3.Dot(ray.direction, n), nd = -Vector3.Dot(ray.origin, n) - dist;
			if (Math.Abs(vd) < 1e-6f)
			{
				enter = 0;
				return false;
			}

			enter = nd / vd;
			return enter > 0;
		}
	}
}
