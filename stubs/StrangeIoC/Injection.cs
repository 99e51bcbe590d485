// Stand-in for StrangeIoC's injection binder (strange.extensions.injector): Bind<T>().To<U>()/.ToValue()/.ToSingleton(),
// GetInstance, and filling of every public [Inject] property (src/Inject.cs), base classes included.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace strange.extensions.injector.api
{
	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message)
		{
		}
	}
}

namespace strange.extensions.injector.impl
{
	using strange.extensions.injector.api;
	using strange.extensions.mediation.impl;

	public class InjectionBinding
	{
		internal Type concrete;
		internal object value;
		internal bool singleton, valueInjected, weak;
		internal object instance;
		internal InjectionBinding previous;

		internal InjectionBinding(Type key)
		{
			concrete = key;
		}

		public InjectionBinding To<U>()
		{
			concrete = typeof(U);
			instance = null;
			return this;
		}

		public InjectionBinding ToValue(object o)
		{
			value = o;
			valueInjected = false;
			return this;
		}

		public InjectionBinding ToSingleton()
		{
			singleton = true;
			return this;
		}
	}

	public class InjectionBinder
	{
		readonly Dictionary<(Type, object), InjectionBinding> bindings = new Dictionary<(Type, object), InjectionBinding>();

		public InjectionBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public InjectionBinding Bind(Type type)
		{
			bindings.TryGetValue((type, null), out InjectionBinding old);
			if (old != null && old.weak)
			{
				old.weak = false;
				return old;
			}
			var b = new InjectionBinding(type) { previous = old };
			bindings[(type, null)] = b;
			return b;
		}

		public InjectionBinding GetBinding(Type type, object name = null)
		{
			bindings.TryGetValue((type, name), out InjectionBinding b);
			return b;
		}

		public T GetInstance<T>(object name = null)
		{
			return (T)GetInstance(typeof(T), name);
		}

		public object GetInstance(Type type, object name = null)
		{
			InjectionBinding b = GetBinding(type, name);
			if (b == null)
			{
				throw new InjectionException("No binding for " + type.FullName + (name != null ? " named " + name : ""));
			}

			if (b.value != null)
			{
				if (!b.valueInjected)
				{
					b.valueInjected = true;
					if (!(b.value is View))
					{
						Inject(b.value);
					}
				}
				return b.value;
			}
			if (!b.singleton)
			{
				return Create(b.concrete);
			}

			if (typeof(Component).IsAssignableFrom(b.concrete))
			{
				if ((b.instance as Component) == null)
				{
					// Looking in the scene for an existing component happens only in this stub;
					// StrangeIoC's injector never searches the scene.
					var found = UnityEngine.Object.FindObjectOfType(b.concrete) as Component;
					b.instance = found;
					if (found == null)
					{
						b.instance = Create(b.concrete);
					}
					else if (!(found is View))
					{
						Inject(found);
					}
				}
				return b.instance;
			}
			if (b.instance == null && b.previous != null && b.previous.singleton && b.previous.value == null && b.previous.concrete == b.concrete)
			{
				b.instance = b.previous.instance;
			}

			if (b.instance == null)
			{
				b.instance = Activator.CreateInstance(b.concrete);
				Inject(b.instance);
			}
			return b.instance;
		}

		/// <summary>
		/// Only the parameterless constructor is used and no [PostConstruct] method is called here,
		/// unlike StrangeIoC, which injects constructors and calls post-construct methods after
		/// filling properties.
		/// </summary>
		object Create(Type t)
		{
			if (typeof(Component).IsAssignableFrom(t))
			{
				Component c = new GameObject(t.Name).AddComponent(t);
				if (!(c is View))
				{
					Inject(c);
				}

				return c;
			}
			object o = Activator.CreateInstance(t);
			Inject(o);
			return o;
		}

		public object Inject(object target, Func<Type, object, (bool, object)> supply = null)
		{
			foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				var attr = p.GetCustomAttribute<Inject>(true);
				if (attr == null || !p.CanWrite)
				{
					continue;
				}

				(bool given, object v) = supply != null ? supply(p.PropertyType, attr.name) : (false, null);
				p.SetValue(target, given ? v : GetInstance(p.PropertyType, attr.name));
			}
			return target;
		}

		internal void BindWeakSingleton(Type type)
		{
			if (GetBinding(type) == null)
			{
				Bind(type).ToSingleton().weak = true;
			}
		}
	}
}
