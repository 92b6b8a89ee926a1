using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdController : MonoBehaviour
{
    private static UnityAdController _instance;

    private const string REWARDED_PLACEMENT = "rewardedVideo";

    [SerializeField]
    private string gameId;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            if (string.IsNullOrEmpty(gameId))
            {
                Debug.Log("GameId is NULL");
            }
            else
            {
                Advertisement.Initialize(gameId, false);
            }
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static UnityAdController Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }

    public bool isAdReady()
    {
        return Advertisement.IsReady(REWARDED_PLACEMENT);
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(REWARDED_PLACEMENT, options);
    }

    private void HandleShowResult(ShowResult _result)
    {
        if (_result == ShowResult.Finished)
        {
            EventManager.Instance.ExecuteEvent("ReviveVehicle");
        }
        else if (GameManager.Instance.GameState == EGameState.GAME_STATE_CRASHED)
        {
            EventManager.Instance.ExecuteEvent("GameOverCrashedShow");
        }
        else if (GameManager.Instance.GameState == EGameState.GAME_STATE_BUSTED)
        {
            EventManager.Instance.ExecuteEvent("GameOverBustedShow");
        }
        else if (GameManager.Instance.GameState == EGameState.GAME_STATE_FUELOVER)
        {
            EventManager.Instance.ExecuteEvent("GameOverFuelOverShow");
        }
    }
}
