// Stand-in for the publisher SDK's root (TabTale.GameApplication, ModuleContainer, StrangeRoot, GameRoot, GameContext)
// and its GameView: Boot makes the SDK root object, binds the SDK's own services, then the game context's bindings.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using TabTale.Publishing;

namespace TabTale
{
	public class GameContext : MVCSContext
	{
	}

	public class GameRoot
	{
		public IContext context;
	}

	public class StrangeRoot
	{
		public GameRoot GameRoot;
	}

	public class ModuleContainer
	{
		readonly Dictionary<Type, object> modules = new Dictionary<Type, object>();

		public void Add(object module)
		{
			modules[module.GetType()] = module;
		}

		public T Get<T>() where T : class
		{
			modules.TryGetValue(typeof(T), out object m);
			return m as T;
		}
	}

	public class GameApplication : MonoBehaviour
	{
		public static GameApplication Instance { get; private set; }
		public ModuleContainer ModuleContainer { get; private set; }
		BackButtonService backButtons;

		public static void Boot(GameContext gameContext)
		{
			if (Instance != null)
			{
				DestroyImmediate(Instance.gameObject);
			}

			Context.firstContext = gameContext;
			var root = new GameObject("GameApplication");
			DontDestroyOnLoad(root);
			Instance = root.AddComponent<GameApplication>();
			Instance.ModuleContainer = new ModuleContainer();
			Instance.ModuleContainer.Add(new StrangeRoot { GameRoot = new GameRoot { context = gameContext } });

			var dialog = new GameObject("DialogCanvas");
			dialog.transform.SetParent(root.transform, false);
			var modals = new GameObject("ModalsCanvas").AddComponent<ModalsCanvas>();
			modals.transform.SetParent(dialog.transform, false);
			modals.mask = new GameObject("Mask");
			modals.mask.transform.SetParent(modals.transform, false);
			modals.mask.AddComponent<Image>().color = new Color(0, 0, 0, 0.6431373f);
			modals.mask.SetActive(false);

			var ib = gameContext.injectionBinder;
			Instance.backButtons = new BackButtonService();
			ib.Bind<BackButtonService>().ToValue(Instance.backButtons);
			ib.Bind<IBackButtonService>().ToValue(Instance.backButtons);
			var rateUs = new RateUsService();
			ib.Bind<RateUsService>().ToValue(rateUs);
			ib.Bind<IRateUsService>().ToValue(rateUs);
			ib.Bind<IModalityManager>().To<ModalityManager>().ToSingleton();
			ib.Bind<NetworkCheck>().ToSingleton();
			ib.Bind<ILocationManager>().To<LocationManager>().ToSingleton();
			ib.Bind<IRewardedAds>().To<RewardedAds>().ToSingleton();
			ib.Bind<IBillingService>().To<BillingService>().ToSingleton();
			ib.Bind<InventoryStateModel>().ToSingleton();
			ib.Bind<IAPConfigModel>().ToSingleton();
			ib.Bind<Analytics.AnalyticsService>().ToSingleton();
			foreach (Type t in new[] { typeof(LocationClosedSignal), typeof(RewardedAdReadySignal), typeof(RewardedAdResultSignal),
				typeof(RequestAppShelfSignal), typeof(PurchasesRestoredSignal), typeof(IAPPurchaseDoneSignal) })
			{
				ib.Bind(t).ToSingleton();
			}

			gameContext.commandBinder.Bind<RequestRestoreSignal>().To<RestorePurchasesCommand>();
			gameContext.commandBinder.Bind<RequestRewardedAdsSignal>().To<RequestRewardedAdCommand>();
			gameContext.MapBindings();
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				backButtons.HandleBackButton();
			}
		}
	}

	public class GameView : View
	{
		protected override void Awake()
		{
			base.Awake();
			if (!registeredWithContext)
			{
				return;
			}

			OnRegister();
			AddListeners();
		}

		protected override void OnDestroy()
		{
			if (registeredWithContext)
			{
				RemoveListeners();
				OnUnRegister();
			}
			base.OnDestroy();
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnRegister()
		{
		}

		protected virtual void OnUnRegister()
		{
		}

		protected virtual void AddListeners()
		{
		}

		protected virtual void RemoveListeners()
		{
		}
	}

	public class RestorePurchasesCommand : Command
	{
		[Inject]
		public IBillingService billingService { get; set; }
		[Inject]
		public PurchasesRestoredSignal restoredSignal { get; set; }

		public override void Execute()
		{
			restoredSignal.Dispatch(billingService.RestorePurchases());
		}
	}

	public class RequestRewardedAdCommand : Command
	{
		[Inject]
		public GameElementData data { get; set; }
		[Inject]
		public RewardedAdResultSignal resultSignal { get; set; }

		public override void Execute()
		{
			Debug.Log("Rewarded ad: none available for " + data.key);
			resultSignal.Dispatch(false, data);
		}
	}
}
