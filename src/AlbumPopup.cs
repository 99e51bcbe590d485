/*
 * Pages through saved cake photos as four UI images per page, loading the full-size .png for each.
 * Init finds the scene's Open_Album button, counts the photos and wires the arrow buttons. Show
 * and Hide grow the popup out of that button and shrink it back into it, or use the base animation
 * if no such button exists. Each arrow click moves curPage, updates the arrows and reloads the
 * images.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale.Zenmenia;
using TabTale;
using UnityEngine.UI;

public class AlbumPopup : CCPopupView {
	private Vector3 mTargetPos;
    private CCButton mCookAlbumBtn;

	[Inject]
	public GameRecordStateModel recordStateModel {get; set;}

	private int curPage;
	private int totalPage;
	private int totalPhoto;

	[SerializeField]
	private Image[] m_PhotoImages;
	[SerializeField]
	private CCButton nextBtn;
	[SerializeField]
	private CCButton previousBtn;

	protected override void Init()
    {
        base.Init();
        this.mTargetPos = this.transform.position;

		// The first button with ID Open_Album becomes the origin for the show and hide tweens.
		CCButton[] buttons = GameMainController.SceneManager.GetComponentsInChildren<CCButton>();
        foreach (var btn in buttons)
        {
            if (btn.ButtonID == GameButtonID.Open_Album)
            {
                this.mCookAlbumBtn = btn;
                break;
            }
        }
		this.curPage = 1;
		if(this.recordStateModel.getCakePhotoPaths() != null)
		{
			this.totalPhoto = this.recordStateModel.getCakePhotoPaths().Count;
			// Same paging as the 3D album: 10 photos give (10 - 1) / 4 + 1 = 3 pages, and an empty
			// list gives 1.
			this.totalPage = (this.totalPhoto-1)/4 + 1;
		} else 
		{
			this.totalPhoto = 0;
			this.totalPage = 1;
		}
		this.nextBtn.onClick = NextBtnClick;
		this.previousBtn.onClick = PreviousBtnClick;
		this.ShowPics();
		this.CheckArrowBtn();
	}

	/// <summary>
	/// Starts at 5% scale on the album button and tweens scale and position to the layout position
	/// saved in Init. The returned duration is 0.5 s in both branches.
	/// </summary>
	protected override float Show()
    {
        float transformTime = 0.5f;
        if (this.mCookAlbumBtn != null)
        {
            this.transform.localScale = Vector3.one * 0.05f;
            this.transform.position = this.mCookAlbumBtn.transform.position;
            this.gameObject.SetActive(true);
            LeanTween.scale(this.gameObject, Vector3.one, transformTime);
            LeanTween.move(this.gameObject, this.mTargetPos, transformTime);
        }
        else
        {
            base.Show();
        }
        return transformTime;
    }
    
    protected override float Hide()
    {
        float transformTime = 0.5f;
        if (this.mCookAlbumBtn != null)
        {
            LeanTween.scale(this.gameObject, Vector3.zero, transformTime);
            LeanTween.move(this.gameObject, this.mCookAlbumBtn.transform.position, transformTime);
        }
        else
        {
            base.Hide();
        }
        return transformTime;
    }

	/// <summary>
	/// With no path list, all four images are shown unchanged. Otherwise the list is reversed so
	/// the last stored path comes first, and slots past the last photo are hidden.
	/// </summary>
	private void ShowPics()
	{
		if(this.recordStateModel.getCakePhotoPaths() == null)
		{
			for(int i = 0; i < 4; i++)
			{	
				this.m_PhotoImages[i].gameObject.SetActive(true);
			}
		}else
		{
			List<string> paths = new List<string>();
			for(int i = 0; i < this.recordStateModel.getCakePhotoPaths().Count; i++)
			{
				paths.Add(this.recordStateModel.getCakePhotoPaths()[i]);
			}
			paths.Reverse();
			for(int i = (this.curPage-1)*4; i < this.curPage*4; i++)
			{
				if(i > this.totalPhoto-1)
				{
					this.m_PhotoImages[i%4].gameObject.SetActive(false);
					continue;
				}
				string str = paths[i] + ".png";
				if(System.IO.File.Exists(str))
				{
					m_PhotoImages[i%4].sprite = CCTool.GetSprite(str);
					this.m_PhotoImages[i%4].gameObject.SetActive(true);
				}
			}
		}
	}

	private void CheckArrowBtn()
	{
		if(this.curPage == 1)
		{
			this.previousBtn.gameObject.SetActive(false);
		}else 
		{
			this.previousBtn.gameObject.SetActive(true);
		}
		if(this.curPage == this.totalPage)
		{
			this.nextBtn.gameObject.SetActive(false);
		}else 
		{
			this.nextBtn.gameObject.SetActive(true);
		}
	}

	private void NextBtnClick(CCButton button)
	{
		this.curPage++;
		CheckArrowBtn();
		ShowPics();
	}

	private void PreviousBtnClick(CCButton button)
	{
		this.curPage--;
		CheckArrowBtn();
		ShowPics();
	}
}
