/*
 * Receives show and hide completion calls for the pause popup. Show completion marks the game
 * paused. Hide completion resets and deactivates the popup, resumes play through the start counter
 * state and raises "PauseResume".
 */
using UnityEngine;

public class PauseEventObserver : MonoBehaviour {
	[SerializeField]
	private PauseController pauseControllerRef;

	// Use this for initialization
	void Start () {
		if(pauseControllerRef == null)
		{
			Debug.Log ("pauseControllerRef is NULL");
		}
	}

	public void PopShowDone()
	{
		pauseControllerRef.bGamePaused = true;
	}

	public void PopHideDone()
	{
		pauseControllerRef.PopupState = EPopupState.POPUP_STATE_DEFAULT;
		pauseControllerRef.gameObject.SetActive(false);
		GameManager.Instance.ResumeGame ();
		GameManager.Instance.GameState = EGameState.GAME_STATE_STARTCOUNTER;
		EventManager.Instance.ExecuteEvent ("PauseResume");
	}
}
