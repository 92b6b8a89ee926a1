/*
 * Starts the revival countdown when the popup finishes showing. When the popup finishes hiding, it
 * raises the game-over event for the current state: crashed, busted or fuel over. Any other state
 * raises nothing.
 */
using UnityEngine;

public class RevivalEventObserver : MonoBehaviour {
	[SerializeField]
	private RevivalController revivalControllerRef;

	// Use this for initialization
	void Start () {
		if(revivalControllerRef == null)
		{
			Debug.Log ("revivalControllerRef is NULL");
		}
	}

	public void PopShowDone()
	{
		revivalControllerRef.StartRevivalTimer();
	}

	public void PopHideDone()
	{
		if(GameManager.Instance.GameState == EGameState.GAME_STATE_CRASHED)
		{
			EventManager.Instance.ExecuteEvent("GameOverCrashedShow");
		}
		else if(GameManager.Instance.GameState == EGameState.GAME_STATE_BUSTED)
		{
			EventManager.Instance.ExecuteEvent("GameOverBustedShow");
		}
		else if(GameManager.Instance.GameState == EGameState.GAME_STATE_FUELOVER)
		{
			EventManager.Instance.ExecuteEvent("GameOverFuelOverShow");
		}
	}
}
