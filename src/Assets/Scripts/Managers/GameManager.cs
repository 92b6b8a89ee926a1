using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;

    private const string KEY_FIRST_LAUNCH_DONE = "firstLaunchDone";

    [HideInInspector]
    public int gamePlayedCount;
    [HideInInspector]
    public Transform lastCheckPoint;
    [HideInInspector]
    public Transform pickupPoint;

    private EGameState _gameState;
    private string _currentSceneId;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if (!PlayerPrefsPlus.Instance.GetBool(KEY_FIRST_LAUNCH_DONE))
        {
            LevelManager.Instance.SetupLevelDefault();
            PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_SFX.ToString(), true);
            PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_MUSIC.ToString(), true);
            PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_SHOW_ADS.ToString(), true);
            PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_SHOW_TUTORIAL.ToString(), true);
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(), 0);
            PlayerPrefsPlus.Instance.SetBool(KEY_FIRST_LAUNCH_DONE, true);
        }
        LevelManager.Instance.SetupLevelCustom();
    }

    public static GameManager Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }

    public EGameState GameState
    {
        get { return _gameState; }
        set { _gameState = value; }
    }

    public string CurrentSceneId
    {
        get { return _currentSceneId; }
        set { _currentSceneId = value; }
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    public void StartGameMusic(EGameMusic _music)
    {
        SoundManager.Instance.PlayBackgroundMusic(_music);
    }
}
