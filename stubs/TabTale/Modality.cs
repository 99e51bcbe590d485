// Stand-in for the publisher SDK's modality (TabTale.IModalityManager, AppModalHandle, AppModalView, ModalsCanvas):
// popups named by a handle load from Resources (null when not shipped, logged) and open one at a time, in order.
using System.Collections.Generic;
using UnityEngine;
using TabTale;

public class AppModalHandle
{
	public string name;
	public IModalMaskType maskType;

	public AppModalHandle(string name, IModalMaskType maskType = IModalMaskType.Masked)
	{
		this.name = name;
		this.maskType = maskType;
	}
}

namespace TabTale
{
	public enum IModalMaskType
	{
		Masked,
		NonMasked
	}

	public interface IModalityManager
	{
		void Add(AppModalHandle handle, bool queue, bool priority);
		bool IsModalPresent { get; }
	}

	public class ModalityManager : IModalityManager
	{
		readonly List<AppModalHandle> waiting = new List<AppModalHandle>();
		AppModalView current;

		public bool IsModalPresent
		{
			get
			{
				return current != null;
			}
		}

		public void Add(AppModalHandle handle, bool queue, bool priority)
		{
			if (!queue && IsModalPresent)
			{
				return;
			}

			if (priority)
			{
				waiting.Insert(0, handle);
			}
			else
			{
				waiting.Add(handle);
			}

			OpenNext();
		}

		void OpenNext()
		{
			var canvas = Object.FindObjectOfType<ModalsCanvas>();
			while (!IsModalPresent && waiting.Count > 0)
			{
				AppModalHandle h = waiting[0];
				waiting.RemoveAt(0);
				var prefab = Resources.Load<GameObject>(h.name);
				if (prefab == null)
				{
					Debug.LogWarning("Modal '" + h.name + "' is not shipped");
					continue;
				}
				var go = Object.Instantiate(prefab, canvas != null ? canvas.transform : null);
				current = go.GetComponent<AppModalView>();
				if (current == null)
				{
					current = go.AddComponent<AppModalView>();
				}

				current.manager = this;
				if (canvas != null)
				{
					canvas.mask.SetActive(h.maskType == IModalMaskType.Masked);
				}
			}
		}

		internal void Closed(AppModalView view)
		{
			if (!ReferenceEquals(view, current))
			{
				return;
			}

			current = null;
			var canvas = Object.FindObjectOfType<ModalsCanvas>();
			if (canvas != null)
			{
				canvas.mask.SetActive(false);
			}

			OpenNext();
		}
	}

	public class AppModalView : MonoBehaviour
	{
		internal ModalityManager manager;

		public void Close()
		{
			if (manager != null)
			{
				manager.Closed(this);
			}

			Destroy(gameObject);
		}

		void OnDestroy()
		{
			if (manager != null)
			{
				manager.Closed(this);
			}
		}
	}

	public class ModalsCanvas : MonoBehaviour
	{
		public GameObject mask;
	}
}
