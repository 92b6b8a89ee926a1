/*
 * Shows a popup through the Animator's integer "popstate" parameter after delayTime seconds. It
 * hides the rate-us object when both the selected world id and the selected level id are zero.
 */
using UnityEngine;
using DG.Tweening;

public class PopupController : MonoBehaviour 
{
	[SerializeField]
	private Animator animatorRef;
	[SerializeField]
	private float delayTime;
	[SerializeField]
	private GameObject rateUs;

	private EPopupState _popupState;

	// Use this for initialization
	void Start () 
	{
		if(animatorRef == null)
		{
			Debug.Log ("Animator is NULL");
		}
		else
		{
			// Invoke looks up ShowPopup by name, so renaming that method silently stops the popup
			// from appearing.
			Invoke ("ShowPopup", delayTime);
		}

		if(rateUs == null)
		{
			Debug.Log ("Obj is NULL");
		}
		else if(LevelManager.Instance.SelectedWorldId == 0 && LevelManager.Instance.SelectedLevelId == 0)
		{
			rateUs.SetActive(false);
		}
	}

	private void ShowPopup()
	{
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
