// Stand-in for Unity's Quaternion and Matrix4x4: real rotation and affine-transform math (Unity's ZXY Euler order).
using System;

namespace UnityEngine
{
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get
			{
				return new Quaternion(0, 0, 0, 1);
			}
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			if (axis == Vector3.zero)
			{
				return identity;
			}

			float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 e)
		{
			return Euler(e.x, e.y, e.z);
		}

		public Vector3 eulerAngles
		{
			get
			{
				Matrix4x4 m = Matrix4x4.Rotate(this);
				float sx = Mathf.Clamp(-m.m12, -1, 1), ex, ey, ez;
				ex = (float)Math.Asin(sx);
				if (Math.Abs(sx) < 0.99999f)
				{
					ey = (float)Math.Atan2(m.m02, m.m22);
					ez = (float)Math.Atan2(m.m10, m.m11);
				}
				else
				{
					ey = (float)Math.Atan2(-m.m20, m.m00);
					ez = 0;
				}

				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
			set
			{
				this = Euler(value);
			}
		}

		static float Wrap(float a)
		{
			a %= 360f;
			return (a < 0 ? a + 360f : a) + 0f;
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero)
			{
				return identity;
			}

			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r == Vector3.zero)
			{
				r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f).normalized;
			}

			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		internal static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			float tr = r.x + u.y + f.z, s;
			if (tr > 0)
			{
				s = (float)Math.Sqrt(tr + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			}

			if (r.x > u.y && r.x > f.z)
			{
				s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}

			if (u.y > f.z)
			{
				s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}

			s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, a);
				}

				return AngleAxis(180, axis);
			}

			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1 + d));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			return n < 1e-12f ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			return (float)Math.Acos(Math.Min(Math.Abs(Dot(a, b)), 1f)) * 2f * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Below a magnitude of 1e-6 this stub gives identity. Unity's Normalize falls back to
		/// identity only below Mathf.Epsilon, so Unity still rescales quaternions this small.
		/// </summary>
		public static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public Quaternion normalized
		{
			get
			{
				return Normalize(this);
			}
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}

			return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion a, Quaternion b)
		{
			return Dot(a, b) > 0.999999f;
		}

		public static bool operator !=(Quaternion a, Quaternion b)
		{
			return !(a == b);
		}

		public bool Equals(Quaternion o)
		{
			return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
		}

		public override bool Equals(object o)
		{
			return o is Quaternion q && Equals(q);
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

	public struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		public static Matrix4x4 identity
		{
			get
			{
				return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
			}
		}

		public static Matrix4x4 zero
		{
			get
			{
				return new Matrix4x4();
			}
		}

		public float this[int row, int col]
		{
			get
			{
				return this[row + col * 4];
			}
			set
			{
				this[row + col * 4] = value;
			}
		}

		/// <summary>
		/// Indexes column-major (row + col * 4), as Unity does. Any index outside 0 to 14, negative
		/// or above 15 included, reads or writes m33 in this stub. Unity throws
		/// IndexOutOfRangeException instead.
		/// </summary>
		public float this[int i]
		{
			get
			{
				return i switch
				{
					0 => m00,
					1 => m10,
					2 => m20,
					3 => m30,
					4 => m01,
					5 => m11,
					6 => m21,
					7 => m31,
					8 => m02,
					9 => m12,
					10 => m22,
					11 => m32,
					12 => m03,
					13 => m13,
					14 => m23,
					_ => m33
				};
			}
			set
			{
				switch (i)
				{
					case 0:
						m00 = value;
						break;
					case 1:
						m10 = value;
						break;
					case 2:
						m20 = value;
						break;
					case 3:
						m30 = value;
						break;
					case 4:
						m01 = value;
						break;
					case 5:
						m11 = value;
						break;
					case 6:
						m21 = value;
						break;
					case 7:
						m31 = value;
						break;
					case 8:
						m02 = value;
						break;
					case 9:
						m12 = value;
						break;
					case 10:
						m22 = value;
						break;
					case 11:
						m32 = value;
						break;
					case 12:
						m03 = value;
						break;
					case 13:
						m13 = value;
						break;
					case 14:
						m23 = value;
						break;
					default:
						m33 = value;
						break;
				}
			}
		}

		public static Matrix4x4 Translate(Vector3 t)
		{
			Matrix4x4 m = identity;
			m.m03 = t.x;
			m.m13 = t.y;
			m.m23 = t.z;
			return m;
		}

		public static Matrix4x4 Scale(Vector3 s)
		{
			return new Matrix4x4 { m00 = s.x, m11 = s.y, m22 = s.z, m33 = 1 };
		}

		public static Matrix4x4 Rotate(Quaternion q)
		{
			float x = q.x * 2, y = q.y * 2, z = q.z * 2, xx = q.x * x, yy = q.y * y, zz = q.z * z;
			float xy = q.x * y, xz = q.x * z, yz = q.y * z, wx = q.w * x, wy = q.w * y, wz = q.w * z;
			return new Matrix4x4
			{
				m00 = 1 - (yy + zz),
				m10 = xy + wz,
				m20 = xz - wy,
				m01 = xy - wz,
				m11 = 1 - (xx + zz),
				m21 = yz + wx,
				m02 = xz + wy,
				m12 = yz - wx,
				m22 = 1 - (xx + yy),
				m33 = 1
			};
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return Translate(pos) * Rotate(q) * Scale(s);
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
			m00 * p.x + m01 * p.y + m02 * p.z + m03,
			m10 * p.x + m11 * p.y + m12 * p.z + m13,
			m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
					m00 * v.x + m01 * v.y + m02 * v.z,
					m10 * v.x + m11 * v.y + m12 * v.z,
					m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
				}
			}

			return r;
		}

		public Matrix4x4 inverse
		{
			get
			{
				return Inverse(this);
			}
		}

		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			// Gauss-Jordan elimination with partial pivoting.
			float[,] a = new float[4, 8];
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					a[i, j] = m[i, j];
				}

				a[i, i + 4] = 1;
			}

			for (int c = 0; c < 4; c++)
			{
				int p = c;
				for (int r = c + 1; r < 4; r++)
				{
					if (Math.Abs(a[r, c]) > Math.Abs(a[p, c]))
					{
						p = r;
					}
				}

				if (Math.Abs(a[p, c]) < 1e-12f)
				{
					return zero;
				}

				for (int j = 0; j < 8; j++)
				{
					(a[c, j], a[p, j]) = (a[p, j], a[c, j]);
				}

				float d = a[c, c];
				for (int j = 0; j < 8; j++)
				{
					a[c, j] /= d;
				}

				for (int r = 0; r < 4; r++)
				{
					if (r == c)
					{
						continue;
					}

					float f = a[r, c];
					for (int j = 0; j < 8; j++)
					{
						a[r, j] -= f * a[c, j];
					}
				}
			}

			Matrix4x4 inv = new Matrix4x4();
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					inv[i, j] = a[i, j + 4];
				}
			}

			return inv;
		}
	}
}
