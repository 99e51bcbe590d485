/*
 * On Start, captures the main camera at width 1024, shows the capture in m_Photo, and writes it as
 * a PNG named shot_<time>.png under the temporary cache path. The Save button sends that file path
 * on SaveImageSignal. The callback closes the popup. OnDestroy releases the texture and the sprite
 * made from it, because objects created at runtime are not freed with the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

public class SavePaintPopup : CCPopupView
{
    private Texture2D m_ShotTexture;
    [SerializeField]
    private Image m_Photo;

    private string m_SavePath;
    [Inject]
    public SaveImageSignal m_SavePhotoSingal { get; set; }

    protected override void Start()
    {
        base.Start();
        CaptureScreenshot();
    }

    private void CaptureScreenshot()
    {
        m_ShotTexture = CCLoad.GetScreenShotWithWidth(1024, Camera.main, TextureFormat.RGB24);
        m_Photo.sprite = CCTool.TextureToSprite(m_ShotTexture);
        byte[] bytes = m_ShotTexture.EncodeToPNG();
        string filePath = string.Format("{0}/shot_{1}.png", Application.temporaryCachePath, CCTool.GetTime());
        // The file is written before the user chooses to save, so m_SavePath is always set by the
        // time the button can be pressed.
        System.IO.File.WriteAllBytes(filePath, bytes);
        m_SavePath = filePath;
        bytes = null;
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        if (button.ButtonID == GameButtonID.Photo_SavePhoto)
        {
            // The callback ignores savesucceed, so the popup closes whether saving worked or
            // failed.
            m_SavePhotoSingal.Dispatch(m_SavePath,(savesucceed)=>{
                ClosePopup();

            });
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Destroy(m_ShotTexture);
        m_ShotTexture = null;
        Sprite temp = m_Photo.sprite;
        Destroy(temp);
         m_Photo.sprite = null;
    }
}
