/*
 * Seats the chosen characters on three chairs in click order. Start fills the free-chair list with
 * 1, 2, 3 and points every child PartyCharacterButton at OnClick. Each click builds a character,
 * dresses it, binds the dress mesh to the skeleton and places it at the button's position for the
 * first free chair. Once all three chairs are filled, the next button appears. PartyPlayAnimSignal
 * plays the eat clip on a seated character.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;
using System;
using System.Collections.Generic;
using TabTale.Plugins.Ads;

public class PartyCharacterUIControl : GameView {

	[SerializeField]
	private GameObject m_NextButton;
	[SerializeField]
	private Avatar tempAvatar;
	[Inject]
	public PartyPlayAnimSignal playAnimSignal {get; set;}

	private Transform characterParent;
	/// <summary>
	/// Free chair numbers, taken from the front, so chairs fill as 1, 2, 3.
	/// </summary>
	private List<int> emptyChairList = new List<int>();
	private Dictionary<int, CCCharacterControl> characterDic = new Dictionary<int, CCCharacterControl>();
	/// <summary>
	/// Character animations in click order, 0-based; PlayCharacterAnim indexes this list, not chair
	/// numbers.
	/// </summary>
	private List<CCCharacterAnimation> characterAnimList = new List<CCCharacterAnimation>();

	protected override void Start (){
		base.Start ();

		characterParent = GameObject.Find ("Character").transform;

		InitArray ();
		InitButton ();
	}

	protected override void AddListeners (){
		base.AddListeners ();
		playAnimSignal.AddListener (PlayCharacterAnim);
	}

	protected override void RemoveListeners (){
		playAnimSignal.RemoveListener (PlayCharacterAnim);
		base.RemoveListeners ();
	}

	private void InitButton(){
		PartyCharacterButton[] array = GetComponentsInChildren<PartyCharacterButton> ();
		foreach (PartyCharacterButton item in array) {
			item.onClick = OnClick;
		}
	}

	private void InitArray(){
		emptyChairList.Add (1);
		emptyChairList.Add (2);
		emptyChairList.Add (3);
	}

	private void OnClick(PartyCharacterButton button){
		if (emptyChairList.Count == 0)
			return;
		int index = emptyChairList [0];
        CCCharacterControl charCtrl = CCCharacterControl.CreateCharacter(button.characterID, null);
        CharacterAnimationData charAnimData = new CharacterAnimationData();
		// Taken before the dress loads, so it holds only the base skeleton that the dress bones
		// are bound to.
		Transform[] trans = charCtrl.GetComponentsInChildren<Transform> ();
		// D3 pads the number to three digits: the name kitty gives Character/kitty_001.
		string dressPath = string.Format ("Character/{0}_{1:D3}", button.m_CharacterName, 1);
		GameObject goTemp = CCLoad.LoadGameObject (dressPath, charCtrl.transform, true);
        if (goTemp == null) {
            return;
        }
		SkinnedMeshRenderer[] renders = goTemp.GetComponentsInChildren<SkinnedMeshRenderer> ();
		foreach (SkinnedMeshRenderer item in renders) {
			BindBone (trans, item);
		}

        if (button.characterID == GameCharacterID.Baby) {
            Transform head = GameObject.FindWithTag("Head").transform;
            head.SetParent(charCtrl.transform);
        }

		charCtrl.Animation.SetAnimatorController (button.m_AnimName);
        
        if (button.characterID == GameCharacterID.Baby) {
            // Cleared first, then set to the serialized avatar.
            charCtrl.gameObject.GetComponent<Animator>().avatar = null;
            charCtrl.gameObject.GetComponent<Animator>().avatar = tempAvatar;
        }
        charCtrl.Animation.SetAnimationData (charAnimData);
		characterAnimList.Add (charCtrl.Animation);
		charCtrl.Animation.SwitchAnimation ();

		if (!characterDic.ContainsKey (index)) {
			charCtrl.transform.SetParent (characterParent);
			// Chair 1 uses positions[0].
			charCtrl.transform.localPosition = button.positions[index - 1];
			characterDic.Add (index, charCtrl);
			emptyChairList.RemoveAt (0);
		}

		if (emptyChairList.Count == 0) {
			m_NextButton.SetActive (true);
		}

	}
		
	private  void RemoveCharacter(Transform parent)
	{
		parent.RemoveAllChildren();
	}

	private void UpdateBindBone(Transform[] hips){
		SkinnedMeshRenderer[] rends = GetComponentsInChildren<SkinnedMeshRenderer> ();
		foreach (SkinnedMeshRenderer item in rends) {
			BindBone(hips, item);
		}
	}

	/// <summary>
	/// Rebuilds the mesh's bone array from transforms with matching names, taking the first match;
	/// a bone with no match is left out.
	/// </summary>
	private void BindBone(Transform[] hips, SkinnedMeshRenderer smr){
		List<Transform> boneList = new List<Transform> ();
		for (int i = 0; i < smr.bones.Length; i++) {
			for (int j = 0; j < hips.Length; j++) {
				if (hips[j].name.Equals (smr.bones [i].name)) {
					boneList.Add (hips [j]);
					break;
				}
			}
		}
		smr.bones = boneList.ToArray ();
	}

	/// <summary>
	/// Always plays the baby eat clip.
	/// </summary>
	private void PlayCharacterAnim(int index)
	{
        characterAnimList [index].PlayAnimation (GameData.Instance.CA_Baby_Eat);
	}
}
