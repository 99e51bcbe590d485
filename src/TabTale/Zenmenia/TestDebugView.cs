/*
 * A debug view holding injected controller and sound references. OnSceneLoadFinished writes a
 * location and its status to the log as a warning; the click handler and registration add nothing
 * beyond the base view.
 */
using UnityEngine;
using TabTale.Zenmenia;
using TabTale.Publishing;
using UnityEngine.EventSystems;



namespace TabTale.Zenmenia
{
public class TestDebugView :GameView
{

	#region Injects

	[Inject]
	public  GameMainController gameMainController{ get; set; }

	[Inject]
	public SoundManager soundManager{ get; set; }
	#endregion



	
	protected override void OnRegister ()
	{	
		base.OnRegister ();
	}


	public void OnClick(BaseEventData pPara)
	{
	}
		

	void OnSceneLoadFinished(ApplicationLocation pLocation, object pStatus)
	{
		Debug.LogWarning (pLocation + " === " + pStatus);
	}

    
}
}
