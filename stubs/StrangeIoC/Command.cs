// Stand-in for StrangeIoC's signal command binder (strange.extensions.command): each Dispatch of a bound signal makes
// new commands, injects them (the signal's values fill the [Inject] properties of their types) and calls Execute().
using System;
using System.Collections.Generic;
using strange.extensions.injector.impl;
using strange.extensions.signal.api;

namespace strange.extensions.command.impl
{
	public class Command
	{
		public bool retain { get; private set; }

		public virtual void Execute()
		{
		}

		public void Retain()
		{
			retain = true;
		}

		public void Release()
		{
			retain = false;
		}
	}

	public class CommandBinding
	{
		internal readonly List<Type> commands = new List<Type>();

		public CommandBinding To<C>() where C : Command
		{
			commands.Add(typeof(C));
			return this;
		}
	}

	public class CommandBinder
	{
		readonly InjectionBinder injectionBinder;
		readonly Dictionary<Type, CommandBinding> bindings = new Dictionary<Type, CommandBinding>();

		/// <summary>Told of each command just before it executes (the Player prints it).</summary>
		public static Action<Command> Executing;

		public CommandBinder(InjectionBinder injectionBinder)
		{
			this.injectionBinder = injectionBinder;
		}

		public CommandBinding Bind<S>() where S : IBaseSignal
		{
			return Bind(typeof(S));
		}

		public CommandBinding Bind(Type signalType)
		{
			if (bindings.TryGetValue(signalType, out CommandBinding b))
			{
				return b;
			}

			b = bindings[signalType] = new CommandBinding();
			injectionBinder.BindWeakSingleton(signalType);
			var signal = (IBaseSignal)injectionBinder.GetInstance(signalType);
			signal.AddListener((s, args) => Run(b, s.GetTypes(), args));
			return b;
		}

		void Run(CommandBinding b, Type[] types, object[] args)
		{
			foreach (Type t in b.commands.ToArray())
			{
				var used = new bool[args.Length];
				var cmd = (Command)Activator.CreateInstance(t);
				injectionBinder.Inject(cmd, (type, name) =>
				{
					for (int i = 0; name == null && i < args.Length; i++)
					{
						if (!used[i] && types[i] == type)
						{
							used[i] = true;
							return (true, args[i]);
						}
					}

					return (false, null);
				});
				Executing?.Invoke(cmd);
				cmd.Execute();
			}
		}
	}
}
