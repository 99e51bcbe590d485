/*
 * Save record for one character's outfit choices, turned into JSON through LitJson's JsonMapper.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

public class TallenorCharacterRecordData
{
	public GameCharacterID selfCharacterType;
	public List<string> clothRecordList = new List<string>();

	public string ToJsonString()
	{
		return JsonMapper.ToJson(this);
	}
}
