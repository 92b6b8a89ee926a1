/*
 * Shows a level's objectives panel with strike marks and a target-time label, and steps its
 * Animator through idle, show and hide. The strike marks are set once in Start from the current
 * level's results. ShowObjectives starts the show, ShowDone waits five seconds and then hides, and
 * HideDone returns to idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectivesShowController : MonoBehaviour 
{
	[SerializeField]
	private Animator objectivesAnimatorRef;
	[SerializeField]
	private GameObject[] objectiveStrikes;
	[SerializeField]
	private Text textTimer;
	private EObjectives _state;
	private LevelBase currLevelInfo;

	private string[] stateStr = {"Idle", "Show", "Hide"};

	// Use this for initialization
	void Start () 
	{
		currLevelInfo =  LevelManager.Instance.GetCurrentLevelInfo();
		if(currLevelInfo == null)
		{
			Debug.Log("Current Level Info is NULL");
		}
		if(objectivesAnimatorRef == null)
		{
			Debug.Log ("Animator is NULL");
		}

		if(textTimer == null)
		{
			Debug.Log ("textTimer is NULL");
		}
		else
		{
			textTimer.text = "Beat " + GameUtils.getFormattedTimeFromSecond(currLevelInfo.TimeRequiredToComplete);
		}

		if(objectiveStrikes.Length <= 0 )
		{
			Debug.Log ("Obj is NULL");
		}
		else
		{
			SetObjectivesToShow ();
		}
	}
	
	private EObjectives ObjState
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			// Only the bool whose index equals the enum's integer value is set true, so the
			// EObjectives order must match stateStr.
			for(int i=0;i<stateStr.Length;i++)
			{
				if(i == (int)_state)
				{
					objectivesAnimatorRef.SetBool(stateStr[i], true);
				}
				else
				{
					objectivesAnimatorRef.SetBool(stateStr[i], false);
				}
			}
		}
	}

	private void SetObjectivesToShow()
	{
		// Strike slots are 0 for level completed, 1 for completed in time and 2 for star taken, so
		// the array needs at least three entries.
		if(currLevelInfo.LevelCompleted)
		{
			objectiveStrikes[0].SetActive(true);
		}
		else
		{
			objectiveStrikes[0].SetActive(false);
		}

		if(currLevelInfo.StarTaken)
		{
			objectiveStrikes[2].SetActive(true);
		}
		else
		{
			objectiveStrikes[2].SetActive(false);
		}

		if(currLevelInfo.IsLevelCompletedInTime)
		{
			objectiveStrikes[1].SetActive(true);
		}
		else
		{
			objectiveStrikes[1].SetActive(false);
		}
	}

	public void ShowObjectives()
	{
		ObjState = EObjectives.OBJECTIVES_STATE_SHOW;
	}

	public void ShowDone()
	{
		// Invoke finds HideObjectives by name, so renaming that method stops the delayed hide
		// without a compile error.
		Invoke ("HideObjectives", 5.0f);
	}

	private void HideObjectives()
	{
		ObjState = EObjectives.OBJECTIVES_STATE_HIDE;
	}

	public void HideDone()
	{
		ObjState = EObjectives.OBJECTIVES_STATE_IDLE;
	}
}
