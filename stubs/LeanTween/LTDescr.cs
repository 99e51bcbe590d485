// Stand-in for LeanTween's LTDescr (one running tween with its fluent setters) and LeanTweenType (the eases,
// computed with the usual Penner formulas).
using System;
using UnityEngine;
using V4 = System.Numerics.Vector4;

/// <summary>
/// Holds only the named eases; LeanTween's enum also has entries such as punch, easeSpring and
/// animationCurve, which this stub does not take.
/// </summary>
public enum LeanTweenType
{
	notUsed,
	linear,
	easeOutQuad,
	easeInQuad,
	easeInOutQuad,
	easeInCubic,
	easeOutCubic,
	easeInOutCubic,
	easeInQuart,
	easeOutQuart,
	easeInOutQuart,
	easeInQuint,
	easeOutQuint,
	easeInOutQuint,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeInExpo,
	easeOutExpo,
	easeInOutExpo,
	easeInCirc,
	easeOutCirc,
	easeInOutCirc,
	easeInBounce,
	easeOutBounce,
	easeInOutBounce,
	easeInBack,
	easeOutBack,
	easeInOutBack,
	easeInElastic,
	easeOutElastic,
	easeInOutElastic
}

public class LTDescr
{
	internal GameObject gameObject;
	internal bool done, closestRotation, ignoreTimeScale;
	internal float time;
	internal Func<V4> get;
	internal Action<V4> set;
	internal V4 from, to;

	float passed;
	bool started, backward, pingPong, destroyOnComplete;
	int legs = -1;
	LeanTweenType ease = LeanTweenType.linear;
	Action onComplete;
	Action<object> onCompleteObject;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnComplete(Action<object> onComplete)
	{
		onCompleteObject = onComplete;
		return this;
	}

	public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
	{
		ignoreTimeScale = useUnScaledTime;
		return this;
	}

	public LTDescr setDestroyOnComplete(bool doesDestroy)
	{
		destroyOnComplete = doesDestroy;
		return this;
	}

	// Runs there and back for ever.
	public LTDescr setLoopPingPong()
	{
		return setLoopPingPong(-1);
	}

	// Runs there and back the given times, -1 for ever.
	public LTDescr setLoopPingPong(int loops)
	{
		pingPong = true;
		legs = loops == -1 ? -1 : loops * 2;
		return this;
	}

	// One frame of dt seconds; true once the tween has run its time (an endless ping-pong never ends).
	internal bool Advance(float dt)
	{
		if (!started)
		{
			started = true;
			from = get();
			if (closestRotation)
			{
				to = new V4(Closest(from.X, to.X), Closest(from.Y, to.Y), Closest(from.Z, to.Z), 0f);
			}
		}
		passed += dt;
		bool end = passed >= time;
		float r = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
		Apply(backward ? 1f - r : r);
		if (!end)
		{
			return false;
		}

		if (!pingPong || --legs == 0)
		{
			return true;
		}

		passed = time > 0f ? passed - time : 0f;
		backward = !backward;
		return false;
	}

	void Apply(float r)
	{
		set(from + (to - from) * Ease(ease, r));
	}

	internal void Complete()
	{
		if (onComplete != null)
		{
			onComplete();
		}

		if (onCompleteObject != null)
		{
			// Always passes null, as this stub has no setOnCompleteParam; LeanTween passes the
			// value given to that setter.
			onCompleteObject(null);
		}

		if (destroyOnComplete && gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	static float Closest(float from, float to)
	{
		float d = Mathf.Repeat(to - from + 180f, 360f) - 180f;
		return from + d;
	}

	static float Bounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d)
		{
			return n * t * t;
		}

		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return n * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return n * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}

	internal static float Ease(LeanTweenType type, float t)
	{
		const float s = 1.70158f, s2 = s * 1.525f, PI = Mathf.PI;
		float u = t - 1f;
		switch (type)
		{
			case LeanTweenType.easeInQuad:
				return t * t;
			case LeanTweenType.easeOutQuad:
				return 1f - u * u;
			case LeanTweenType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
			case LeanTweenType.easeInCubic:
				return t * t * t;
			case LeanTweenType.easeOutCubic:
				return 1f + u * u * u;
			case LeanTweenType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : 1f + 4f * u * u * u;
			case LeanTweenType.easeInQuart:
				return t * t * t * t;
			case LeanTweenType.easeOutQuart:
				return 1f - u * u * u * u;
			case LeanTweenType.easeInOutQuart:
				return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * u * u * u * u;
			case LeanTweenType.easeInQuint:
				return t * t * t * t * t;
			case LeanTweenType.easeOutQuint:
				return 1f + u * u * u * u * u;
			case LeanTweenType.easeInOutQuint:
				return t < 0.5f ? 16f * t * t * t * t * t : 1f + 16f * u * u * u * u * u;
			case LeanTweenType.easeInSine:
				return 1f - Mathf.Cos(t * PI / 2f);
			case LeanTweenType.easeOutSine:
				return Mathf.Sin(t * PI / 2f);
			case LeanTweenType.easeInOutSine:
				return (1f - Mathf.Cos(t * PI)) / 2f;
			case LeanTweenType.easeInExpo:
				return t <= 0f ? 0f : Mathf.Pow(2f, 10f * u);
			case LeanTweenType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case LeanTweenType.easeInOutExpo:
				if (t <= 0f || t >= 1f)
				{
					return t;
				}

				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
			case LeanTweenType.easeInCirc:
				return 1f - Mathf.Sqrt(1f - t * t);
			case LeanTweenType.easeOutCirc:
				return Mathf.Sqrt(1f - u * u);
			case LeanTweenType.easeInOutCirc:
				return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - 4f * u * u) + 1f) / 2f;
			case LeanTweenType.easeInBounce:
				return 1f - Bounce(1f - t);
			case LeanTweenType.easeOutBounce:
				return Bounce(t);
			case LeanTweenType.easeInOutBounce:
				return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
			case LeanTweenType.easeInBack:
				return t * t * ((s + 1f) * t - s);
			case LeanTweenType.easeOutBack:
				return 1f + u * u * ((s + 1f) * u + s);
			case LeanTweenType.easeInOutBack:
				return t < 0.5f ? 2f * t * t * ((s2 + 1f) * 2f * t - s2) : 1f + 2f * u * u * ((s2 + 1f) * 2f * u + s2);
			case LeanTweenType.easeInElastic:
				if (t <= 0f || t >= 1f)
				{
					return t;
				}

				return -Mathf.Pow(2f, 10f * u) * Mathf.Sin((10f * t - 10.75f) * (2f * PI / 3f));
			case LeanTweenType.easeOutElastic:
				if (t <= 0f || t >= 1f)
				{
					return t;
				}

				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * (2f * PI / 3f)) + 1f;
			case LeanTweenType.easeInOutElastic:
				if (t <= 0f || t >= 1f)
				{
					return t;
				}

				float c = 2f * PI / 4.5f;
				return t < 0.5f ? -Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * c) / 2f
					: Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * c) / 2f + 1f;
			default:
				return t;
		}
	}
}
