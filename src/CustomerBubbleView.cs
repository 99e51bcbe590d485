/*
 * Shows a customer's thought bubble holding a recipe icon. It starts collapsed at a rest position,
 * showBubble grows it and slides it out while loading the icon, and hideBubble tweens it back.
 * Pressing it enlarges it slightly and sets a click flag on the scene's CakeSceneManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TabTale;
using TabTale.Zenmenia;

public class CustomerBubbleView : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {

	[SerializeField]
	private Image mIcon;

	[Inject]
	public GameData gameData {get;set;}

	protected override void OnRegister()
	{
		base.OnRegister ();
		// Zero scale and this position match where hideBubble ends, so a newly registered bubble
		// starts hidden.
		transform.localScale = Vector3.zero;
		transform.localPosition = new Vector3 (174f, 30f, 0f);
	}

	protected override void OnUnRegister ()
	{
		base.OnUnRegister ();
	}


	protected override void AddListeners()
	{
		base.AddListeners ();
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners ();
	}

	public void showBubble()
	{
		CCSound.Play(GameAudioType.Thinkpop);
		LeanTween.scale (gameObject, Vector3.one, 0.5f);
		LeanTween.moveLocal (gameObject, new Vector3 (261f, 81f, 0f), 0.5f);
		initIcon ();
	}

	private void initIcon()
	{
		// The texture path is whatever gameData.getCurRecipeItemIconPath returns; the sprite spans
		// the whole texture with its pivot at the bottom-left corner.
		Texture2D tex = Resources.Load(gameData.getCurRecipeItemIconPath(), typeof(Texture2D)) as Texture2D;
		Sprite sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.zero);
		mIcon.sprite = sprite;
		mIcon.color = Color.white;
	}

	public void hideBubble()
	{
		LeanTween.scale (gameObject, Vector3.zero, 0.5f);
		LeanTween.moveLocal (gameObject, new Vector3 (174f, 30f, 0f), 0.5f);
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		OnButtonPress (true);
		FindObjectOfType<CakeSceneManager> ().isClickBubble = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{

	}

	protected virtual void OnButtonPress(bool press) {
		CCSound.Play (GameAudioType.Button_Normal);
		// Pressed means 1.1 times normal size and released means 1.0; in this class only
		// OnPointerDown calls it, passing true.
		float scale = press ? 1.1f : 1.0f;
		transform.localScale = Vector3.one*scale;
	}

	public void OnPointerClick (PointerEventData eventData)
	{
	}
}
