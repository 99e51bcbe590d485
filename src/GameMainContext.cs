/*
 * The game's context. The SDK root calls mapBindings once at boot, after binding its own services:
 * every signal of the game gets one shared instance, each command is bound to the signal that runs
 * it, the data singletons are bound to the instances their static accessors hand out, and the
 * scene's own components are looked up in the loaded scene when a view asks for them.
 */
using System;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;

public class GameMainContext : GameContext
{
	protected override void mapBindings()
	{
		foreach (Type type in typeof(GameMainContext).Assembly.GetTypes())
		{
			if (typeof(BaseSignal).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters && injectionBinder.GetBinding(type) == null)
			{
				injectionBinder.Bind(type).ToSingleton();
			}
		}

		commandBinder.Bind<GameShowRateUsSignal>().To<GameShowRateUsCommand>();
		commandBinder.Bind<RequestGeneralLocalNotificationSignal>().To<RequestGeneralLocalNotificationCommand>();
		commandBinder.Bind<GameUITouchDownAnimationSignal>().To<GameUITouchDownAnimationCommand>();
		commandBinder.Bind<GameUITouchUpAnimationSignal>().To<GameUITouchUpAnimationCommand>();
		commandBinder.Bind<GameShowSelectPicSignal>().To<GameShowSelectPicCommand>();
		commandBinder.Bind<SaveImageSignal>().To<SaveImageCommand>();

		injectionBinder.Bind<GameRecordStateModel>().ToSingleton();
		injectionBinder.Bind<GameData>().ToValue(GameData.Instance);
		injectionBinder.Bind<StoreData>().ToValue(StoreData.Instance);
		injectionBinder.Bind<GameMainController>().ToSingleton();
		injectionBinder.Bind<CCCharacterManager>().ToSingleton();
		injectionBinder.Bind<SoundManager>().ToSingleton();
		injectionBinder.Bind<GamePluginManager>().ToSingleton();
		injectionBinder.GetInstance<GameData>();
	}
}

/// <summary>
/// Runs GameShowSelectPicCommand, which opens the painting scene's picture selection.
/// </summary>
public class GameShowSelectPicSignal : Signal
{
}
