/*
 * Slides the more-apps button into view once the more-apps location reports ready, and slides it
 * away when a signal asks to hide it. Start parks the target at hidePosVec, and Update then polls
 * readiness while showing is wanted. Tapping plays the button sound and requests the app shelf.
 */
using UnityEngine;
using TabTale.Publishing;

namespace TabTale.Zenmenia
{
	public class GameMoreAppsControllerView : GameView
	{
		#region Injects
		
		[Inject]
		public ShowOrHideMoreAppsSignal moreAppsSignal{ get; set; }
		
		[Inject]
		public RequestAppShelfSignal requestAppShelfSignal{ get; set; }
		
		[Inject]
		public SoundManager soundManager{ get; set; }
		
		[Inject]
		public ILocationManager locationManager{ get; set; }
		
		private float checkTime;
		#endregion
		
		/// <summary>
		/// When left empty, this falls back to this object's own transform.
		/// </summary>
		public Transform mTargetTransform;
		
		public Vector3 showPosVec = new Vector3 (-61, 50, 0);
		public Vector3 hidePosVec = new Vector3 (-61, -110, 0);
		
		[Inject]
		public NetworkCheck networkCheck{ get; set; }
		
		[Inject]
		public GameData gameData{ get; set; }
		
		public bool hideIfNotReady = true;
		
		bool mIsNeedShow = true;
		
		bool mShownWhenReady;
		
		protected override void Start ()
		{
			base.Start ();
			if (mTargetTransform == null) {
				mTargetTransform = transform;
			}
			
			mTargetTransform.localPosition = hidePosVec;
		}
		
		public void OnClick ()
		{
			string url = string.Empty;
			CCSound.Play (GameAudioType.Button_Normal);
			requestAppShelfSignal.Dispatch();	
		}
		
		#region RegisterUnRegister
		protected override void OnRegister ()
		{
			base.OnRegister ();
			
			moreAppsSignal.AddListener (OnMoreAppsButtonShowOrHide);
		}
		
		protected override void OnUnRegister ()
		{
			moreAppsSignal.RemoveListener (OnMoreAppsButtonShowOrHide);
			
			base.OnUnRegister ();
		}
		
		void Update ()
		{
			// Polls at most once per second. checkTime starts at 0, so the first frame checks, and
			// a check at Time.time 3.2 sets the next one for 4.2. Once ready, hideIfNotReady turns
			// false and polling stops; if it is cleared in the inspector, no check ever runs.
			if (mIsNeedShow && hideIfNotReady && checkTime < Time.time) {
				checkTime = Time.time + 1;
				hideIfNotReady = !locationManager.IsReady (ApplicationLocation.MoreApps);
				if (!hideIfNotReady) {
					mShownWhenReady = true;
					LeanTween.moveLocal (mTargetTransform.gameObject, showPosVec, 0.5F).setEase (LeanTweenType.easeOutElastic);
				}
			}
			
		}
		#endregion
		
		void OnMoreAppsButtonShowOrHide (bool pIsShow)
		{
			// Showing only sets the flag that Update reads; hiding tweens the button out at once.
			if (pIsShow) {
				if (!mIsNeedShow && mShownWhenReady) {
					hideIfNotReady = true;
				}
				mIsNeedShow = true;
			} else {
				mIsNeedShow = false;
				LeanTween.moveLocal (mTargetTransform.gameObject, hidePosVec, 0.5F).setEase (LeanTweenType.easeInBack);
			}
			
		}
		
	}
}
