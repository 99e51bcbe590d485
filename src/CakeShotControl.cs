/*
 * A popup that on Start captures the screen, shows the capture, saves a full and a small PNG to
 * persistent storage and records the path. It then plays a particle and tween sequence that
 * shrinks the picture toward a finish marker and closes itself. The Download button copies the
 * saved file to the cache folder and dispatches a save request, closing the popup in the callback.
 * The captured texture is kept until OnDestroy destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System;
using TabTale;
using TabTale.Zenmenia;

public class CakeShotControl : CCPopupView
{
    [SerializeField]
    private GameObject mRotationParent;
	[SerializeField]
	private Transform mPhotoFinishTrans;
	[SerializeField]
	private Image m_Picture;
	[SerializeField]
	private ParticleSystem m_Particle;
	
	[HideInInspector]
	public string shotName = "cake_shot";

    private string mTempScreenShot;
	
	private Texture2D m_ShotTexture;

    [Inject]
    public SaveImageSignal m_SavePhotoSingal { get; set; }
	[Inject]
	public GameRecordStateModel recordStateModel {get;set;}
	
	[Inject]
	public GameData gameData {get;set;}
	
    protected override void Start()
    {
        base.Start();
        StartCoroutine(Shot());
    }

	protected override void OnDestroy() {
		base.OnDestroy ();
        UnityEngine.Object.Destroy(m_ShotTexture);
	}

    protected override void OnButtonClick(CCButton pButton)
    {
        GameButtonID tId = pButton.ButtonID;
        switch (tId)
        {
            case GameButtonID.Download:
                Download();
                break;
            default:
                base.OnButtonClick(pButton);
                break;
        }
    }

    IEnumerator Shot()
    {
		// The capture keeps a 740:530 aspect from the bottom-left corner; a 1080-pixel-high screen
		// gives 1080 * 740 / 530 = 1507 pixels wide (integer division).
		Texture2D tShotTexture =  CCLoad.GetScreenShotWithRect(new Rect(0, 0, Screen.height * 740 / 530, Screen.height), null, TextureFormat.RGB24);
		m_Picture.sprite = CCTool.TextureToSprite(tShotTexture);
		m_Picture.color = Color.white;
        byte[] bytes = tShotTexture.EncodeToPNG();
        // The path has no extension, so one stem serves the full image, the _small variant and the
        // recorded photo path.
        string tPath = Application.persistentDataPath + "/" + gameData.CurSceneID.GetSceneName() + "_" + shotName + "_"
            + CCTool.GetTime();

        mTempScreenShot = tPath + ".png";

        File.WriteAllBytes(tPath + ".png", bytes);
		
		int pHeight = 250;
		// The small copy is captured again with a 349 by 250 rect, since 250 * 740 / 530 = 349.
		Texture2D tShotTextureSmall = CCLoad.GetScreenShotWithRect(new Rect(0, 0, pHeight * 740 / 530, pHeight), null, TextureFormat.RGB24);
		bytes = tShotTextureSmall.EncodeToPNG();
		File.WriteAllBytes(tPath + "_small.png", bytes); 

		bytes = null;

		m_ShotTexture = tShotTexture;
		tShotTexture = null;
		recordStateModel.addCakePhotoPath(tPath);
		gameData.haveNewPicSceneList.Add(gameData.CurSceneID);
		
		m_Particle.Play();
		yield return new WaitForSeconds(0.5f);
		
		mPhotoFinishTrans.gameObject.SetActive(true);
		// Each wait is at least as long as the tweens started just before it, so every step
		// finishes before the next begins.
		LeanTween.moveLocalX(mPhotoFinishTrans.gameObject, 80, 0.3f);
		yield return new WaitForSeconds(0.5f);
		
		LeanTween.move(mRotationParent, mPhotoFinishTrans.position, 0.5f);
		LeanTween.scale(mRotationParent, Vector3.zero, 0.5f);
		LeanTween.rotateZ(mRotationParent, 900, 0.5f);
		yield return new WaitForSeconds(0.5f);
		
		m_Particle.Stop();
		CCSound.Play(GameAudioType.Cake_Star_Fly);
		LeanTween.scale(mPhotoFinishTrans.gameObject, Vector3.one * 1.2f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		
		LeanTween.scale(mPhotoFinishTrans.gameObject, Vector3.one, 0.2f);
		yield return new WaitForSeconds(0.2f);
		
		LeanTween.moveLocalX(mPhotoFinishTrans.gameObject, -80, 0.3f);
		yield return new WaitForSeconds(0.3f);
		mPhotoFinishTrans.gameObject.SetActive(false);
		ClosePopup();
    }

    private void Download()
    {
        // Does nothing until Shot has written the file, or when the file has gone.
        if (string.IsNullOrEmpty(mTempScreenShot) || !File.Exists(mTempScreenShot))
        {
            return;
        }

        byte[] bytes = File.ReadAllBytes(mTempScreenShot);
        string path = string.Format("{0}/wedding_{1}_{2}.png", Application.temporaryCachePath, shotName, CCTool.GetTime());

        File.WriteAllBytes(path, bytes);

        m_SavePhotoSingal.Dispatch(mTempScreenShot, (bool saved) =>
        {
            ClosePopup();
        });
    }
	
	protected override void PlayEnd()
	{
	}
}
