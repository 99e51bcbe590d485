// Stand-in for the FingerGestures component: each Update it reads UnityEngine.Input (touches, else the left mouse
// button as finger 0), recognises finger down/up, drag, tap, swipe, pinch and two-finger drag, and sends them to
// its own GameObject as OnFingerDown, OnFingerUp, OnDrag, OnTap, OnSwipe, OnPinch and OnTwoFingerDrag messages.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	/// <summary>
	/// These thresholds are fixed here, in pixels and seconds; in FingerGestures the tap and swipe
	/// recognizers expose them as per-component settings.
	/// </summary>
	const float MoveTolerance = 5f, TapMaxDuration = 0.5f, SwipeMinDistance = 50f, SwipeMinVelocity = 100f;

	class Finger
	{
		public Vector2 start, last;
		public float startTime;
		public bool moved;
	}

	readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
	DragGesture drag, twoDrag;
	PinchGesture pinch;
	bool multi;
	float startGap, lastGap;
	Vector2 startCenter, lastCenter;

	void Send(string message, object arg)
	{
		gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static Dictionary<int, Vector2> ReadInput()
	{
		Dictionary<int, Vector2> now = new Dictionary<int, Vector2>();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
			{
				now[t.fingerId] = t.position;
			}
		}
		// With no touches only the left mouse button is read, as finger 0, so a mouse never gives
		// a pinch or two-finger drag here; FingerGestures' mouse input can also simulate a pinch
		// with the scroll wheel.
		if (Input.touchCount == 0 && Input.GetMouseButton(0))
		{
			now[0] = Input.mousePosition;
		}

		return now;
	}

	T Continuous<T>(T g, ContinuousGesturePhase phase, Vector2 position, Vector2 start, float startTime) where T : ContinuousGesture
	{
		g.Phase = phase;
		g.Position = position;
		g.StartPosition = start;
		g.StartTime = startTime;
		return g;
	}

	/// <summary>
	/// Only finger down and up, drag, tap, swipe, pinch and two-finger drag are recognised here;
	/// FingerGestures also has long-press and twist gestures, which this stub never sends.
	/// </summary>
	void Update()
	{
		Dictionary<int, Vector2> now = ReadInput();
		foreach (KeyValuePair<int, Vector2> p in now.Where(p => !fingers.ContainsKey(p.Key)).ToList())
		{
			fingers[p.Key] = new Finger { start = p.Value, last = p.Value, startTime = Time.time };
			Send("OnFingerDown", new FingerDownEvent { Position = p.Value });
		}
		foreach (KeyValuePair<int, Vector2> p in now)
		{
			Finger f = fingers[p.Key];
			f.moved |= (p.Value - f.start).magnitude > MoveTolerance;
		}
		if (now.Count >= 2)
		{
			TwoFingers(now);
		}
		else
		{
			EndTwoFingers();
		}

		if (now.Count == 1 && !multi)
		{
			OneFinger(now.First());
		}

		foreach (int id in fingers.Keys.Where(id => !now.ContainsKey(id)).ToList())
		{
			Finger f = fingers[id];
			fingers.Remove(id);
			if (drag != null && fingers.Count == 0)
			{
				Send("OnDrag", Continuous(new DragGesture(), ContinuousGesturePhase.Ended, f.last, f.start, f.startTime));
				drag = null;
			}
			float held = Time.time - f.startTime;
			Send("OnFingerUp", new FingerUpEvent { Position = f.last });
			if (multi)
			{
				continue;
			}

			float distance = (f.last - f.start).magnitude;
			if (!f.moved && held <= TapMaxDuration)
			{
				Send("OnTap", new TapGesture { Position = f.last, StartPosition = f.start, StartTime = f.startTime });
			}
			else if (f.moved && distance >= SwipeMinDistance && distance / Mathf.Max(held, 0.0001f) >= SwipeMinVelocity)
			{
				Send("OnSwipe", new SwipeGesture { Position = f.last, StartPosition = f.start, StartTime = f.startTime });
			}
		}
		if (fingers.Count == 0)
		{
			multi = false;
		}
	}

	void OneFinger(KeyValuePair<int, Vector2> p)
	{
		Finger f = fingers[p.Key];
		Vector2 delta = p.Value - f.last;
		f.last = p.Value;
		if (drag == null)
		{
			if (!f.moved)
			{
				return;
			}

			drag = Continuous(new DragGesture(), ContinuousGesturePhase.Started, p.Value, f.start, f.startTime);
			drag.DeltaMove = p.Value - f.start;
			Send("OnDrag", drag);
		}
		else if (delta != Vector2.zero)
		{
			DragGesture g = Continuous(new DragGesture(), ContinuousGesturePhase.Updated, p.Value, f.start, f.startTime);
			g.DeltaMove = delta;
			Send("OnDrag", drag = g);
		}
	}

	void TwoFingers(Dictionary<int, Vector2> now)
	{
		Vector2 a = now.Values.ElementAt(0), b = now.Values.ElementAt(1);
		Finger fa = fingers[now.Keys.ElementAt(0)];
		foreach (KeyValuePair<int, Vector2> p in now)
		{
			fingers[p.Key].last = p.Value;
		}

		float gap = Vector2.Distance(a, b);
		Vector2 center = (a + b) * 0.5f;
		if (!multi)
		{
			multi = true;
			if (drag != null)
			{
				Send("OnDrag", Continuous(new DragGesture(), ContinuousGesturePhase.Ended, drag.Position, drag.StartPosition, drag.StartTime));
			}

			drag = null;
			startGap = lastGap = gap;
			startCenter = lastCenter = center;
			return;
		}
		if (pinch == null && twoDrag == null)
		{
			if (Mathf.Abs(gap - startGap) > MoveTolerance)
			{
				pinch = Continuous(new PinchGesture(), ContinuousGesturePhase.Started, center, startCenter, fa.startTime);
				pinch.Delta = gap - startGap;
				Send("OnPinch", pinch);
			}
			else if ((center - startCenter).magnitude > MoveTolerance)
			{
				twoDrag = Continuous(new DragGesture(), ContinuousGesturePhase.Started, center, startCenter, fa.startTime);
				twoDrag.DeltaMove = center - startCenter;
				Send("OnTwoFingerDrag", twoDrag);
			}
		}
		else if (pinch != null && gap != lastGap)
		{
			PinchGesture g = Continuous(new PinchGesture(), ContinuousGesturePhase.Updated, center, startCenter, pinch.StartTime);
			g.Delta = gap - lastGap;
			Send("OnPinch", g);
		}
		else if (twoDrag != null && center != lastCenter)
		{
			DragGesture g = Continuous(new DragGesture(), ContinuousGesturePhase.Updated, center, startCenter, twoDrag.StartTime);
			g.DeltaMove = center - lastCenter;
			Send("OnTwoFingerDrag", g);
		}
		lastGap = gap;
		lastCenter = center;
	}

	void EndTwoFingers()
	{
		if (pinch != null)
		{
			Send("OnPinch", Continuous(new PinchGesture(), ContinuousGesturePhase.Ended, lastCenter, startCenter, pinch.StartTime));
		}

		if (twoDrag != null)
		{
			Send("OnTwoFingerDrag", Continuous(new DragGesture(), ContinuousGesturePhase.Ended, lastCenter, startCenter, twoDrag.StartTime));
		}

		pinch = null;
		twoDrag = null;
	}

	void OnDisable()
	{
		fingers.Clear();
		drag = twoDrag = null;
		pinch = null;
		multi = false;
	}
}
