// Stand-in for the publisher SDK's back-button, rate-us and network services (TabTale.BackButtonService, RateUsService,
// NetworkCheck): a stack of back-button listeners, a persistent rate-us "never show" flag, reachability from the engine.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
	public interface IBackButtonListener
	{
		bool HandleBackButtonPress();
	}

	public interface IBackButtonService
	{
		void AddListener(IBackButtonListener listener);
		void RemoveListener(IBackButtonListener listener);
	}

	public class BackButtonService : IBackButtonService
	{
		readonly List<IBackButtonListener> listeners = new List<IBackButtonListener>();

		public void AddListener(IBackButtonListener listener)
		{
			listeners.Remove(listener);
			listeners.Add(listener);
		}

		public void RemoveListener(IBackButtonListener listener)
		{
			listeners.Remove(listener);
		}

		public void HandleBackButton()
		{
			listeners.RemoveAll(l => l is Object o && o == null);
			if (listeners.Count > 0 && listeners[listeners.Count - 1].HandleBackButtonPress())
			{
				return;
			}

			DefaultBackButtonAction();
		}

		public void DefaultBackButtonAction()
		{
			Debug.Log("Back button: default action, quitting");
			Application.Quit();
		}
	}

	public enum RateUsDialogResult
	{
		Rate,
		Close
	}

	public interface IRateUsService
	{
	}

	public class RateUsStateData : IStateData
	{
		public bool neverShow;

		public string GetStateName()
		{
			return "RateUsState";
		}
	}

	public class RateUsService : StateModel<RateUsStateData>, IRateUsService
	{
		public bool NeverShow
		{
			get
			{
				return _data.neverShow;
			}
		}

		public void DialogResultEvent(RateUsDialogResult result, bool neverShowAgain)
		{
			Debug.Log("Rate us: " + result);
			if (!neverShowAgain || _data.neverShow)
			{
				return;
			}

			_data.neverShow = true;
			Save();
		}
	}

	public class NetworkCheck
	{
		public bool HasInternetConnection()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}
