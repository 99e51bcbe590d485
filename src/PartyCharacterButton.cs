/*
 * Character choice button that passes itself to onClick; positions holds seat placements indexed
 * by seat number minus one.
 */
using System;
using UnityEngine;
using TabTale;

public class PartyCharacterButton : CCButton {

	public string m_CharacterName;
	public int m_CharacterIndex;
	public string m_AnimName;
	public Vector3[] positions;

	public GameCharacterID characterID;

	/// <summary>
	/// Defaults to a no-op, so a click before wiring does nothing.
	/// </summary>
	public Action<PartyCharacterButton> onClick = t => {};

	protected override void Start (){
		base.Start ();
	}

	protected override void OnButtonClick(){
		base.OnButtonClick ();
		onClick (this);
	}
}
