/*
 * Opens the privacy policy page when tapped: on Android in an in-app web view through Etcetera, on
 * other platforms by handing the address to the system with Application.OpenURL.
 */
using UnityEngine;

namespace TabTale.Zenmenia
{
	public class GameForParentButtonView : CCButton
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
			string url = "https://www.kidsgames.example/privacy_policy_none_multiview.html";
			string cachedView=string.Empty;
			if (Application.platform == RuntimePlatform.Android) {
				EtceteraAndroid.showWebView (url);
			} else {
				Application.OpenURL (url);
			}	
		}
	}
}
