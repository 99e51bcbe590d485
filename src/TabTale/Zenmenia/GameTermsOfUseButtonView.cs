/*
 * Opens the terms of use page on tap, in an Etcetera web view on Android and through
 * Application.OpenURL on every other platform.
 */
using UnityEngine;

namespace TabTale.Zenmenia
{
	public class GameTermsOfUseButtonView : CCButton
	{
		[Inject]
		public GameData gameData{ get; set; }
		protected override void OnButtonClick ()
		{
			base.OnButtonClick ();
			Execute ();
		}
		
		void Execute ()
		{

			string url = "https://kidsgames.example/terms_of_use_none_multiview.html";
			string cachedView=string.Empty;
			if (Application.platform == RuntimePlatform.Android) {
				EtceteraAndroid.showWebView (url);
			} else {
				Application.OpenURL (url);
			}
		}
	}
}
