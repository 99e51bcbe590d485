// Stand-in for StrangeIoC's context and mediation (strange.extensions.context, strange.extensions.mediation): the context
// holds the injection and command binders; a View registers with the current context when it wakes and is injected.
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.injector.impl;

namespace strange.extensions.context.api
{
	public interface IContext
	{
		void AddView(object view);
	}
}

namespace strange.extensions.context.impl
{
	using strange.extensions.context.api;

	public class Context : IContext
	{
		public static IContext firstContext;

		public virtual void AddView(object view)
		{
		}
	}

	public class MVCSContext : Context
	{
		public InjectionBinder injectionBinder { get; private set; }
		public CommandBinder commandBinder { get; private set; }

		public MVCSContext()
		{
			injectionBinder = new InjectionBinder();
			commandBinder = new CommandBinder(injectionBinder);
		}

		protected virtual void mapBindings()
		{
		}

		internal void MapBindings()
		{
			mapBindings();
		}

		public override void AddView(object view)
		{
			injectionBinder.Inject(view);
		}
	}
}

namespace strange.extensions.mediation.impl
{
	using strange.extensions.context.impl;

	public class View : MonoBehaviour
	{
		public bool registeredWithContext { get; private set; }

		protected virtual void Awake()
		{
			// Only Context.firstContext is tried, and Start never tries again; StrangeIoC's View
			// first climbs its parents for a ContextView and tries again from Start.
			if (Context.firstContext == null)
			{
				Debug.LogWarning(GetType().Name + ": no context to register with");
				return;
			}
			Context.firstContext.AddView(this);
			registeredWithContext = true;
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDestroy()
		{
		}
	}
}
