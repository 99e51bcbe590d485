/*
 * Shows the current recipe item's icon in this object's Image. It loads the texture from Resources
 * at the path GameData gives, wraps it in a sprite and sizes the Image to the texture's native
 * size.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine.UI;

public class CakeBubbleIcon : GameView
{

	public CakeBubbleIcon(){}

	[Inject]
	public GameData gameData { get; set; }
	
	// Use this for initialization
	void Start ()
	{
		var tempTexture = (Texture2D)Resources.Load(gameData.getCurRecipeItemIconPath(), typeof(Texture2D));
		// The rect covers the whole texture, and the pivot (0,0) is its bottom-left corner.
		Sprite tempSprite = Sprite.Create(tempTexture, 
		                                  new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.0f, 0.0f));
		GetComponent<Image>().sprite = tempSprite;
		GetComponent<Image>().color = Color.white;
		GetComponent<Image>().SetNativeSize();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}	
}
