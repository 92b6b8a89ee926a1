/*
 * Drives a door Animator through three bool parameters so that only the one whose array index
 * equals the EDoor value is true. Start sets the default state, and DoorCloseDone returns to it.
 */
using UnityEngine;

public class HideOutDoorController : MonoBehaviour
{
	[SerializeField]
	private Animator animatorRef;
	private EDoor _state;

	internal string[] strState = {"Default", "Open", "Close"};
	// Use this for initialization
	void Start () {
		if (animatorRef == null)
		{
			Debug.Log ("Animator is NULL");
			return;
		}

		DoorState = EDoor.DOOR_STATE_DEFAULT;
	}

	public EDoor DoorState
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			for(int i=0;i<strState.Length;i++)
			{
				if(i == (int)_state)
				{
					animatorRef.SetBool(strState[i], true);
				}
				else
				{
					animatorRef.SetBool(strState[i], false);
				}
			}
		}
	}

	public void DoorCloseDone()
	{
		DoorState = EDoor.DOOR_STATE_DEFAULT;
	}
}
