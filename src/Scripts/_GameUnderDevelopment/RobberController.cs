/*
 * Moves a robber along a CameraPathAnimator path while an Animator shows idle, running or reached.
 * On "RobberRunFromBank" it sets the running state, plays the path and plays a door-break sound.
 * On "RobberReachedVehicle" it stops the path, hides the robber and raises "VehicleStartFromBank"
 * one second later. Start registers both handlers and OnDestroy removes them.
 */
using UnityEngine;

public class RobberController : MonoBehaviour {
	[SerializeField]
	private Animator robberAnimatorRef;
	[SerializeField]
	private CameraPathAnimator robberPathAnimtor;
	private ERobber _state;

	private string[] stateStr = {"Idle", "Running", "Reached"};
	// Use this for initialization
	void Start () {
		if(robberPathAnimtor == null)
		{
			Debug.Log ("CamPath is NULL");
		}

		if(robberAnimatorRef == null)
		{
			Debug.Log ("Animator is NULL");
		}
		else
		{
			RobberState = ERobber.ROBBER_STATE_RUNNING;
		}
		EventManager.Instance.RegisterEvent ("RobberRunFromBank", RobberRunFromBank);
		EventManager.Instance.RegisterEvent ("RobberReachedVehicle", RobberReachedVehicle);
	}

	private void RobberRunFromBank()
	{
		RobberState = ERobber.ROBBER_STATE_RUNNING;
		robberPathAnimtor.Play ();
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString ()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_BANKDOOR_BREAK, 0.5f);
		}
	}
	
	public void RobberReachedVehicle()
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString ()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_CARDOOR);
		}
		RobberState = ERobber.ROBBER_STATE_REACHED;
		robberPathAnimtor.Stop ();
		gameObject.SetActive(false);
		Invoke ("VehicleStart", 1.0f);
	}

	private void VehicleStart()
	{
		EventManager.Instance.ExecuteEvent ("VehicleStartFromBank");
	}

	/// <summary>
	/// Public wrapper over AnimState, so setting it also updates the Animator bools.
	/// </summary>
	public ERobber RobberState
	{
		get
		{
			return AnimState;
		}
		set
		{
			AnimState = value;
		}
	}

	private ERobber AnimState
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			// Only the bool whose index equals the ERobber integer is set true, so the enum order
			// must match stateStr.
			for(int i=0;i<stateStr.Length;i++)
			{
				if(i == (int)_state)
				{
					robberAnimatorRef.SetBool(stateStr[i], true);
				}
				else
				{
					robberAnimatorRef.SetBool(stateStr[i], false);
				}
			}
		}
	}

	public void RobberSplinePause()
	{
		robberPathAnimtor.Pause();
	}

	public void RobberSplineResume()
	{
		robberPathAnimtor.Play();
	}	

	void OnDestroy()
	{
		EventManager.Instance.UnRegisterEvent ("RobberRunFromBank", RobberRunFromBank);
		EventManager.Instance.UnRegisterEvent ("RobberReachedVehicle", RobberReachedVehicle);
	}
}
