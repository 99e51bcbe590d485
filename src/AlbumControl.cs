/*
 * Shows saved cake photos as a 3D photo book, four per page, and animates page turns between them.
 * InitPic counts the photos and fills the four book slots. The arrow buttons change curPage; a
 * turn then loads the revealed book slots and the turning leaf at once, and swaps in the rest
 * midway through the animation. Each slot carries an AlbumPhotoMananger whose photoPath a tap
 * reads through a raycast to open a full-size photo popup, which can be saved through
 * saveImageSignal. Tap listening is switched off during turns and on again afterwards or when the
 * popup closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class AlbumControl : GameView {
	[SerializeField]
	private GameObject mAlbumPage;
	[SerializeField]
	private CCButton mNextBtn;
	[SerializeField]
	private CCButton mPreviousBtn;
	[SerializeField]
	private List<MeshRenderer> mBookPhotos;
	[SerializeField]
	private List<SkinnedMeshRenderer> mPagePhotos;
	[SerializeField]
	private Texture mOriTex;
	[Inject]
	public GameRecordStateModel recordStateModel {get; set;}
	[Inject]
	public TapGestureSignal tapGestureSignal {get; set;}
	[Inject]
	public SaveImageSignal saveImageSignal {get; set;}
	
	/// <summary>
	/// curPage is 1-based and ranges from 1 to totalPage; totalPhoto caches the path count taken in
	/// InitPic.
	/// </summary>
	private int curPage;
	private int totalPage;
	private int totalPhoto;
	
	private Animation albumAnim;
	
	private bool showBtn;
	
	public UnityEngine.UI.RawImage detailImage;
	public GameObject albumShield;
	public CCButton closeBtn;
	private Camera uiCamera;
	/// <summary>
	/// True while the full-size photo popup is open; Close reads it to decide whether it has
	/// anything to close.
	/// </summary>
	private bool m_InShowDialog = false;
	
	/// <summary>
	/// True re-evaluates the arrows for the current page; false hides both arrows and the turning
	/// leaf object.
	/// </summary>
	public bool ShowBtn 
	{
		set 
		{
			if(value == true)
			{
				CheckArrowBtn();
			}else 
			{
				this.mNextBtn.gameObject.SetActive(false);
				this.mPreviousBtn.gameObject.SetActive(false);
				this.mAlbumPage.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Hides the detail popup by scaling its parent to zero and turning off its raycast target, so
	/// it neither shows nor blocks input until a photo is opened. uiCamera is the camera above
	/// detailImage and is later used to cast tap rays.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		uiCamera = detailImage.GetComponentInParent<Camera>();
		detailImage.transform.parent.localScale = Vector3.zero;
		detailImage.transform.parent.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
		albumShield.SetActive(false);
		
		albumAnim = this.mAlbumPage.GetComponent<Animation>();
		this.InitBtn();
		
	}
	
	/// <summary>
	/// Must run before any page turn, since the turn methods rely on curPage and totalPhoto.
	/// Example: 10 paths give totalPage = (10 - 1) / 4 + 1 = 3; an empty list gives (-1) / 4 + 1 =
	/// 1 because integer division truncates toward zero.
	/// </summary>
	public void InitPic()
	{
		this.curPage = 1;
		if(this.recordStateModel.getCakePhotoPaths() != null)
		{
			this.totalPhoto = this.recordStateModel.getCakePhotoPaths().Count;
			this.totalPage = (this.totalPhoto-1)/4 + 1;
		} else 
		{
			this.totalPhoto = 0;
			this.totalPage = 1;
		}
		this.LoadPhoto();
	}
	
	private void InitBtn()
	{
		this.mNextBtn.onClick = NextBtnClick;
		this.mPreviousBtn.onClick = PreviousBtnClick;
	}
	
	private void Control()
	{
		
	}
	
	/// <summary>
	/// Fills all four book slots for curPage. Slots past the last photo, or whose preview file is
	/// missing, get the placeholder and an empty photoPath, so taps on them are ignored.
	/// </summary>
	private void LoadPhoto()
	{
		if(this.recordStateModel.getCakePhotoPaths() == null)
		{
			return;
		}
		List<string> paths = new List<string>();
		for(int i = 0; i < this.recordStateModel.getCakePhotoPaths().Count; i++)
		{
			paths.Add(this.recordStateModel.getCakePhotoPaths()[i]);
		}
		// Reversed so the last stored path appears first, in page 1 slot 0.
		paths.Reverse();
		// Example: with 10 photos and curPage 3, i runs from 8 to 11; indices 10 and 11 are past
		// the end, so slots 2 and 3 get the placeholder.
		for(int i = (this.curPage - 1)*4; i < this.curPage*4; i++)
		{
			if(i > this.totalPhoto - 1)
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
				continue;
			}
			// Slots show the small preview file but store the base path, from which the popup
			// later builds the full-size file name.
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				Texture tex = CCTool.GetTexture(str);
				mBookPhotos[i%4].material.SetTexture("_MainTex", tex);
				mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = paths[i];
			}
			else
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Clicks are ignored while the turn animation plays, so turns never overlap. curPage is
	/// advanced first because CheckArrowBtn and TurnNextFirst both read the new page.
	/// </summary>
	private void NextBtnClick(CCButton button)
	{
		if(!albumAnim.isPlaying)
		{
			this.curPage++;
			CheckArrowBtn();
			TurnNextFirst();
			StartCoroutine(PlayTurnPageAnim("book_left"));
		}
	}
	
	/// <summary>
	/// Mirror of NextBtnClick for the earlier page, using the other animation clip.
	/// </summary>
	private void PreviousBtnClick(CCButton button)
	{
		if(!albumAnim.isPlaying)
		{
			this.curPage--;
			CheckArrowBtn();
			TurnPreviousFirst();
			StartCoroutine(PlayTurnPageAnim("book_right"));
		}
	}
	
	/// <summary>
	/// Taps are detached for the whole turn so a photo cannot be opened mid-animation. After 0.45 s
	/// the book slots still hidden under the leaf are filled. 0.05 s later the leaf is hidden and
	/// replaced textures are released before taps are attached again.
	/// </summary>
	private IEnumerator PlayTurnPageAnim(string name)
	{
		RemoveTapGestureEvent();
		
		// Shows the leaf only at the end of the frame in which its textures were set.
		yield return new WaitForEndOfFrame();
		
		this.mAlbumPage.SetActive(true);
		albumAnim.Play(name);
		yield return new WaitForSeconds(0.45f);
		
		// The clip name decides which half of the book slots is filled now.
		if(name == "book_left")
		{
			this.TurnNextSecond();
		}
		
		if(name == "book_right")
		{
			this.TurnPreviousSecond();
		}
		
		yield return new WaitForSeconds(0.05f);
		
		this.mAlbumPage.SetActive(false);
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		AddTapGestureEvent();
	}
	
	/// <summary>
	/// Hides Previous on page 1 and Next on the last page; with a single page both are hidden.
	/// </summary>
	private void CheckArrowBtn()
	{
		if(this.curPage == 1)
		{
			this.mPreviousBtn.gameObject.SetActive(false);
		}else 
		{
			this.mPreviousBtn.gameObject.SetActive(true);
		}
		if(this.curPage == this.totalPage)
		{
			this.mNextBtn.gameObject.SetActive(false);
		}else 
		{
			this.mNextBtn.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Called with curPage already on the new page. Book slots 2-3 get the new page's last two
	/// photos, leaf slots 0-1 the old page's last two, and leaf slots 2-3 the new page's first two.
	/// Example: going from page 1 to 2 with 6 photos, book slots 2-3 get indices 6-7
	/// (placeholders), leaf 0-1 get 2-3 and leaf 2-3 get 4-5.
	/// </summary>
	private void TurnNextFirst()
	{
		List<string> paths = new List<string>();
		for(int i = 0; i < this.recordStateModel.getCakePhotoPaths().Count; i++)
		{
			paths.Add(this.recordStateModel.getCakePhotoPaths()[i]);
		}
		paths.Reverse();
		for(int i = (this.curPage-1)*4 + 2; i < this.curPage*4; i++ )
		{
			if(i > this.totalPhoto - 1)
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
				continue;
			}
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				Texture tex = CCTool.GetTexture(str);
				mBookPhotos[i%4].material.SetTexture("_MainTex", tex);
				mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = paths[i];
                tex = null;
			}
			else
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
			}
		}
		// Here i % 4 is 2 or 3, so subtracting 2 maps to leaf slots 0-1.
		for(int i = (this.curPage-2)*4 + 2; i < (this.curPage-1)*4; i++ )
		{
			if(i > this.totalPhoto -1)
			{
				this.mPagePhotos[i%4 - 2].material.SetTexture("_MainTex", mOriTex);
				continue;
			}
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				Texture tex = CCTool.GetTexture(str);
				mPagePhotos[i%4 - 2].material.SetTexture("_MainTex", tex);
                tex = null;
			}
		}
		// Here i % 4 is 0 or 1, so adding 2 maps to leaf slots 2-3.
		for(int i = (this.curPage - 1)*4; i < (this.curPage)*4 - 2; i++)
		{
			if(i > this.totalPhoto -1)
			{
				this.mPagePhotos[i%4+2].material.SetTexture("_MainTex", mOriTex);
				continue;
			}
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				Texture tex = CCTool.GetTexture(str);
				mPagePhotos[i%4 + 2].material.SetTexture("_MainTex", tex);
                tex = null;
			}
		}
	}
	
	/// <summary>
	/// Runs midway through the animation and fills book slots 0-1 with the new page's first two
	/// photos, which the leaf has been covering.
	/// </summary>
	private void TurnNextSecond()
	{
		List<string> paths = new List<string>();
		for(int i = 0; i < this.recordStateModel.getCakePhotoPaths().Count; i++)
		{
			paths.Add(this.recordStateModel.getCakePhotoPaths()[i]);
		}
		paths.Reverse();
		Texture tex;
		for(int i = (this.curPage-1)*4; i < this.curPage*4-2; i++)
		{
			if(i > this.totalPhoto - 1)
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
				continue;
			}
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				tex = CCTool.GetTexture(str);
				mBookPhotos[i%4].material.SetTexture("_MainTex", tex);
				mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = paths[i];
			}
			else
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
			}
		}
        tex = null;
	}
	
	/// <summary>
	/// Called with curPage already on the earlier page. Book slots 0-1 get its first two photos,
	/// leaf slots 2-3 the first two of the page being left, and leaf slots 0-1 the earlier page's
	/// last two. Example: from page 2 back to 1, book 0-1 get indices 0-1, leaf 2-3 get 4-5 and
	/// leaf 0-1 get 2-3.
	/// </summary>
	private void TurnPreviousFirst()
	{
		List<string> paths = new List<string>();
		for(int i = 0; i < this.recordStateModel.getCakePhotoPaths().Count; i++)
		{
			paths.Add(this.recordStateModel.getCakePhotoPaths()[i]);
		}
		paths.Reverse();
		for(int i = (this.curPage-1)*4; i < this.curPage*4 - 2; i++)
		{
			if(i > this.totalPhoto - 1)
			{
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				continue;
			}
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				Texture tex = CCTool.GetTexture(str);
				mBookPhotos[i%4].material.SetTexture("_MainTex", tex);
				mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = paths[i];
                tex = null;
			}
			else
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
			}
		}
		for(int i = (this.curPage)*4; i < (this.curPage+1)*4 - 2; i++)
		{
			if(i > this.totalPhoto - 1)
			{
				this.mPagePhotos[i%4+2].material.SetTexture("_MainTex", mOriTex);
				continue;
			}
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				Texture tex = CCTool.GetTexture(str);
				mPagePhotos[i%4 + 2].material.SetTexture("_MainTex", tex);
                tex = null;
			}
		}
		for(int i = (this.curPage-1)*4 + 2; i < this.curPage*4; i++)
		{
			if(i > this.totalPhoto - 1)
			{
				this.mPagePhotos[i%4 - 2].material.SetTexture("_MainTex", mOriTex);
				continue;
			}
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				Texture tex = CCTool.GetTexture(str);
				mPagePhotos[i%4 - 2].material.SetTexture("_MainTex", tex);
                tex = null;
			}
		}
	}
	
	/// <summary>
	/// Runs midway through the turn and fills book slots 2-3 with the earlier page's last two
	/// photos.
	/// </summary>
	private void TurnPreviousSecond()
	{
		List<string> paths = new List<string>();
		for(int i = 0; i < this.recordStateModel.getCakePhotoPaths().Count; i++)
		{
			paths.Add(this.recordStateModel.getCakePhotoPaths()[i]);
		}
		paths.Reverse();
		for(int i = (this.curPage-1)*4 + 2; i < this.curPage*4; i++)
		{
			if(i > this.totalPhoto - 1)
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
				continue;
			}
			string str = GetStringForPreview(paths[i]);
			if(System.IO.File.Exists(str))
			{
				Texture tex = CCTool.GetTexture(str);
				mBookPhotos[i%4].material.SetTexture("_MainTex", tex);
				mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = paths[i];
				tex = null;
			}
			else
			{
				this.mBookPhotos[i%4].material.SetTexture("_MainTex", mOriTex);
				this.mBookPhotos[i%4].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// A preview file is named as the base path plus "_small.png"; ShowDetailPicPopup adds ".png"
	/// instead for the full-size image.
	/// </summary>
	private string GetStringForPreview(string pPath)
	{
		return pPath + "_small.png";
	}
	
	/// <summary>
	/// Resets every slot to the placeholder and clears the paths, so the unload and GC that follow
	/// can free the loaded textures. It also stops listening for taps.
	/// </summary>
	public void CloseAlbumAndCleanPics()
	{
		for(int i = 0; i < this.mBookPhotos.Count; i++)
		{
			this.mBookPhotos[i].GetComponent<AlbumPhotoMananger>().photoPath = string.Empty;
			this.mBookPhotos[i].material.SetTexture("_MainTex", mOriTex);
		}
		
		for(int i = 0; i < this.mPagePhotos.Count; i++)
		{
			this.mPagePhotos[i].material.SetTexture("_MainTex", mOriTex);
		}
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		RemoveTapGestureEvent();
	}
	
	#region TAP GESTURE
	public void AddTapGestureEvent()
	{
		tapGestureSignal.AddListener(OnTapGesture);
	}
	
	public void RemoveTapGestureEvent()
	{
		tapGestureSignal.RemoveListener(OnTapGesture);
	}
	
	/// <summary>
	/// Casts a physics ray from the UI camera through the tap point. Only a hit on an object with
	/// AlbumPhotoMananger and a non-empty path opens the popup, so placeholder slots and other
	/// colliders do nothing.
	/// </summary>
	private void OnTapGesture(TapGesture gesture)
	{
		Ray ray = uiCamera.ScreenPointToRay(gesture.Position);
		
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			var photoManager = hit.transform.GetComponent<AlbumPhotoMananger>();
			if (photoManager != null && !string.IsNullOrEmpty(photoManager.photoPath))
			{
				ShowDetailPicPopup(photoManager.photoPath);
			}
		}
	}
	
	#region SHOW AND SAVE CAKE PHOTO
	/// <summary>
	/// Does nothing if the full-size file is missing. Otherwise it disables closeBtn, shows
	/// albumShield and tweens the popup from zero to full scale, enabling its raycast target only
	/// when the tween completes. Any tween still running on the popup is cancelled first, so a
	/// pending close cannot complete over it.
	/// </summary>
	private void ShowDetailPicPopup(string pPath)
	{
		string str = pPath + ".png";
		if(System.IO.File.Exists(str))
		{
			m_InShowDialog = true;
			closeBtn.enabled = false;
			Texture tex = CCTool.GetTexture(str);
			detailImage.texture = tex;
            tex = null;
			albumShield.SetActive(true);
			
			detailImage.transform.parent.localScale = Vector3.zero;
			LeanTween.cancel(detailImage.transform.parent.gameObject);
			LeanTween.scale(detailImage.transform.parent.gameObject, Vector3.one, 0.4f).setEase (LeanTweenType.easeOutBack).setOnComplete
				(() => {
					detailImage.transform.parent.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
				});
		}
	}
	
	/// <summary>
	/// Turns the raycast target off at once, then tweens the popup to zero. Only when that finishes
	/// are the shield hidden, the texture dropped and taps listened for again.
	/// </summary>
	public void CloseDetailPicPopup()
	{
		m_InShowDialog = false;
		closeBtn.enabled = true;
		detailImage.transform.parent.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
		LeanTween.cancel(detailImage.transform.parent.gameObject);
		LeanTween.scale(detailImage.transform.parent.gameObject, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete
			(() =>{
				albumShield.SetActive(false);
				detailImage.texture = null;
				AddTapGestureEvent();
			});
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Encodes the displayed texture as PNG, so it must be a Texture2D, and writes it to the
	/// temporary cache as "shot_" plus CCTool.GetTime(). The file path is dispatched through
	/// saveImageSignal, and the popup closes only when the callback reports success.
	/// </summary>
	public void SaveImageEvent()
	{
		byte[] bytes = ((Texture2D)detailImage.texture).EncodeToPNG();
        string pngPath = string.Format("{0}/shot_{1}.png", Application.temporaryCachePath, CCTool.GetTime());
        System.IO.File.WriteAllBytes(pngPath, bytes);
		saveImageSignal.Dispatch(pngPath, success => {
			if (success)
			{
				CloseDetailPicPopup();
			}
		});
	}
	/// <summary>
	/// When this object is active and a photo is open, starts closing the detail popup and returns
	/// true. Otherwise it returns false and changes nothing.
	/// </summary>
	public bool Close(){
		if (gameObject.activeSelf && m_InShowDialog)
		{
			CloseDetailPicPopup();
			return true;
		}
		return false;
	}
	#endregion
	#endregion
}
