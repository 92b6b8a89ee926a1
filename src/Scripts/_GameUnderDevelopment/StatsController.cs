/*
 * Fills the level result screen and plays its three rows in turn: completed, completed in time and
 * star taken. "SetTickAnim" starts a chain in which each row waits half a second, shows a tick or
 * a cross and may animate its star. The row's completion event, raised by TickObserver, schedules
 * the next row. _index counts the rows done and picks the star image and its sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Serializable so the rows can be set in the Inspector. levelData elements 0, 1 and 2 are the
/// completed, in-time and star rows.
/// </summary>
[System.Serializable]
public class CResult
{
	public CData[] levelData;
}

public class StatsController : MonoBehaviour 
{
	[SerializeField]
	private Text levelUnlocked;
	[SerializeField]
	private GameObject levelcompleteImage;
	[SerializeField]
	private Image[] imageStar;
	[SerializeField]
	private CResult resultData;

	private LevelBase currLevelInfo;
	private Sequence mySeq;
	
	private int _index;
	// Use this for initialization
	void Awake () 
	{
		currLevelInfo = LevelManager.Instance.GetCurrentLevelInfo ();
		if(currLevelInfo == null)
		{
			Debug.Log ("Current Level Info is NULL");
		}

		if(levelUnlocked == null)
		{
			Debug.Log ("Obj is NULL");
		}

		if(levelcompleteImage == null)
		{
			Debug.Log ("Obj is NULL");
		}

		// Registering in Awake puts these handlers in place before Start runs on objects loaded
		// with this one.
		EventManager.Instance.RegisterEvent ("SetTickAnim", SetTickAnim);
		EventManager.Instance.RegisterEvent ("Tick1AnimDone", Tick1AnimDone);
		EventManager.Instance.RegisterEvent ("Tick2AnimDone", Tick2AnimDone);
		EventManager.Instance.RegisterEvent ("Tick3AnimDone", Tick3AnimDone);
	}

	private void SetTickAnim()
	{
		// Invoke calls by method name after 0.5 s, so renaming SetTick1Anim silently breaks the
		// chain.
		Invoke ("SetTick1Anim", 0.5f);
	}

	private void SetTick1Anim()
	{
		if(currLevelInfo.LevelCompleted)
		{
			resultData.levelData[0].tick.gameObject.SetActive (true);
			resultData.levelData[0].cross.gameObject.SetActive (false);
		}
		else
		{
			resultData.levelData[0].cross.gameObject.SetActive (true);
			resultData.levelData[0].tick.gameObject.SetActive (false);
		}

		// The star runs while _index is still 0, and the increment then makes the next row use
		// index 1.
		SetStar1Anim ();
		_index++;
	}

	public void Tick1AnimDone()
	{
		Invoke ("SetTick2Anim", 0.5f);
		// The completion banner turns on after the first row finishes.
		if(!levelcompleteImage.activeSelf)
		{
			levelcompleteImage.SetActive(true);
		}
	}

	private void SetTick2Anim()
	{
		if(currLevelInfo.IsLevelCompletedInTime)
		{
			resultData.levelData[1].tick.gameObject.SetActive (true);
			resultData.levelData[1].cross.gameObject.SetActive (false);
		}
		else
		{
			resultData.levelData[1].cross.gameObject.SetActive (true);
			resultData.levelData[1].tick.gameObject.SetActive (false);
		}

		SetStar2Anim ();
		_index++;
	}

	public void Tick2AnimDone()
	{
		Invoke ("SetTick3Anim", 0.5f);
	}

	private void SetTick3Anim()
	{
		if(currLevelInfo.StarTaken)
		{
			resultData.levelData[2].tick.gameObject.SetActive (true);
			resultData.levelData[2].cross.gameObject.SetActive (false);
		}
		else
		{
			resultData.levelData[2].cross.gameObject.SetActive (true);
			resultData.levelData[2].tick.gameObject.SetActive (false);
		}

		SetStar3Anim ();
	}

	public void Tick3AnimDone()
	{
		Debug.Log ("Tick3Anim Done");
	}

	private void SetStar1Anim()
	{
		if(_index == 0)
		{
			// Star n animates only if n is below StarAchievedCount. With 2 stars earned, indexes 0
			// and 1 play and index 2 stays hidden.
			if(_index < currLevelInfo.StarAchievedCount)
			{
				if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString ()))
				{
					SoundManager.Instance.PlaySfxOneShot (EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_STAR1);
				}
				mySeq = DOTween.Sequence();
				// A scale from 5 to 1 over 0.2 s runs alongside a fade to full alpha over 0.5 s,
				// and mySeq holds only the latest sequence.
				mySeq.Append(imageStar[_index].transform.DOScale(new Vector3(1f,1f, 1f), 0.2f) ).Join(imageStar[_index].DOFade(1, 0.5f) ).SetEase(Ease.OutSine).OnComplete (delegate{
					Debug.Log ("Star1 ANim Done");
				});
			}
		}
	}

	private void SetStar2Anim()
	{
		if(_index == 1)
		{
			if(_index < currLevelInfo.StarAchievedCount)
			{
				if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString ()))
				{
					SoundManager.Instance.PlaySfxOneShot (EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_STAR2);
				}
				mySeq = DOTween.Sequence();
				mySeq.Append(imageStar[_index].transform.DOScale(new Vector3(1f,1f, 1f), 0.2f) ).Join(imageStar[_index].DOFade(1, 0.5f) ).SetEase(Ease.OutSine).OnComplete (delegate{
					Debug.Log ("Star2 ANim Done");
				});
			}
		}
	}

	private void SetStar3Anim()
	{
		if(_index == 2)
		{
			if(_index < currLevelInfo.StarAchievedCount)
			{
				if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString ()))
				{
					SoundManager.Instance.PlaySfxOneShot (EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_STAR3);
				}
				mySeq = DOTween.Sequence();
				mySeq.Append(imageStar[_index].transform.DOScale(new Vector3(1f,1f, 1f), 0.2f) ).Join(imageStar[_index].DOFade(1, 0.5f) ).SetEase(Ease.OutSine).OnComplete (delegate{
					Debug.Log ("Star3 ANim Done");
				});
			}
		}
	}

	public void SetResultStats()
	{
		// Retrieve level unlock status
		int _lvlUnlock = LevelManager.Instance.SelectedLevelId + 1;
		// The next level index wraps to 0 at 15 or above. For example, SelectedLevelId 14 gives
		// 15, which becomes 0.
		if(_lvlUnlock >= 15)
		{
			_lvlUnlock = 0;
		}
		LevelBase _currLevelData = LevelManager.Instance.GetLevelInfo (_lvlUnlock);

		// If the next level is still locked, the message shows its number one-based. For example,
		// index 4 appears as "Level 5 Unlocked".
		if(_currLevelData.IsLocked)
		{
			_lvlUnlock = _lvlUnlock + 1;
			levelUnlocked.gameObject.SetActive(true);
			levelUnlocked.text = "Level " + _lvlUnlock + " Unlocked";
		}
		else
		{
			levelUnlocked.gameObject.SetActive(false);
		}

		for(int i = 0; i < imageStar.Length; i++)
		{
			// Stars start at scale 5 and alpha 0, and the per-row tweens shrink and fade them in.
			imageStar[i].transform.localScale = new Vector3(5f, 5f, 5f);
			imageStar[i].color = new Color(1, 1, 1, 0);
		}

		// Row 1 gets the time taken and the time required, each formatted by GameUtils.
		if(currLevelInfo.IsLevelCompletedInTime)
		{
			resultData.levelData[1].timeTaken.text = GameUtils.getFormattedTimeFromSecond(currLevelInfo.TimeTakenToComplete);
			resultData.levelData[1].timeRequired.text = GameUtils.getFormattedTimeFromSecond(currLevelInfo.TimeRequiredToComplete);
		}
		else
		{
			resultData.levelData[1].timeTaken.text = GameUtils.getFormattedTimeFromSecond(currLevelInfo.TimeTakenToComplete);
			resultData.levelData[1].timeRequired.text = GameUtils.getFormattedTimeFromSecond(currLevelInfo.TimeRequiredToComplete);
		}
	}

	void OnDestroy()
	{
		// Unregisters the same four names and handlers that Awake added.
		EventManager.Instance.UnRegisterEvent ("SetTickAnim", SetTickAnim);
		EventManager.Instance.UnRegisterEvent ("Tick1AnimDone", Tick1AnimDone);
		EventManager.Instance.UnRegisterEvent ("Tick2AnimDone", Tick2AnimDone);
		EventManager.Instance.UnRegisterEvent ("Tick3AnimDone", Tick3AnimDone);
	}
}
