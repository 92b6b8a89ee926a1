/*
 * Plays the pause popup by writing the EPopupState's integer value into the Animator's "popstate"
 * parameter, and sets the show state in Start.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {
	[SerializeField]
	private Animator animatorRef;
	[HideInInspector]
	public bool bGamePaused;
	private EPopupState _popupState;

	// Use this for initialization
	void Start () {
		if(animatorRef == null)
		{
			Debug.Log ("Animator is NULL");
			return;
		}
		PopupState = EPopupState.POPUP_STATE_SHOW;
	}

	public EPopupState PopupState
	{
		get
		{
			return _popupState;
		}
		set
		{
			_popupState = value;
			animatorRef.SetInteger("popstate", (int)_popupState);
		}
	}
}
