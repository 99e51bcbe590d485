/*
 * Holds the pieces placed on one cupcake: frosting, a 3D decoration, a topper and a straw. Each
 * setter destroys the previous piece and loads the new one as a child. Topper and decoration
 * positions depend on the frosting group, so setFrosting reloads both existing pieces after the
 * swap and then dispatches the frosting signal. setDrinkStraw dispatches the straw signal.
 */
using UnityEngine;
using TabTale;

public class CupCakeTopperCollider : GameView {
	
	[Inject]
	public CupCakeFrostingSingal cupCakeFrosting { get; set;}
	
	[Inject]
	public DrinkStrawSingal drinkStrawSingal { get; set;}
	
	[Inject]
	new public TabTale.Zenmenia.GameData gameData { get; set;}
	
	[SerializeField]
	private MeshRenderer m_Brown;
	
	private GameObject m_CupCakeTopper;
	private GameObject m_CupCakeFrosting;
	
	private GameObject m_CupCakeDecoration3d;
	
	private GameObject m_DrinkStraw;
	
	/// <summary>
	/// Stays -1 until the first frosting is set, and topper and decoration positions are looked up
	/// with this value.
	/// </summary>
	private int m_CurCupCakeFrostingIndex = -1;
	
	private int m_CurDecorationIndex = -1;
	
	private int m_CurTopperIndex = -1;
	
	// Use this for initialization
	private void Awake () {
		base.Awake();
		CakeColorTextureControl cakeColorTextureControl = FindObjectOfType<CakeColorTextureControl>();
		// The cup base gets the baking texture only in the CupCake scene and only for recipes
		// other than banana chocolate.
		if (TabTale.Zenmenia.GameData.Instance.CurSceneID == GameSceneID.CupCake &&
		    TabTale.Zenmenia.GameData.Instance.CurRecipeItemId != RecipeItemId.CupCake_BananaChocolate) {
			m_Brown.material.SetTexture("_MainTex", cakeColorTextureControl.GetCupBakingTexture());
		}
	}	
	
	public bool hasFrosting() {
		return (m_CupCakeFrosting != null);
	}
	
	public bool hasDrinkStraw() {
		return (m_DrinkStraw != null);
	}
	
	public void setTopper(string pPath, int pIndex) {
		if (m_CupCakeTopper != null) {
			Destroy(m_CupCakeTopper);
			m_CupCakeTopper = null;
		}
		CCSound.Play(GameAudioType.Cake_Decorate_Top);
		m_CurTopperIndex = pIndex;
		m_CupCakeTopper = CCLoad.LoadGameObject(pPath, this.transform, true);
		m_CupCakeTopper.transform.localPosition = gameData.getTopLocalPos(m_CurCupCakeFrostingIndex);
		m_CupCakeTopper.transform.localEulerAngles = gameData.getTopLocalRotation(m_CurCupCakeFrostingIndex);
		Resources.UnloadUnusedAssets();
	}
	
	public void setFrosting(string pPath, int pIndex) {
		if (m_CupCakeFrosting != null) {
			Destroy(m_CupCakeFrosting);
			m_CupCakeFrosting = null;
		}
		CCSound.Play(GameAudioType.Cake_Decorate_Top);
		// Groups frosting indexes in sixes by integer division: 1–6 give 1, 7–12 give 2, and 13
		// gives 3.
		m_CurCupCakeFrostingIndex = ((pIndex - 1) / 6 + 1);
		
		m_CupCakeFrosting = CCLoad.LoadGameObject(pPath, this.transform, true);
		if (m_CupCakeDecoration3d != null) {
			 // Reloads the same decoration index so it uses the new frosting group's name and
			 // position.
			 setCakeDecoration3d(gameData.GetCupCakeDecorationName(getCurFrostingIndex(), m_CurDecorationIndex), m_CurDecorationIndex);
		}
		
		if (m_CupCakeTopper != null) {
			// Reapplies the topper so it moves to the new frosting's position.
			setTopper(gameData.GetCupCakeTopperName(m_CurTopperIndex), m_CurTopperIndex);
		}
		Resources.UnloadUnusedAssets();
		cupCakeFrosting.Dispatch();
	}
	
	public int getCurFrostingIndex() {
		return m_CurCupCakeFrostingIndex;
	}
	
	public void setCakeDecoration3d(string pPath, int pIndex) {
		if (m_CupCakeDecoration3d != null) {
			Destroy(m_CupCakeDecoration3d);
			m_CupCakeDecoration3d = null;
		}
		CCSound.Play(GameAudioType.Cake_Decorate_Top);
		m_CupCakeDecoration3d = CCLoad.LoadGameObject(pPath, this.transform, true);
		m_CupCakeDecoration3d.transform.localPosition = gameData.getDecoration3dLocalPos(m_CurCupCakeFrostingIndex);
		m_CurDecorationIndex = pIndex;
		Resources.UnloadUnusedAssets();
	}
	
	public void setDrinkStraw(string pPath) {
		if (m_DrinkStraw != null) {
			Destroy(m_DrinkStraw);
			m_DrinkStraw = null;
		}
		CCSound.Play(GameAudioType.Cake_Decorate_Top);
		m_DrinkStraw = CCLoad.LoadGameObject(pPath, this.transform, true);
		Resources.UnloadUnusedAssets();
		drinkStrawSingal.Dispatch();
	}
}
