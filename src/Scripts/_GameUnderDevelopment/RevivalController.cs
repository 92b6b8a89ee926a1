/*
 * Runs a revive offer popup. Each time the object is enabled it picks a random message and, after
 * delay seconds, refreshes which revive buttons apply and plays the show state. Once shown, a
 * five-second fill timer drains and then hides the popup, unless the player watches a rewarded ad
 * or spends reviveGemCount gems. The gem total is read from PlayerPrefsPlus under KEY_TOTAL_GEMS
 * at each check.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RevivalController : MonoBehaviour {
	/// <summary>
	/// These values index reviveBtn, so element 0 must be the video button and element 1 the gem
	/// button.
	/// </summary>
	public enum ERevBtn
	{
		BTN_WATCHVIDEO,
		BTN_5GEMS
	};
	[SerializeField]
	private Image revivalTimer;
	[SerializeField]
	private Text reviveGem;
	[SerializeField]
	private Text message;
	[SerializeField]
	private Text textGems;
	[SerializeField]
	private Animator animatorRef;
	[SerializeField]
	private float delay;
	[SerializeField]
	private GameObject[] reviveBtn;
	[SerializeField]
	private string[] tryMessage;

	private EPopupState _popupState;
	[HideInInspector]
	public int reviveGemCount;

	private GoogleAnalyticsV4 googleAnalyticsRef;
	// Use this for initialization
	void Start () {
		if(revivalTimer == null)
		{
			Debug.Log ("Timer is NULL");
		}

		if (reviveGem == null || message == null || textGems == null)
		{
			Debug.Log ("Obj is NULL");
		}
		else
		{
			SetReviveGemCount (reviveGemCount);
		}

		if (reviveBtn.Length <= 0)
		{
			Debug.Log ("Obj is NULL");
		}
		else
		{
			CheckForButtonValidity ();
		}

		if (tryMessage.Length <= 0)
		{
			Debug.Log ("Obj is NULL");
		}

		if(animatorRef == null)
		{
			Debug.Log ("Animator is NULL");
		}

		googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
		if(googleAnalyticsRef == null)
		{
			Debug.Log ("GAv4 is NULL");
		}

		// Refreshes the gem label whenever "UpdateStats" fires, and OnDestroy removes the same
		// handler.
		EventManager.Instance.RegisterEvent ("UpdateStats", UpdateStats);
	}

	void OnEnable()
	{
		// Random.Range with int bounds excludes the upper bound, so the picked index runs from 0
		// to Length - 1.
		message.text = tryMessage [Random.Range (0, tryMessage.Length)];
		Invoke ("ShowScreen", delay);
	}

	private void ShowScreen()
	{
		CheckForButtonValidity ();
		PopupState = EPopupState.POPUP_STATE_SHOW;
	}

	public void UpdateStats()
	{
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString ()))
		{
			SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_INAPP_BUY);
		}
		int _currTotalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		textGems.text = _currTotalGems.ToString ();
	}

	private void CheckForButtonValidity()
	{
		// The video button shows only when an ad is ready, and the gem button only when the total
		// covers the price. For example, 4 gems with a price of 5 hides the gem button.
		if(UnityAdController.Instance.isAdReady ())
		{
			reviveBtn[(int)ERevBtn.BTN_WATCHVIDEO].SetActive(true);
		}
		else
		{
			reviveBtn[(int)ERevBtn.BTN_WATCHVIDEO].SetActive(false);
		}

		int _currTotalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		if(_currTotalGems >= reviveGemCount)
		{
			reviveBtn[(int)ERevBtn.BTN_5GEMS].SetActive(true);
		}
		else
		{
			reviveBtn[(int)ERevBtn.BTN_5GEMS].SetActive(false);
		}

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

	public void StartRevivalTimer()
	{
		// The fill goes from its current amount to 0 over five seconds at constant speed. If the
		// tween is not killed first, its completion sets the hide state.
		revivalTimer.DOFillAmount (0, 5.0f).SetEase(Ease.Linear).OnComplete (delegate{
			PopupState = EPopupState.POPUP_STATE_HIDE;
		});
	}

	public void WatchVideoClicked()
	{
		if(googleAnalyticsRef != null)
		{
			googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Revive Player").SetEventAction("Watch Video Clicked"));
		}
		// Killing the tween keeps its OnComplete from hiding the popup, and the full fill readies
		// the timer for the next showing.
		revivalTimer.DOKill();
		revivalTimer.fillAmount = 1.0f;
		PopupState = EPopupState.POPUP_STATE_DEFAULT;
		UnityAdController.Instance.ShowRewardedAd ();
	}

	public void Spend5GemsClicked()
	{
		int _currTotalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
		// The total is read again because it may have changed since the button was shown. For
		// example, 12 gems at a price of 5 stores 7 and then fires "ReviveVehicle".
		if(_currTotalGems >= reviveGemCount)
		{
			if(googleAnalyticsRef != null)
			{
				googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Revive Player").SetEventAction("Gems Spend Clicked"));
			}
			_currTotalGems -= reviveGemCount;
			if(_currTotalGems < 0)
			{
				_currTotalGems = 0;
			}
			PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(), _currTotalGems);
			revivalTimer.DOKill();
			revivalTimer.fillAmount = 1.0f;
			PopupState = EPopupState.POPUP_STATE_DEFAULT;
			EventManager.Instance.ExecuteEvent("ReviveVehicle");
		}
	}

	public void SetReviveGemCount(int _count)
	{
		reviveGem.text = _count.ToString () + " Gems";
		textGems.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_GEMS.ToString());
	}

	void OnDestroy()
	{
		EventManager.Instance.UnRegisterEvent ("UpdateStats", UpdateStats);
	}
}
