/*
 * The ad shelf's index file, read from its JSON:
 *   { "update_time": "2016-05-01 10:00:00", "loop_delay": 8, "main_app": "id or empty",
 *     "data": [ { "id": "...", "icon": "http://.../icon.png" }, ... ] }
 * PhaseData gives null when a required key is missing or of another kind; entries without an id
 * or icon are dropped.
 */
namespace RenreRia.EmbeddedAdvertising
{
	using System.Collections.Generic;
	using Boomlagoon.JSON;

	public class TallenorAdIndexAppData
	{
		public string Id { get; private set; }

		public string Icon { get; private set; }

		public static TallenorAdIndexAppData PhaseData(JSONObject pJson)
		{
			if (pJson == null || pJson.GetString("id") == null || pJson.GetString("icon") == null)
			{
				return null;
			}
			return new TallenorAdIndexAppData { Id = pJson.GetString("id"), Icon = pJson.GetString("icon") };
		}
	}

	public class TallenorAdIndexData
	{
		public string UpdateTime { get; private set; }

		//轮播间隔(秒)
		public double LoopDelay { get; private set; }

		public string MainAppId { get; private set; }

		public List<TallenorAdIndexAppData> AppDatas { get; private set; }

		public static TallenorAdIndexData PhaseData(JSONObject pJson)
		{
			JSONArray tArray = pJson.GetArray("data");
			if (tArray == null || pJson.GetString("update_time") == null || double.IsNaN(pJson.GetNumber("loop_delay")))
			{
				return null;
			}
			TallenorAdIndexData tData = new TallenorAdIndexData();
			tData.UpdateTime = pJson.GetString("update_time");
			tData.LoopDelay = pJson.GetNumber("loop_delay");
			tData.MainAppId = pJson.GetString("main_app");
			tData.AppDatas = new List<TallenorAdIndexAppData>();
			foreach (JSONValue tValue in tArray)
			{
				TallenorAdIndexAppData tApp = TallenorAdIndexAppData.PhaseData(tValue.Obj);
				if (tApp != null)
				{
					tData.AppDatas.Add(tApp);
				}
			}
			return tData;
		}
	}
}
