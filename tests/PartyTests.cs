/*
 * Builds the Party scene by hand and then plays it through with simulated drags. StartParty first
 * registers four guests' character prefabs and numbered body prefabs. It then wires the scene's
 * PartySceneManager to its button, particles, seat drag and food drag while the manager is kept
 * inactive. MakerCake supplies the three dishes, which go to GameData before the manager is
 * switched back on. Drag turns a pair of world points into a Started, Updated and Ended gesture,
 * and GuestsOf reads the manager's private guest list. The first test checks the laid table; the
 * second seats the guests, feeds every piece and checks that the party ends.
 */
using System.Collections.Generic;
using System.Linq;
using Gesture;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartyTests
{
	/// <summary>
	/// Four guest IDs are registered here, but the first test expects only three distinct character
	/// IDs in the party's own list.
	/// </summary>
	static readonly GameCharacterID[] Guests = { GameCharacterID.Baby, GameCharacterID.Bunny, GameCharacterID.Kitty, GameCharacterID.Puppy };

	/// <summary>A dish as the cake scenes leave it with GameData: its food information and its parts.</summary>
	static GameObject MakerCake(GameSceneID scene, string part, int parts)
	{
		var root = new GameObject(scene.ToString());
		var info = root.AddComponent<GameFoodInformation>();
		info.mSceneId = scene;
		// Names are built as part + "_0" + i, so four parts give the suffixes _00 to _03. Each
		// pass overwrites mFood, so it is left on the last part.
		for (int i = 0; i < parts; i++)
		{
			info.mFood = PrefabKit.Child(root, part + "_0" + i);
			// Every part gets its own "glassCollider" child, including the drink glasses.
			PrefabKit.Child(info.mFood, "glassCollider");
		}
		return root;
	}

	/// <summary>Opens the Party with the guests' prefabs and the scene's objects; the player's dishes are handed to
	/// GameData once the main controller has started, as the cake scenes before would have.</summary>
	static PartySceneManager StartParty()
	{
		TestHost.Start("Party", 0);
		// Emptied here so the seat checks in the second test start with no seated guests.
		PartyData.Instance.charAnimList.Clear();
		PrefabKit.CharacterPrefabs();
		foreach (GameCharacterID id in Guests)
		{
			PrefabKit.CharacterPrefabs(id).tag = "Character";
			for (int i = 1; i <= 4; i++)
			{
				// For Baby and i = 1 the format gives "Character/baby_001"; each body's Head is
				// pointed at a child named "Head".
				GameObject body = PrefabKit.Prefab(string.Format("Character/{0}_{1:D3}", id.ToString().ToLower(), i), typeof(CCCharacterBody));
				body.GetComponent<CCCharacterBody>().Head = PrefabKit.Child(body, "Head");
			}
		}
		PartySceneManager party = null;
		// The fields are wired through PrefabKit.Set by name, because the scene is built without
		// its serialized references.
		PrefabKit.InScene("Party", () =>
		{
			party = Object.FindObjectOfType<PartySceneManager>();
			new GameObject("Character");
			party.cutter = new GameObject("Cutter").AddComponent<GameMeshObjectCutter>();
			var next = PrefabKit.Ui<CCButton>("Next", party.gameObject);
			next.gameObject.AddComponent<Image>();
			next.ButtonID = GameButtonID.Scene_Next;
			PrefabKit.Set(party, "m_NextBtn", next);
			PrefabKit.Set(party, "m_MenuUI", PrefabKit.Child(party.gameObject, "Menu"));
			PrefabKit.Set(party, "happyPar", PrefabKit.Ui<ParticleSystem>("Happy", party.gameObject));
			PrefabKit.Set(party, "firePar", PrefabKit.Ui<ParticleSystem>("Fire", party.gameObject));
			var seats = new GameObject("Seats").AddComponent<PartyDragCharacter>();
			seats.sceneManager = party;
			PrefabKit.Set(party, "dragCharacter", seats);
			var food = new GameObject("Food").AddComponent<PartyCakeDrag>();
			PrefabKit.Set(food, "sceneManager", party);
			PrefabKit.Set(party, "cakeDrag", food);
			// All four guide positions share the manager's own transform.
			party.guideStartPos = party.guideEndPos = party.guidefoodStart = party.guidefoodEnd = party.transform;
			// Kept inactive so the manager does not start before the dishes below are in GameData.
			party.gameObject.SetActive(false);
		});
		// One frame lets the main controller start before the dishes are handed over, and
		// reactivation after them lets the manager see all three dishes.
		PrefabKit.RunFrames(1);
		GameData.Instance.serMakerCake(MakerCake(GameSceneID.BirthdayCake, "cake", 1));
		GameData.Instance.serMakerCake(MakerCake(GameSceneID.CupCake, "cake@oven_cupcake_cake", 4));
		GameData.Instance.serMakerCake(MakerCake(GameSceneID.Drinks, "glass_001", 4));
		party.gameObject.SetActive(true);
		PrefabKit.RunFrames(10);
		return party;
	}

	/// <summary>
	/// characterAnimList is a private field, so it is read through PrefabKit.Get.
	/// </summary>
	static List<CCCharacterAnimation> GuestsOf(PartySceneManager party)
	{
		return PrefabKit.Get<List<CCCharacterAnimation>>(party, "characterAnimList");
	}

	[Fact]
	public void PartySetsTheTableWithThePlayersFoodCutsTheCakeAndTheFirstGuestWalksInOnNext()
	{
		PartySceneManager party = StartParty();

		List<CCCharacterAnimation> guests = GuestsOf(party);
		Assert.Equal(3, guests.Select(g => g.GetComponent<CCCharacterControl>().CharacterID).Distinct().Count());
		Assert.All(guests, g => Assert.False(g.gameObject.activeSelf));
		List<GameObject> dishes = GameData.Instance.getMakerCakes();
		// The third tag is "Drink" even though its scene ID is Drinks.
		Assert.Equal(new[] { "BirthdayCake", "CupCake", "Drink" }, dishes.Select(d => d.tag));
		Assert.Equal(new Vector3(0.069f, 0.34f, 1.674f), dishes[0].transform.localPosition);
		// The birthday cake is made from one part, yet it arrives as four pieces once cut.
		Assert.Equal(4, dishes[0].GetComponent<PartyFoodInformation>().FoodList.Count);
		// The cupcake pieces are listed by the last digit of their names as 2, 3, 0, 1, not in the
		// order they were created.
		Assert.Equal(new[] { "2", "3", "0", "1" }, dishes[1].GetComponent<PartyFoodInformation>().FoodList.Select(f => f.name.Substring(f.name.Length - 1)));
		Assert.Equal(PartyStep.Step2, party.nextStep);

		// A null event is enough for the click; the 180 frames give the first guest time to walk
		// in.
		PrefabKit.Get<CCButton>(party, "m_NextBtn").OnPointerClick(null);
		PrefabKit.RunFrames(180);

		Assert.True(guests[0].gameObject.activeSelf);
		Assert.Equal(0.672f, guests[0].transform.localPosition.x, 3);
		Assert.Equal(0f, guests[0].transform.eulerAngles.y, 3);
		Assert.True(PrefabKit.Get<PartyDragCharacter>(party, "dragCharacter").m_MoveEnable);
	}

	/// <summary>A finger drag from one world point to another: picked up where it starts, carried by the pointer
	/// onto the plane the dragging view uses, then let go.</summary>
	static void Drag(Vector3 from, Vector3 to, System.Action whileHeld = null)
	{
		// The Updated phase carries no Position of its own, so the drag target comes from the
		// mouse position set just before it.
		Camera camera = Camera.main;
		var drag = TestHost.Get<DragGestureSignal>();
		drag.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Started, Position = camera.WorldToScreenPoint(from) });
		EngineHost.SetMouse(camera.WorldToScreenPoint(to), false);
		drag.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Updated });
		// Runs while the finger is still down, so assertions here see the object mid-drag rather
		// than after release.
		whileHeld?.Invoke();
		drag.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Ended });
	}

	/// <summary>
	/// Chairs[i] and Mouths[i] belong to the same seat, and the guest on chair i is stored under
	/// key i + 1 in PartyData.Instance.charAnimList.
	/// </summary>
	static readonly Vector3[] Chairs = { new Vector3(0.1f, 0.5f, 2.04f), new Vector3(-0.3f, 0.5f, 2.04f), new Vector3(-0.66f, 0.5f, 2.04f) };
	static readonly Vector3[] Mouths = { new Vector3(0.1f, 0.5f, 1.32f), new Vector3(-0.35f, 0.5f, 1.32f), new Vector3(-0.75f, 0.5f, 1.32f) };

	[Fact]
	public void GuestsSitOnFreeChairsOnlyAndEatWhatReachesTheirMouthsAndTheTwelfthDishEndsTheParty()
	{
		PartySceneManager party = StartParty();
		PrefabKit.Get<CCButton>(party, "m_NextBtn").OnPointerClick(null);
		PrefabKit.RunFrames(160);
		List<CCCharacterAnimation> guests = GuestsOf(party);
		Vector3 door = guests[0].transform.position, aside = new Vector3(-0.5f, 0.5f, 2.04f);

		// A point that is not a chair: the guest follows while held, returns to the door on
		// release and is not seated.
		Drag(door, aside, () => PrefabKit.Near(aside, guests[0].transform.position));
		PrefabKit.Near(door, guests[0].transform.position);
		Assert.Empty(PartyData.Instance.charAnimList);
		Drag(door, Chairs[0]);
		Assert.Equal(0.11f, guests[0].transform.localPosition.x, 3);
		Assert.Same(guests[0], PartyData.Instance.charAnimList[1]);
		PrefabKit.RunFrames(130);
		door = guests[1].transform.position;
		Assert.Equal(0.672f, door.x, 3);
		// Chair 0 is taken, so the second guest goes back to the door.
		Drag(door, Chairs[0]);
		PrefabKit.Near(door, guests[1].transform.position);
		for (int i = 1; i < 3; i++)
		{
			Drag(guests[i].transform.position, Chairs[i]);
			Assert.Same(guests[i], PartyData.Instance.charAnimList[i + 1]);
			PrefabKit.RunFrames(130);
		}
		Assert.True(PrefabKit.Get<PartyCakeDrag>(party, "cakeDrag").enabled);

		List<GameObject> dishes = GameData.Instance.getMakerCakes();
		List<GameObject> pieces = dishes[0].GetComponent<PartyFoodInformation>().FoodList;
		GameObject piece = pieces[0];
		Vector3 start = piece.transform.position, scale = piece.transform.localScale;
		// Dropped between two mouths: the piece is shown at x scale 0.2 while carried, then
		// returns with its scale restored.
		Drag(dishes[0].transform.position, new Vector3(-0.55f, 0.5f, 1.32f), () => Assert.Equal(0.2f, piece.transform.localScale.x, 3));
		PrefabKit.Near(start, piece.transform.position);
		Assert.Equal(scale, piece.transform.localScale);
		// A piece that reaches a mouth is hidden and leaves FoodList, 4 to 3, and the guest on key
		// 1 starts "party_eat".
		Drag(dishes[0].transform.position, Mouths[0]);
		Assert.False(piece.activeSelf);
		Assert.Equal(3, pieces.Count);
		Assert.Equal("party_eat", PartyData.Instance.charAnimList[1].CurrAnimData.name);
		// Carried over the second guest, then straight onto the busy first one and let go: the second guest's
		// mouth closes again.
		Drag(dishes[0].transform.position, Mouths[1], () =>
		{
			EngineHost.SetMouse(Camera.main.WorldToScreenPoint(Mouths[0]), false);
			// The extra Updated moves the carried piece from the second guest's mouth to the
			// first.
			TestHost.Get<DragGestureSignal>().Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Updated });
		});
		Assert.Equal("party_eatclosemouth", PartyData.Instance.charAnimList[2].CurrAnimData.name);

		// Starts at 1 for the piece already eaten; served % 3 cycles the mouths as 1, 2, 0, 1 and
		// so on.
		int served = 1;
		foreach (GameObject dish in dishes)
		{
			while (dish.GetComponent<PartyFoodInformation>().FoodList.Count > 0)
			{
				PrefabKit.RunFrames(2);
				// The post-increment counts every drag, so reaching 12 needs 1 + 3 cake + 4
				// cupcake + 4 drink pieces, each eaten on its first drag.
				Drag(dish.transform.position, Mouths[served++ % 3]);
			}
		}
		PrefabKit.RunFrames(5);
		Assert.Equal(12, served);
		// Every seated guest ends satisfied, and the happy particles and the Next button mark the
		// end of the party.
		Assert.All(PartyData.Instance.charAnimList.Values, g => Assert.Equal("party_satisfy", g.CurrAnimData.name));
		Assert.True(PrefabKit.Get<ParticleSystem>(party, "happyPar").isPlaying);
		Assert.True(PrefabKit.Get<CCButton>(party, "m_NextBtn").gameObject.activeSelf);
	}
}
