// Stand-in for Unity's Vector2, Vector3 and Vector4 value types: real vector math.
using System;

namespace UnityEngine
{
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get
			{
				return new Vector2(0, 0);
			}
		}

		public static Vector2 one
		{
			get
			{
				return new Vector2(1, 1);
			}
		}

		public static Vector2 up
		{
			get
			{
				return new Vector2(0, 1);
			}
		}

		public static Vector2 down
		{
			get
			{
				return new Vector2(0, -1);
			}
		}

		public static Vector2 left
		{
			get
			{
				return new Vector2(-1, 0);
			}
		}

		public static Vector2 right
		{
			get
			{
				return new Vector2(1, 0);
			}
		}

		/// <summary>
		/// Any index other than 0 reads or writes y in this stub, negative or out-of-range ones
		/// included. Unity throws IndexOutOfRangeException for anything but 0 and 1.
		/// </summary>
		public float this[int i]
		{
			get
			{
				return i == 0 ? x : y;
			}
			set
			{
				if (i == 0)
				{
					x = value;
				}
				else
				{
					y = value;
				}
			}
		}

		public float sqrMagnitude
		{
			get
			{
				return x * x + y * y;
			}
		}

		public float magnitude
		{
			get
			{
				return (float)Math.Sqrt(sqrMagnitude);
			}
		}

		public Vector2 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize()
		{
			this = normalized;
		}

		public void Set(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static float Dot(Vector2 a, Vector2 b)
		{
			return a.x * b.x + a.y * b.y;
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			return LerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t)
		{
			return a + (b - a) * t;
		}

		public static Vector2 Min(Vector2 a, Vector2 b)
		{
			return new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y));
		}

		public static Vector2 Max(Vector2 a, Vector2 b)
		{
			return new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
		}

		public static Vector2 Scale(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x * b.x, a.y * b.y);
		}

		public static float Angle(Vector2 a, Vector2 b)
		{
			return Vector3.Angle(a, b);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator -(Vector2 a)
		{
			return new Vector2(-a.x, -a.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static Vector2 operator *(float d, Vector2 a)
		{
			return a * d;
		}

		public static Vector2 operator *(Vector2 a, Vector2 b)
		{
			return Scale(a, b);
		}

		public static Vector2 operator /(Vector2 a, float d)
		{
			return new Vector2(a.x / d, a.y / d);
		}

		public static bool operator ==(Vector2 a, Vector2 b)
		{
			return (a - b).sqrMagnitude < 1e-10f;
		}

		public static bool operator !=(Vector2 a, Vector2 b)
		{
			return !(a == b);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}

		public bool Equals(Vector2 o)
		{
			return x.Equals(o.x) && y.Equals(o.y);
		}

		public override bool Equals(object o)
		{
			return o is Vector2 v && Equals(v);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y);
		}

		public override string ToString()
		{
			return $"({x:F1}, {y:F1})";
		}
	}

	public struct Vector3 : IEquatable<Vector3>
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0)
		{
		}

		public static Vector3 zero
		{
			get
			{
				return new Vector3(0, 0, 0);
			}
		}

		public static Vector3 one
		{
			get
			{
				return new Vector3(1, 1, 1);
			}
		}

		public static Vector3 up
		{
			get
			{
				return new Vector3(0, 1, 0);
			}
		}

		public static Vector3 down
		{
			get
			{
				return new Vector3(0, -1, 0);
			}
		}

		public static Vector3 left
		{
			get
			{
				return new Vector3(-1, 0, 0);
			}
		}

		public static Vector3 right
		{
			get
			{
				return new Vector3(1, 0, 0);
			}
		}

		public static Vector3 forward
		{
			get
			{
				return new Vector3(0, 0, 1);
			}
		}

		public static Vector3 back
		{
			get
			{
				return new Vector3(0, 0, -1);
			}
		}

		/// <summary>
		/// Any index other than 0 or 1 reads or writes z here. Unity throws
		/// IndexOutOfRangeException outside 0 to 2.
		/// </summary>
		public float this[int i]
		{
			get
			{
				return i == 0 ? x : i == 1 ? y : z;
			}
			set
			{
				if (i == 0)
				{
					x = value;
				}
				else if (i == 1)
				{
					y = value;
				}
				else
				{
					z = value;
				}
			}
		}

		public float sqrMagnitude
		{
			get
			{
				return x * x + y * y + z * z;
			}
		}

		public float magnitude
		{
			get
			{
				return (float)Math.Sqrt(sqrMagnitude);
			}
		}

		public Vector3 normalized
		{
			get
			{
				return Normalize(this);
			}
		}

		public void Normalize()
		{
			this = Normalize(this);
		}

		public void Set(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Normalize(Vector3 v)
		{
			float m = v.magnitude;
			return m > 1e-5f ? v / m : zero;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		public static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return LerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t;
		}

		public static float Angle(Vector3 a, Vector3 b)
		{
			float d = (float)Math.Sqrt(a.sqrMagnitude * b.sqrMagnitude);
			return d < 1e-15f ? 0 : (float)Math.Acos(Mathf.Clamp(Dot(a, b) / d, -1, 1)) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// This stub returns zero when Dot(n, n) is below 1e-15. Unity does so only below
		/// Mathf.Epsilon, so very short but nonzero normals project to zero here and not in Unity.
		/// </summary>
		public static Vector3 Project(Vector3 v, Vector3 n)
		{
			float s = Dot(n, n);
			return s < 1e-15f ? zero : n * (Dot(v, n) / s);
		}

		public static void OrthoNormalize(ref Vector3 n, ref Vector3 t)
		{
			n = Normalize(n);
			t = Normalize(t - Project(t, n));
			if (t == zero)
			{
				t = Normalize(Cross(n, Math.Abs(n.x) < 0.9f ? right : up));
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return a * d;
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return (a - b).sqrMagnitude < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public bool Equals(Vector3 o)
		{
			return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z);
		}

		public override bool Equals(object o)
		{
			return o is Vector3 v && Equals(v);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, z);
		}

		public override string ToString()
		{
			return $"({x:F1}, {y:F1}, {z:F1})";
		}
	}

	public struct Vector4 : IEquatable<Vector4>
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Vector4 zero
		{
			get
			{
				return new Vector4(0, 0, 0, 0);
			}
		}

		public static Vector4 one
		{
			get
			{
				return new Vector4(1, 1, 1, 1);
			}
		}

		/// <summary>
		/// Any index other than 0, 1 or 2 reads or writes w here. Unity throws
		/// IndexOutOfRangeException outside 0 to 3.
		/// </summary>
		public float this[int i]
		{
			get
			{
				return i == 0 ? x : i == 1 ? y : i == 2 ? z : w;
			}
			set
			{
				if (i == 0)
				{
					x = value;
				}
				else if (i == 1)
				{
					y = value;
				}
				else if (i == 2)
				{
					z = value;
				}
				else
				{
					w = value;
				}
			}
		}

		public static float Dot(Vector4 a, Vector4 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Vector4 operator +(Vector4 a, Vector4 b)
		{
			return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
		}

		public static Vector4 operator -(Vector4 a, Vector4 b)
		{
			return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
		}

		public static Vector4 operator *(Vector4 a, float d)
		{
			return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d);
		}

		public static Vector4 operator /(Vector4 a, float d)
		{
			return new Vector4(a.x / d, a.y / d, a.z / d, a.w / d);
		}

		/// <summary>
		/// This stub tests exact per-component equality, so vectors that differ only by rounding
		/// compare unequal. Unity's Vector4 == is approximate and is true when the squared distance
		/// is below 1e-10, as Vector3 == is here.
		/// </summary>
		public static bool operator ==(Vector4 a, Vector4 b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Vector4 a, Vector4 b)
		{
			return !a.Equals(b);
		}

		public static implicit operator Vector4(Vector3 v)
		{
			return new Vector4(v.x, v.y, v.z, 0);
		}

		public static implicit operator Vector3(Vector4 v)
		{
			return new Vector3(v.x, v.y, v.z);
		}

		public static implicit operator Vector4(Vector2 v)
		{
			return new Vector4(v.x, v.y, 0, 0);
		}

		public static implicit operator Vector2(Vector4 v)
		{
			return new Vector2(v.x, v.y);
		}

		public bool Equals(Vector4 o)
		{
			return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
		}

		public override bool Equals(object o)
		{
			return o is Vector4 v && Equals(v);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, z, w);
		}

		public override string ToString()
		{
			return $"({x:F1}, {y:F1}, {z:F1}, {w:F1})";
		}
	}
}
