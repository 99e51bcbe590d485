// Stand-in for StrangeIoC's signals (strange.extensions.signal): listeners called in the order they were added,
// AddOnce listeners dropped before their call, removal during a Dispatch is safe.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.api
{
	public interface IBaseSignal
	{
		void AddListener(Action<IBaseSignal, object[]> callback);
		void Dispatch(object[] args);
		Type[] GetTypes();
	}
}

namespace strange.extensions.signal.impl
{
	using strange.extensions.signal.api;

	public abstract class BaseSignal : IBaseSignal
	{
		sealed class Entry
		{
			public Delegate listener;
			public bool once;
		}

		readonly List<Entry> entries = new List<Entry>();

		protected void Add(Delegate listener, bool once)
		{
			// A delegate is kept once across AddListener and AddOnce together, whereas StrangeIoC
			// holds regular and once-listeners apart, so the same callback can sit in both.
			if (listener != null && entries.FindIndex(e => e.listener.Equals(listener)) < 0)
			{
				entries.Add(new Entry { listener = listener, once = once });
			}
		}

		protected void Remove(Delegate listener)
		{
			int i = entries.FindIndex(e => e.listener.Equals(listener));
			if (i >= 0)
			{
				entries.RemoveAt(i);
			}
		}

		public void AddListener(Action<IBaseSignal, object[]> callback)
		{
			Add(callback, false);
		}

		public abstract Type[] GetTypes();
		protected abstract void Invoke(Delegate listener, object[] args);

		/// <summary>Told of each dispatch (the Player prints it).</summary>
		public static Action<IBaseSignal> Dispatched;

		public void Dispatch(object[] args)
		{
			Dispatched?.Invoke(this);
			// Listeners run from one list in the order they were added; StrangeIoC's Signal calls
			// all regular listeners first, then the once-listeners, then the IBaseSignal
			// listeners.
			foreach (Entry e in entries.ToArray())
			{
				if (!entries.Contains(e))
				{
					continue;
				}

				if (e.once)
				{
					entries.Remove(e);
				}

				if (e.listener is Action<IBaseSignal, object[]> raw)
				{
					raw(this, args);
				}
				else
				{
					Invoke(e.listener, args);
				}
			}
		}
	}

	public class Signal : BaseSignal
	{
		public void AddListener(Action callback)
		{
			Add(callback, false);
		}

		public void AddOnce(Action callback)
		{
			Add(callback, true);
		}

		public void RemoveListener(Action callback)
		{
			Remove(callback);
		}

		public void Dispatch()
		{
			Dispatch(new object[0]);
		}

		public override Type[] GetTypes()
		{
			return new Type[0];
		}

		protected override void Invoke(Delegate l, object[] a)
		{
			((Action)l)();
		}
	}

	public class Signal<T> : BaseSignal
	{
		public void AddListener(Action<T> callback)
		{
			Add(callback, false);
		}

		public void AddOnce(Action<T> callback)
		{
			Add(callback, true);
		}

		public void RemoveListener(Action<T> callback)
		{
			Remove(callback);
		}

		public void Dispatch(T a)
		{
			Dispatch(new object[] { a });
		}

		public override Type[] GetTypes()
		{
			return new[] { typeof(T) };
		}

		protected override void Invoke(Delegate l, object[] a)
		{
			((Action<T>)l)((T)a[0]);
		}
	}

	public class Signal<T, U> : BaseSignal
	{
		public void AddListener(Action<T, U> callback)
		{
			Add(callback, false);
		}

		public void AddOnce(Action<T, U> callback)
		{
			Add(callback, true);
		}

		public void RemoveListener(Action<T, U> callback)
		{
			Remove(callback);
		}

		public void Dispatch(T a, U b)
		{
			Dispatch(new object[] { a, b });
		}

		public override Type[] GetTypes()
		{
			return new[] { typeof(T), typeof(U) };
		}

		protected override void Invoke(Delegate l, object[] a)
		{
			((Action<T, U>)l)((T)a[0], (U)a[1]);
		}
	}

	public class Signal<T, U, V> : BaseSignal
	{
		public void AddListener(Action<T, U, V> callback)
		{
			Add(callback, false);
		}

		public void AddOnce(Action<T, U, V> callback)
		{
			Add(callback, true);
		}

		public void RemoveListener(Action<T, U, V> callback)
		{
			Remove(callback);
		}

		public void Dispatch(T a, U b, V c)
		{
			Dispatch(new object[] { a, b, c });
		}

		public override Type[] GetTypes()
		{
			return new[] { typeof(T), typeof(U), typeof(V) };
		}

		protected override void Invoke(Delegate l, object[] a)
		{
			((Action<T, U, V>)l)((T)a[0], (U)a[1], (V)a[2]);
		}
	}
}
