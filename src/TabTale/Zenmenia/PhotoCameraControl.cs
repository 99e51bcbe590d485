/*
 * Shows a live device camera feed in a RawImage, fitted to the canvas and cropped through uvRect
 * to keep the feed's aspect, and mirrored according to screen orientation. Awake sorts devices
 * into one front and one back name. Init or SwitchCamera stops and destroys the current
 * WebCamTexture, picks the next name and starts a new texture. Update then repeats three checks
 * every frame: it fits the image to the canvas once the canvas matches the screen's aspect,
 * recomputes the crop whenever the feed size settles on a new value, and reapplies the flip scale
 * whenever Screen.orientation differs from the last value handled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
namespace TabTale.Zenmenia
{
    public class PhotoCameraControl : GameView {
        [Inject]
        public GamePluginManager pluginManager { get; set; }

        [SerializeField]
        private RawImage m_selfImage;

        [SerializeField]
        CanvasScaler m_CanvasScaler;

        /// <summary>
        /// The live feed; null before Init, after exit or OnDestroy, and when no camera name is
        /// available.
        /// </summary>
        WebCamTexture webCamTexture;
        private string m_FrontCameraName;
        private string m_BackCameraName;
        string m_CurCameraName;

        /// <summary>
        /// Canvas size used for fitting and cropping; these defaults hold until InitImageScale
        /// reads the real canvas rect.
        /// </summary>
        float imageWidth = 1366.0f;
        float imageHeight = 768.0f;

        /// <summary>
        /// Set once the image has been fitted and never cleared, so the fit happens once per
        /// component.
        /// </summary>
        bool initImageScale = false;

        /// <summary>
        /// Last orientation the flip scale was applied for; Unknown forces Update to reapply it
        /// after a new feed starts.
        /// </summary>
        ScreenOrientation selfOrientation;

        //设定摄像头的缩放比,一般只有前摄像头有问题
        [SerializeField]
        float m_FrontScale = 1.0f;

        /// <summary>
        /// True once the uvRect crop matches the current feed size; reset when a new feed starts or
        /// the size changes.
        /// </summary>
        bool webCamScaled = false;

        bool m_CameraEnable = true;

        /// <summary>
        /// Feed size seen on the previous check; the crop is computed only after two consecutive
        /// checks report the same size.
        /// </summary>
        Vector2 tempWebCamSize = Vector2.zero;

        /// <summary>
        /// With several cameras of one facing, the last of each kind wins. m_CurCameraName is
        /// reassigned after every device, so it ends as the last back camera found, or null if
        /// there is none.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            foreach (WebCamDevice webcam in WebCamTexture.devices)
            {
                if (webcam.isFrontFacing)
                {
                    m_FrontCameraName = webcam.name;
                }
                else if (!webcam.isFrontFacing)
                {
                    m_BackCameraName = webcam.name;
                }
                m_CurCameraName = m_BackCameraName;
            }
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Also clears the current name, so a later SwitchCamera falls back to the empty-name rule
        /// and prefers the back camera.
        /// </summary>
        public void exit()
        {
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
                GameObject.Destroy(webCamTexture);
                webCamTexture = null;
                m_CurCameraName = null;
            }
        }

        /// <summary>
        /// Releases the feed the same way as exit, so the device is stopped even if exit was never
        /// called.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
                GameObject.Destroy(webCamTexture);
                webCamTexture = null;
                m_CurCameraName = null;
            }
        }

        /// <summary>
        /// The old device is stopped before its texture is destroyed. If GetNextCameraName returns
        /// empty, no new feed is created.
        /// </summary>
        public void SwitchCamera()
        {
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
                GameObject.Destroy(webCamTexture);
                webCamTexture = null;
            }
            m_CurCameraName = GetNextCameraName();
            PrepareWebCamTexture(m_CurCameraName);
        }

        /// <summary>
        /// Setting the current name to the back camera first makes SwitchCamera start the front
        /// camera when both exist; with only one camera, that one is used.
        /// </summary>
        public void Init()
        {

            m_CurCameraName = m_BackCameraName;
            SwitchCamera();
        }

        //准备摄像机
        void PrepareWebCamTexture(string webCamDeviceName)
        {
            // An empty name returns before anything is created, leaving webCamTexture null.
            if (string.IsNullOrEmpty(webCamDeviceName))
            {
                return;
            }
            // The requested size is halved on screens wider than 1024 pixels, so a 2048x1536
            // screen asks for 1024x768 at 12 fps. The device may deliver another size, which
            // InitWebCamScaled handles.
            int width = Screen.width > 1024 ? (int)(Screen.width * 0.5f) : Screen.width;
            int height = Screen.width > 1024 ? (int)(Screen.height * 0.5f): Screen.height;
            // Resetting the stored size and the crop flag makes Update recompute the crop for the
            // new feed.
            tempWebCamSize = Vector2.zero;
            webCamScaled = false;
            this.webCamTexture = new WebCamTexture(webCamDeviceName, width, height,12);
            if (this.webCamTexture != null)
            {
                m_selfImage.texture = this.webCamTexture;
                this.webCamTexture.Play();
            }
            // Unknown never equals a real orientation, so the next Update reapplies the flip scale
            // for this camera.
            selfOrientation = ScreenOrientation.Unknown;
        }

        /// <summary>
        /// Coroutine asking the plugin manager for Android camera permission with a localized
        /// rationale; the callback only ever sets m_CameraEnable to true.
        /// </summary>
        IEnumerator GetCameraRight()
        {
            yield return pluginManager.StartCoroutine(
                pluginManager.RequestPremission(
                    "android.permission.CAMERA",
                    GameLocalization.Get("txt_permission_rationale_use_camera"),
                delegate (bool passed)
                {
                    if (passed)
                    {
                        m_CameraEnable = passed;
                    }
                }));
            yield break;
        }

        /// <summary>
        /// Reads the canvas rect size on every call, but fits the RawImage only when the canvas
        /// aspect matches the screen aspect within 0.001; until then it retries each frame.
        /// </summary>
        void InitImageScale()
        {
            if (initImageScale)
            {
                return;
            }
            imageWidth = m_CanvasScaler.GetComponent<RectTransform>().GetWidth();
            imageHeight = m_CanvasScaler.GetComponent<RectTransform>().GetHeight();

            float imageScalaRate = imageHeight / imageWidth;
            float screenScalaRate = (float)Screen.height / (float)Screen.width;
            if (Mathf.Abs(imageScalaRate - screenScalaRate) > 0.001f)
            {
                return;
            }

            initImageScale = true;
            // One extra unit on each side; a 1366x768 canvas gives offsetMin (-684, -385) and
            // offsetMax (684, 385).
            this.m_selfImage.GetComponent<RectTransform>().offsetMin = new Vector2(-imageWidth / 2 - 1, -imageHeight / 2 - 1);
            this.m_selfImage.GetComponent<RectTransform>().offsetMax = new Vector2(imageWidth / 2 + 1, imageHeight / 2 + 1);
        }

        void InitWebCamScaled()
        {
            if (this.webCamTexture != null)
            {
                // A changed size is only recorded here, and the crop waits for the next check that
                // reports the same size.
                if (tempWebCamSize.x != webCamTexture.width || tempWebCamSize.y != webCamTexture.height)
                {
                    tempWebCamSize.x = webCamTexture.width;
                    tempWebCamSize.y = webCamTexture.height;
                    webCamScaled = false;
                }
                else if (!webCamScaled)
                {
                    Rect rt = new Rect(0, 0, 1, 1);
                    // Compares height/width of the feed against the canvas to decide which axis to
                    // crop.
                    bool isWebScaleBigger = ((float)webCamTexture.height / (float)webCamTexture.width) > imageHeight / imageWidth;
                    if (isWebScaleBigger)
                    {
                        // Example: canvas 1366x768 and feed 640x480 give a scaled height of
                        // 1366/640*480 = 1024.5, so rt.height ≈ 0.75 and rt.y ≈ 0.125, a centered
                        // vertical crop.
                        float imageHeigh = imageWidth / webCamTexture.width * webCamTexture.height;
                        rt.height = imageHeight / imageHeigh;
                        rt.y = Mathf.Abs(1 - rt.height) / 2;
                    }
                    else
                    {
                        // This local imageWidth shadows the field, so this.imageWidth below is the
                        // canvas width. For a 1920x800 feed: 768/800*1920 = 1843.2, so rt.width ≈
                        // 0.741 and rt.x ≈ 0.129.
                        float imageWidth = imageHeight / webCamTexture.height * webCamTexture.width;
                        rt.width = this.imageWidth / imageWidth;
                        rt.x = Mathf.Abs(1 - rt.width) / 2;
                    }
                    m_selfImage.uvRect = rt;
                    webCamScaled = true;
                }
            }
        }

        void Update()
        {
            InitImageScale();
            InitWebCamScaled();
            // Each helper returns early unless its camera is current, and only that one records
            // the new orientation. With neither camera current, both run again every frame.
            if (selfOrientation != Screen.orientation)
            {
                CheckFrontCamOritentation();
                CheckoutBackCamOrientation();
            }
        }

        /// <summary>
        /// Builds the scale from unit values: the plugin manager's front reverse factors set the
        /// signs for the two landscape orientations, and other orientations stay at 1.
        /// </summary>
        void CheckFrontCamOritentation()
        {
            if (m_CurCameraName != m_FrontCameraName)
            {
                return;
            }
            selfOrientation = Screen.orientation;
            Vector3 vec = m_selfImage.transform.localScale;
            vec = Vector3.one;
            switch (selfOrientation)
            {
                case ScreenOrientation.LandscapeLeft:
                    {
                        vec.x = 1.0f * pluginManager.FrontCamScaleXReverse;
                        vec.y = 1.0f * pluginManager.FrontCamScaleYReverse;
                        break;
                    }
                case ScreenOrientation.LandscapeRight:
                    {
                        vec.x = -1.0f * pluginManager.FrontCamScaleXReverse;
                        vec.y = -1.0f * pluginManager.FrontCamScaleYReverse;
                        break;
                    }
            }
            // Scales all three axes; LandscapeRight with both factors at 1 and m_FrontScale 1.2
            // gives (-1.2, -1.2, 1.2).
            vec *= m_FrontScale;
            m_selfImage.transform.localScale = vec;
        }

        /// <summary>
        /// Same scheme for the back camera, with y signs opposite to the front case and no extra
        /// scale: LandscapeLeft with factors of 1 gives (1, -1, 1).
        /// </summary>
        void CheckoutBackCamOrientation()
        {
            if (m_CurCameraName != m_BackCameraName)
            {
                return;
            }
            selfOrientation = Screen.orientation;
            Vector3 vec = m_selfImage.transform.localScale;
            vec = Vector3.one;
            switch (selfOrientation)
            {
                case ScreenOrientation.LandscapeLeft:
                    {
                        vec.x = 1.0f * pluginManager.BackCamScaleXReverse;
                        vec.y = -1.0f * pluginManager.BackCamScaleYReverse;
                        break;
                    }
                case ScreenOrientation.LandscapeRight:
                    {
                        vec.x = -1.0f * pluginManager.BackCamScaleXReverse;
                        vec.y = 1.0f * pluginManager.BackCamScaleYReverse;
                        break;
                    }
            }
            m_selfImage.transform.localScale = vec;
        }

        /// <summary>
        /// Switching is offered only when both a front and a back camera name were found.
        /// </summary>
        public bool GetSwitchEnable()
        {
            if (!string.IsNullOrEmpty(m_BackCameraName) && !string.IsNullOrEmpty(m_FrontCameraName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With a single camera that one is returned. With both, it toggles from the current one,
        /// and an empty current name yields back. A current name matching neither returns empty,
        /// which leaves no feed running.
        /// </summary>
        private string GetNextCameraName()
        {
            if (string.IsNullOrEmpty(m_BackCameraName) && !string.IsNullOrEmpty(m_FrontCameraName))
            {
                return m_FrontCameraName;
            }
            else if (string.IsNullOrEmpty(m_FrontCameraName) && !string.IsNullOrEmpty(m_BackCameraName))
            {
                return m_BackCameraName;
            }
            if (string.IsNullOrEmpty(m_CurCameraName))
            {
                return !string.IsNullOrEmpty(m_BackCameraName) ? m_BackCameraName : (!string.IsNullOrEmpty(m_FrontCameraName) ? (m_FrontCameraName) : string.Empty);
            }
            else
            {
                if (m_CurCameraName == m_BackCameraName)
                {
                    return !string.IsNullOrEmpty(m_FrontCameraName) ? m_FrontCameraName : string.Empty;
                }
                else if (m_CurCameraName == m_FrontCameraName)
                {
                    return !string.IsNullOrEmpty(m_BackCameraName) ? m_BackCameraName : string.Empty;
                }
            }
            return string.Empty;

        }
    }
}
