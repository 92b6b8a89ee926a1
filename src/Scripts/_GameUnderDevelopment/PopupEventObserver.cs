/*
 * Reacts to the popup finishing its show or hide. After showing in the level-complete state it
 * raises "SetTickAnim", which starts StatsController's result sequence. After hiding it
 * deactivates the popup object.
 */
using UnityEngine;

public class PopupEventObserver : MonoBehaviour {
	[SerializeField]
	private PopupController popupControllerRef;

	// Use this for initialization
	void Start () {
		if(popupControllerRef == null)
		{
			Debug.Log ("popupControllerRef is NULL");
		}
	}

	public void PopShowDone()
	{
		Debug.Log ("Pop Show");
		if (GameManager.Instance.GameState == EGameState.GAME_STATE_LEVELCOMPLETE)
		{
			EventManager.Instance.ExecuteEvent ("SetTickAnim");
		}
	}

	public void PopHideDone()
	{
		popupControllerRef.gameObject.SetActive (false);
	}
}
