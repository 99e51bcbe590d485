// The game's context: every [Inject] property resolves, and each command runs when its signal is dispatched.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using Xunit;

public class ContextTests
{
	[Fact]
	public void EveryInjectedPropertyOfTheGameResolvesFromTheBootedContext()
	{
		TestHost.Start();
		// Takes the injection binder of the booted game's root context, the one the game's objects
		// are injected from.
		var binder = ((GameContext)GameApplication.Instance.ModuleContainer.Get<StrangeRoot>().GameRoot.context).injectionBinder;
		Type[] types = typeof(GameMainController).Assembly.GetTypes();
		var unbound = new List<string>();
		foreach (Type type in types)
		{
			// DeclaredOnly checks each property once, on the type that declares it, rather than
			// again on every subclass.
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				var attr = p.GetCustomAttribute<Inject>(true);
				// Skipped: properties without Inject, open generic types that can't be resolved,
				// and command properties the dispatching signal supplies.
				if (attr == null || p.PropertyType.ContainsGenericParameters || FromSignal(type, p.PropertyType, types))
				{
					continue;
				}
				// Failures are collected rather than thrown, so one run lists every unbound
				// property with the binder's message.
				try
				{
					Assert.NotNull(binder.GetInstance(p.PropertyType, attr.name));
				}
				catch (Exception e)
				{
					unbound.Add(type.Name + "." + p.Name + ": " + e.Message);
				}
			}
		}
		Assert.Empty(unbound);
	}

	/// <summary>A command's property filled from its signal's values (XCommand runs on XSignal or XsSignal).</summary>
	static bool FromSignal(Type command, Type property, Type[] types)
	{
		// Only command types get values from a signal.
		if (!typeof(Command).IsAssignableFrom(command))
		{
			return false;
		}
		// For GameShowRateUsCommand the stem is GameShowRateUs; a type such as
		// GameShowRateUsSignal matches when its generic base type lists the property's type among
		// its arguments.
		string stem = command.Name.Replace("Command", "");
		return types.Where(t => t.Name.StartsWith(stem) && t.Name.EndsWith("Signal")).Any(t => t.BaseType.IsGenericType && t.BaseType.GetGenericArguments().Contains(property));
	}

	[Fact]
	public void EachCommandRunsWhenItsSignalIsDispatched()
	{
		TestHost.Start("CoverPage", 2);
		var ran = new List<string>();
		Action<Command> before = CommandBinder.Executing;
		// Chains onto any existing hook so it still runs, and records each command's type name in
		// execution order; the finally block puts the old hook back for other tests.
		CommandBinder.Executing = c => { before?.Invoke(c); ran.Add(c.GetType().Name); };
		try
		{
			Transform button = new GameObject("button").transform;
			TestHost.Get<GameUITouchDownAnimationSignal>().Dispatch(button);
			// Touch down scales the button to 1.1 and touch up back to 1.
			Assert.Equal(Vector3.one * 1.1f, button.localScale);
			TestHost.Get<GameUITouchUpAnimationSignal>().Dispatch(button);
			Assert.Equal(Vector3.one, button.localScale);
			TestHost.Get<GameShowRateUsSignal>().Dispatch();
			TestHost.Get<RequestGeneralLocalNotificationSignal>().Dispatch();
			TestHost.Get<GameShowSelectPicSignal>().Dispatch();
		}
		finally
		{
			CommandBinder.Executing = before;
		}
		// Order matters: each command must run exactly once, in the order its signal was
		// dispatched.
		Assert.Equal(new[] { "GameUITouchDownAnimationCommand", "GameUITouchUpAnimationCommand", "GameShowRateUsCommand",
			"RequestGeneralLocalNotificationCommand", "GameShowSelectPicCommand" }, ran);
	}
}
