// Stand-in for Unity's Camera: projection maths between world, viewport and screen (orthographic or perspective);
// Camera.main is the first enabled camera tagged "MainCamera"; Render() draws nothing.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
			}
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;

		public float near
		{
			get
			{
				return nearClipPlane;
			}
			set
			{
				nearClipPlane = value;
			}
		}

		public float depth { get; set; }
		public RenderTexture targetTexture { get; set; }

		public int pixelWidth
		{
			get
			{
				return targetTexture != null ? targetTexture.width : Screen.width;
			}
		}

		public int pixelHeight
		{
			get
			{
				return targetTexture != null ? targetTexture.height : Screen.height;
			}
		}

		public float aspect
		{
			get
			{
				return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
			}
		}

		/// <summary>
		/// Render draws nothing in this stub and leaves targetTexture's pixels unchanged, while
		/// Unity renders the camera's view into its target.
		/// </summary>
		public void Render()
		{
		}

		Vector2 HalfExtent(float z)
		{
			float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var e = HalfExtent(p.z);
			return new Vector3((p.x / e.x + 1) / 2, (p.y / e.y + 1) / 2, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var e = HalfExtent(position.z);
			var p = new Vector3((2 * position.x - 1) * e.x, (2 * position.y - 1) * e.y, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			var origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}
}
