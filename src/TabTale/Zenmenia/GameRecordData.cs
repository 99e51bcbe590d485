/*
 * The saved game record that GameRecordStateModel reads and writes; LitJson stores it field by
 * field under the state name GameRecordState. A new record is a first run: the first-time flow is
 * on, the key-value store is an empty JSON object and the star bar holds one star per cake scene.
 */
using System;
using System.Collections.Generic;

namespace TabTale.Zenmenia
{
	public class GameRecordData : IStateData
	{
		public string appVersion = string.Empty;
		public int totalTime;
		public int totalSessionNum;
		public int totalPurchaseNum;
		public bool firstTimeFlow = true;
		public bool firstTimeFlow1;
		public bool firstTimeFlow2;
		public bool firstTimeFlow3;
		public int sceneEntryTimes;
		//已解锁配方 ";A;B"
		public string UnlockRecipeItem = string.Empty;
		public string firstEnterScenes = string.Empty;
		public string finishedPhotoGestureTips = string.Empty;
		public bool firstMainEndRateUsUsed;
		public DateTime dailyTime;
		public bool firstMsgShowed;
		public bool firstMsgTwoNextShowed;
		public int isGodOrReset;
		public int durationTime;
		public int scene_entry_count;
		public int homeGiftOpened;
		public int homeGiftUsed;
		public int homeGiftRemoved;
		//通用存储 JSON
		public string SaveStr = "{}";
		public int permissionRequestFlag;
		public List<string> cakePhotoPaths;
		public int starCount;
		public int curStarsNum;
		//生日,婚礼,纸杯,果汁四个场景各一颗
		public int maxStarsNum = 4;

		public string GetStateName() { return "GameRecordState"; }
	}
}
