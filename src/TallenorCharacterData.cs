/*
 * Plain data describing one dressable character: its bone parent, name, person type and index, and
 * starting dress group.
 */
using UnityEngine;

public class TallenorCharacterData
{
	//角色prefab的parent,不换装的backpack节点用到
	public Transform targetBoneTrans;

	//TallenorCharacter中文集合下的某一个人的索引 C003
	public string targetPersonName;

	//人物类型
	public DressPersonType targetPersonType;

	//对应type下的人物在list里面的下标
	public int targetPersonIndex;

	//人物初始换装组信息
	public GameDressGroup initDressGroup = GameDressGroup.None;
}
