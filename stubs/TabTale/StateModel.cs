// Stand-in for the publisher SDK's state models (TabTale.StateModel<T>, IStateData, InventoryStateModel, IAPConfigModel)
// and its small data types: each state is a JSON file (LitJson) in Application.persistentDataPath, read on first use.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace TabTale
{
	public interface IStateData
	{
		string GetStateName();
	}

	public class StateModel<T> where T : class, IStateData, new()
	{
		T data;

		protected T _data
		{
			get
			{
				if (data == null)
				{
					Load();
				}

				return data;
			}
		}

		string FilePath
		{
			get
			{
				return Path.Combine(Application.persistentDataPath, new T().GetStateName() + ".json");
			}
		}

		void Load()
		{
			string path = FilePath;
			if (File.Exists(path))
			{
				try
				{
					data = JsonMapper.ToObject<T>(File.ReadAllText(path));
				}
				catch (Exception e)
				{
					Debug.LogWarning("State file " + path + " unreadable: " + e.Message);
				}
			}
			if (data == null)
			{
				data = new T();
			}
		}

		public void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonMapper.ToJson(_data));
		}
	}

	public class InventoryStateData : IStateData
	{
		public Dictionary<string, int> items = new Dictionary<string, int>();

		public string GetStateName()
		{
			return "InventoryState";
		}
	}

	public class InventoryStateModel : StateModel<InventoryStateData>
	{
		public void SetQuantity(string itemId, int quantity)
		{
			_data.items[itemId] = quantity;
			Save();
		}

		public int GetQuantity(string itemId)
		{
			_data.items.TryGetValue(itemId, out int quantity);
			return quantity;
		}
	}

	public class IAPConfigModel
	{
		public string GetIAPId(string key)
		{
			return key;
		}
	}

	public class GenericPropertyData
	{
	}

	public enum GameElementType
	{
		State
	}

	public class GameElementData
	{
		public GameElementType type;
		public string key;
		public int value;

		public GameElementData(GameElementType type, string key, int value)
		{
			this.type = type;
			this.key = key;
			this.value = value;
		}
	}

	public static class CollectionExtensions
	{
		public static string ArrayString<T>(this IEnumerable<T> items)
		{
			return "[" + string.Join(", ", items) + "]";
		}

		public static List<T> Clone<T>(this List<T> items)
		{
			return new List<T>(items);
		}
	}
}
