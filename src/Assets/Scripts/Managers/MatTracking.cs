using UnityEngine;

/// <summary>
/// Persistent singleton. It starts the MAT SDK once and measures a session at launch and on every
/// resume.
/// </summary>
public class MatTracking : MonoBehaviour {

    private static MatTracking _instance;

    [SerializeField]
    private string AdvertiserId;

    [SerializeField]
    private string ConversionKey;

    void Awake()
    {
        if (Instance == null)
        {
            // If not, set instance to this
            DontDestroyOnLoad(gameObject);
            Instance = this;
            Init();
        }
        // If instance already exists and it's not this:
        else if (Instance != this)
        {
            // Then destroy this. This enforces our singleton pattern,
            // meaning there can only ever be one instance.
            Destroy(gameObject);
        }
    }

    public static MatTracking Instance
    {
        get { return _instance; }
        private set{ _instance = value; }
    }

    void Init()
    {
        // Both ids are required. Without them the SDK is not initialized.
        if(AdvertiserId == null || ConversionKey == null)
        {
            Debug.Log("Obj is NULL");
            return;
        }

        //Mobile App Tracking
        MATSDK.MATBinding.Init(AdvertiserId, ConversionKey);
        MATSDK.MATBinding.MeasureSession ();
    }

    //To identify the session
    void OnApplicationPause(bool pauseStatus) {
        // false means the app has resumed, and each resume is measured as a session.
        if(!pauseStatus) {
            MATSDK.MATBinding.MeasureSession();
        }
    }
}
