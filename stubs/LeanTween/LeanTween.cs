// Stand-in for the LeanTween tweening library: the static tween starters the game calls, run for real each
// frame by a hidden DontDestroyOnLoad runner object on the engine's Time (scaled or unscaled).
using System;
using System.Collections.Generic;
using UnityEngine;
using V4 = System.Numerics.Vector4;

public static class LeanTween
{
	/// <summary>
	/// There is no cap on simultaneous tweens here; LeanTween keeps a fixed pool, 400 by default
	/// unless init sets another size.
	/// </summary>
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	class LeanTweenRunner : MonoBehaviour
	{
		void Update()
		{
			LeanTween.Update();
		}
	}

	static V4 V(Vector3 v)
	{
		return new V4(v.x, v.y, v.z, 0f);
	}

	static V4 V(float f)
	{
		return new V4(f, 0f, 0f, 0f);
	}

	static Vector3 V3(V4 v)
	{
		return new Vector3(v.X, v.Y, v.Z);
	}

	static LTDescr Add(GameObject go, float time, Func<V4> get, Action<V4> set, V4 to)
	{
		if (runner == null)
		{
			tweens.Clear();
			GameObject host = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(host);
			runner = host.AddComponent<LeanTweenRunner>();
		}
		LTDescr d = new LTDescr { gameObject = go, time = time, get = get, set = set, to = to };
		tweens.Add(d);
		return d;
	}

	static void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.done)
			{
				continue;
			}

			if (d.gameObject == null)
			{
				Remove(d);
				continue;
			}
			if (d.Advance(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
			{
				Remove(d);
				d.Complete();
			}
		}
	}

	static void Remove(LTDescr d)
	{
		d.done = true;
		tweens.Remove(d);
	}

	static LTDescr Pos(GameObject go, bool local, int axis, Vector3 to, float time)
	{
		Transform t = go.transform;
		return Add(go, time, () => V(local ? t.localPosition : t.position), v =>
		{
			Vector3 p = local ? t.localPosition : t.position;
			if (axis < 0)
			{
				p = V3(v);
			}
			else
			{
				p[axis] = v.X;
			}

			if (local)
			{
				t.localPosition = p;
			}
			else
			{
				t.position = p;
			}
		}, axis < 0 ? V(to) : V(to[axis]));
	}

	static LTDescr Euler(GameObject go, bool local, int axis, Vector3 to, float time)
	{
		Transform t = go.transform;
		LTDescr d = Add(go, time, () => V(axis < 0 ? (local ? t.localEulerAngles : t.eulerAngles) : new Vector3(t.eulerAngles[axis], 0f, 0f)), v =>
		{
			Vector3 e = local ? t.localEulerAngles : t.eulerAngles;
			if (axis < 0)
			{
				e = V3(v);
			}
			else
			{
				e[axis] = v.X;
			}

			if (local)
			{
				t.localEulerAngles = e;
			}
			else
			{
				t.eulerAngles = e;
			}
		}, axis < 0 ? V(to) : V(to[axis]));
		if (axis < 0)
		{
			d.closestRotation = true;
		}

		return d;
	}

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		return Pos(go, false, -1, to, time);
	}

	public static LTDescr moveX(GameObject go, float to, float time)
	{
		return Pos(go, false, 0, new Vector3(to, to, to), time);
	}

	public static LTDescr moveY(GameObject go, float to, float time)
	{
		return Pos(go, false, 1, new Vector3(to, to, to), time);
	}

	public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
	{
		return Pos(go, true, -1, to, time);
	}

	public static LTDescr moveLocalX(GameObject go, float to, float time)
	{
		return Pos(go, true, 0, new Vector3(to, to, to), time);
	}

	public static LTDescr moveLocalY(GameObject go, float to, float time)
	{
		return Pos(go, true, 1, new Vector3(to, to, to), time);
	}

	public static LTDescr moveLocalZ(GameObject go, float to, float time)
	{
		return Pos(go, true, 2, new Vector3(to, to, to), time);
	}

	// Bezier path in LeanTween's order: groups of four points (start, end handle, start handle, end).
	public static LTDescr move(GameObject go, Vector3[] path, float time)
	{
		Transform t = go.transform;
		int curves = path.Length / 4;
		return Add(go, time, () => V(0f), v =>
		{
			// Each curve gets an equal share of the time here whatever its length, so the speed
			// jumps between curves of unequal length; LeanTween's bezier path splits the time by
			// the curves' lengths.
			float f = Mathf.Clamp(v.X, 0f, 1f) * curves;
			int i = Mathf.Min((int)f, curves - 1);
			float u = f - i, w = 1f - u;
			Vector3 a = path[i * 4], c1 = path[i * 4 + 2], c2 = path[i * 4 + 1], b = path[i * 4 + 3];
			t.position = a * (w * w * w) + c1 * (3f * w * w * u) + c2 * (3f * w * u * u) + b * (u * u * u);
		}, V(1f));
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Transform t = go.transform;
		return Add(go, time, () => V(t.localScale), v => t.localScale = V3(v), V(to));
	}

	public static LTDescr rotate(GameObject go, Vector3 to, float time)
	{
		return Euler(go, false, -1, to, time);
	}

	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
	{
		return Euler(go, true, -1, to, time);
	}

	public static LTDescr rotateY(GameObject go, float to, float time)
	{
		return Euler(go, false, 1, new Vector3(to, to, to), time);
	}

	public static LTDescr rotateZ(GameObject go, float to, float time)
	{
		return Euler(go, false, 2, new Vector3(to, to, to), time);
	}

	// Turns the object by the given degrees about a local axis through its own position.
	public static LTDescr rotateAround(GameObject go, Vector3 axis, float degrees, float time)
	{
		Transform t = go.transform;
		float last = 0f;
		return Add(go, time, () =>
		{
			last = 0f;
			return V(0f);
		}, v =>
		{
			t.localRotation = t.localRotation * Quaternion.AngleAxis(v.X - last, axis);
			last = v.X;
		}, V(degrees));
	}

	public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(go, time, () => V(from), v => callOnUpdate(v.X), V(to));
	}

	public static void cancel(GameObject go)
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.gameObject == go)
			{
				Remove(d);
			}
		}
	}
}
