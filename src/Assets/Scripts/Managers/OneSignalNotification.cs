using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton. OneSignal is initialized only in the first instance's Awake.
/// </summary>
public class OneSignalNotification : MonoBehaviour {

    private static OneSignalNotification _instance;

    [SerializeField]
    private string AppId;

    [SerializeField]
    private string ProjectNumber;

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

    public static OneSignalNotification Instance
    {
        get { return _instance; }
        private set{ _instance = value; }
    }

    void Init()
    {
        // If either id is null, OneSignal is not initialized.
        if(AppId == null || ProjectNumber == null)
        {
            Debug.Log("Obj is NULL");
            return;
        }

        OneSignal.Init(AppId, ProjectNumber, HandleNotification);
    }

    /// <summary>
    /// Notification callback passed to OneSignal.Init. It receives the message, the extra data and
    /// whether the app was active.
    /// </summary>
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
    }
}
