/*
 * Process-wide holder, created on first access, of character animations keyed by seat number 1 to
 * 3, which the drag code reads.
 */
using System.Collections.Generic;
using TabTale;

public class PartyData {

	public Dictionary<int, CCCharacterAnimation> charAnimList;

	private static PartyData instance = null;
	public static PartyData Instance {
		get {
			if (instance == null) {
				instance = new PartyData();
			}
			return instance;
		}
	}

	public  PartyData() {
		charAnimList = new Dictionary<int, CCCharacterAnimation>();
	}
}
