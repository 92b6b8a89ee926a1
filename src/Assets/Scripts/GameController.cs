/*
 * Runs one level's play session in a Unity scene. Awake spawns the selected car, points the
 * camera, minimap and spline path at it, hides HUD parts, preloads pickup particle effects and
 * subscribes handlers to named EventManager events. From there, control follows
 * GameManager.Instance.GameState: camera intro, vehicle spline move, player-driven gameplay, then
 * one of crashed, busted, fuel over or level complete. Pause and a 3-2-1 countdown can interrupt
 * and resume the intro and spline states. Fuel is a DOTween tween on a UI slider that ends the run
 * when it finishes. Star and gem totals persist through PlayerPrefsPlus.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Cutomizable script related to the main gameplay
/// </summary>
public class GameController : MonoBehaviour {

    #region UNITY_SCRIPT_REFERENCE

    /// <summary>
    /// Switched between spline move, spline follow, follow and shake modes through SetCamera as the
    /// state changes.
    /// </summary>
    [SerializeField]
    private CameraManager cameraManRef;
    [SerializeField]
    private RobberController robberControllerRef;
    [SerializeField]
    private Text textCounter;
    /// <summary>
    /// Resolved in Awake from pauseObjectRef. Its bGamePaused flag tells StartFuelCounter whether
    /// to resume the existing fuel tween or create a new one.
    /// </summary>
    PauseController pauseControllerRef;
    [SerializeField]
    private GameObject pauseObjectRef;
    [SerializeField]
    private TouchTvHandler touchTvHandlerRef;
    [SerializeField]
    private Slider fuelSliderRef;
    /// <summary>
    /// InitializeCar overwrites this with the component on the spawned car, so after a revive it
    /// points at the new instance.
    /// </summary>
    [SerializeField]
    private VehicleController vehicleControllerRef;
    [SerializeField]
    private StatsController statsControllerRef;
    [SerializeField]
    private GameObject pauseButtonRef;
    [SerializeField]
    private ObjectivesShowController objShowControllerRef;
    [SerializeField]
    private RevivalController revivalControllerRef;
    /// <summary>
    /// SetScreen indexes this array by the integer value of EPopupScreens, so the element order
    /// must match the enum order.
    /// </summary>
    [SerializeField]
    private GameObject[] canvasScreen;
    [SerializeField]
    private Text levelPlaying;
    [SerializeField]
    private FuelEffectController fuelEffectControllerRef;
    /// <summary>
    /// The three pickup effects are instantiated once in Awake and reused; each pickup moves and
    /// replays the same instance.
    /// </summary>
    GameObject fuelPickEffect;
    GameObject gemPickEffect;
    GameObject starPickEffect;
    /// <summary>
    /// Holds the current countdown step. Each step replaces it, and PauseClicked kills it if a
    /// pause arrives mid-countdown.
    /// </summary>
    Sequence mySeq;
    /// <summary>
    /// Created by StartFuelCounter. The pause, resume, stop and pickup methods all act on this same
    /// tweener.
    /// </summary>
    Tweener fuelSliderTweenerRef;

    /// <summary>
    /// These three flags record what the countdown must resume. The final countdown step checks
    /// them in this order and clears the first one that is set.
    /// </summary>
    bool bCamSplineFollow;
    bool bVehicleSplineFollow;
    bool bReviveVehicle;

    #endregion

    #region PRIVATE_MEMBERS

    /// <summary>
    /// Grows only in GAME_STATE_GAMEPLAY, so intro, pause and countdown time never count toward the
    /// time star.
    /// </summary>
    float currPlayedTime;

    LevelBase currLevelInfo;
    CarBase currCarInfo;

    /// <summary>
    /// The spawned car instance; it is destroyed and replaced on revive.
    /// </summary>
    GameObject currCar;

    GoogleAnalyticsV4 googleAnalyticsRef;

    /// <summary>
    /// Picked as 1 or 2 in VehicleStartFromBank and replayed when the countdown ends after a
    /// revive.
    /// </summary>
    int musicId;

    #endregion

    /// <summary>
    /// Sets up the scene before play. The intro state is set here, and InitializeCar must run
    /// before any handler that touches vehicleControllerRef.
    /// </summary>
    void Awake ()
    {
        // Increment gameplayed count for ads
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
        {
            // Counted only while ads are enabled; CheckToShowAds reads this value modulo 3.
            GameManager.Instance.gamePlayedCount++;
        }

        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
        {
            SoundManager.Instance.StopBackgroundMusic();
        }

        // Enter the camera zoom state.
        GameManager.Instance.GameState = EGameState.GAME_STATE_CAMERA_ZOOM;

        // Dynamic Intialization
        if (levelPlaying == null)
        {
            Debug.Log("Level Playing Text is NULL");
        }
        else
        {
            levelPlaying.text = "Level "
                + (LevelManager.Instance.SelectedLevelId + 1);
            // A zero-duration fade makes the text fully transparent at once, so
            // ShowLevelPlayingText later fades in from alpha 0.
            levelPlaying.DOFade(0f, 0).Play();
            levelPlaying.gameObject.SetActive(false);
        }

        if (fuelEffectControllerRef == null)
        {
            Debug.Log("Obj is NULL");
        }

        // Getting Current Car Information
        int carNumber = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_CAR.ToString());
        // InitializeCar reads currCarInfo.gameCar, so it can only run after this lookup succeeds;
        // with no car info, no car is spawned.
        currCarInfo = LevelManager.Instance.GetCarInfo(carNumber);
        if (currCarInfo == null)
        {
            Debug.Log("Current Car Info is NULL");
        }
        else
        {
            // Initialize Car Assets as well
            InitializeCar(false);
        }

        // Getting Current LevelInformation
        currLevelInfo = LevelManager.Instance.GetCurrentLevelInfo();
        if (currLevelInfo == null)
        {
            Debug.Log("Current Level Info is NULL");
        }

        if (cameraManRef == null)
        {
            Debug.Log("CameraMan is NULL");
        }

        if (robberControllerRef == null)
        {
            Debug.Log("Robber is NULL");
        }

        if (textCounter == null)
        {
            Debug.Log("Counter is NULL");
        }
        else
        {
            // Kept hidden until Start321Counter shows it.
            textCounter.gameObject.SetActive(false);
        }

        if (statsControllerRef == null)
        {
            Debug.Log("StatsControllerRef is NULL");
        }

        if (pauseObjectRef == null)
        {
            Debug.Log("PauseObject is NULL");
        }else{
           // Left null when pauseObjectRef is missing, and StartFuelCounter reads it unguarded.
           pauseControllerRef = pauseObjectRef.GetComponent<PauseController>();
        }

        if (touchTvHandlerRef == null)
        {
            Debug.Log("TouchTvHandlerRef is NULL");
        }
        else
        {
            touchTvHandlerRef.gameObject.SetActive(false);
        }

        if (pauseButtonRef == null)
        {
            Debug.Log("Obj is NULL");
        }else
        {
            pauseButtonRef.SetActive(true);
        }

        if (fuelSliderRef == null)
        {
            Debug.Log("FuelSliderRef is NULL");
        }
        else
        {
            // Unity's Slider clamps an assigned value to its min/max range, so this fills the
            // gauge.
            fuelSliderRef.value = 100f;
        }


        if (vehicleControllerRef == null)
        {
            Debug.Log("vehicleControllerRef is NULL");
        }

        if(objShowControllerRef == null)
        {
            Debug.Log("objShowControllerRef is NULL");
        }

        if(revivalControllerRef == null)
        {
            Debug.Log("revivalControllerRef is NULL");
        }

        if(canvasScreen.Length <= 0)
        {
            Debug.Log("Lenght is 0");
        }

        // Loading pickup effects
        fuelPickEffect = Instantiate(Resources.Load("FuelPickUpEffect")) as GameObject;
        // Each effect starts inactive and is activated on its first pickup.
        if(fuelPickEffect == null)
        {
            Debug.Log("Effect is NULL");
        }else
        {
            fuelPickEffect.gameObject.SetActive(false);
        }

        gemPickEffect = Instantiate(Resources.Load("FuelPickUpEffect")) as GameObject;
        if (gemPickEffect == null)
        {
            Debug.Log("Effect is NULL");
        }else
        {
            gemPickEffect.gameObject.SetActive(false);
        }

        starPickEffect = Instantiate(Resources.Load("StarPickUpEffect")) as GameObject;
        if (starPickEffect == null)
        {
            Debug.Log("Effect is NULL");
        }else
        {
            starPickEffect.gameObject.SetActive(false);
        }

        googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
        if (googleAnalyticsRef == null)
            Debug.Log("GAv4 is NULL");
        else
        {
            // World and level ids are zero-based, so world 0, level 2 is logged as "Level_1_3
            // Scene".
            string pageName = "Level_" + (LevelManager.Instance.SelectedWorldId + 1) + "_" + (LevelManager.Instance.SelectedLevelId + 1) + " Scene";
            googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Level Started").SetEventAction(pageName));
        }

        // Timer for the time star; it restarts at zero for every scene load.
        currPlayedTime = 0f;

        // Each name/handler pair registered here has a matching UnRegisterEvent in OnDestroy, so a
        // new event needs both entries.
        EventManager.Instance.RegisterEvent("VehicleStartFromBank", VehicleStartFromBank);
        EventManager.Instance.RegisterEvent("VehicleSplineReached", VehicleSplineReached);
        EventManager.Instance.RegisterEvent("GameOverCrashed", GameOverCrashed);
        EventManager.Instance.RegisterEvent("GameOverBusted", GameOverBusted);
        EventManager.Instance.RegisterEvent("GameOverReachedHideOut", GameOverReachedHideOut);
        EventManager.Instance.RegisterEvent("PauseClicked", PauseClicked);
        EventManager.Instance.RegisterEvent("PauseResume", PauseResume);
        EventManager.Instance.RegisterEvent("FuelPickup", FuelPickup);
        EventManager.Instance.RegisterEvent("StarPickup", StarPickup);
        EventManager.Instance.RegisterEvent("GemPickup", GemPickup);
        EventManager.Instance.RegisterEvent("HideOutDoorOpen", HideOutDoorOpen);
        EventManager.Instance.RegisterEvent("GameOverCrashedShow", GameOverCrashedShow);
        EventManager.Instance.RegisterEvent("GameOverBustedShow", GameOverBustedShow);
        EventManager.Instance.RegisterEvent("GameOverFuelOverShow", GameOverFuelOverShow);

        EventManager.Instance.RegisterEvent("ReviveVehicle", ReviveVehicle);

        // The intro starts with the camera on its spline while the state is
        // GAME_STATE_CAMERA_ZOOM.
        cameraManRef.SetCamera(ECamState.CAM_STATE_SPLINE_MOVE);

        // Show Tutorial if required.
        // Need to pause the game for tutorial.
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()))
        {
            // The game stays paused until TutorialCloseClicked resumes it. That method clears the
            // flag, so the tutorial appears only until it is closed once.
            GameManager.Instance.PauseGame();
            SetScreen(EPopupScreens.SCREEN_TUTORIAL);
        }
    }

    /// <summary>
    /// UI handler for the tutorial close button. It hides every popup, resumes GameManager and
    /// stores the tutorial as seen.
    /// </summary>
    public void TutorialCloseClicked()
    {
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        SetScreen(EPopupScreens.SCREEN_NONE);

        GameManager.Instance.ResumeGame();
        PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_SHOW_TUTORIAL.ToString(), false);
    }

    /// <summary>
    /// With _revive true, the car spawns at GameManager.lastCheckPoint; otherwise it spawns at the
    /// object tagged StartPos. The method then links the spline path tagged VehiclePath, both
    /// camera followers (CamFollow on the child named Body, CamFollowSpline on the root) and the
    /// minimap target to the new car.
    /// </summary>
    void InitializeCar(bool _revive)
    {
        Transform tf = null;
        if(_revive)
            tf= GameManager.Instance.lastCheckPoint;
        else
            tf = GameObject.FindGameObjectWithTag("StartPos").transform;
        currCar= Instantiate(currCarInfo.gameCar, tf.position, tf.rotation) as GameObject;
        vehicleControllerRef = currCar.GetComponent<VehicleController>();

        currCar.GetComponent<SWS.splineMove>().pathContainer = GameObject.FindGameObjectWithTag("VehiclePath").GetComponent<SWS.PathManager>();
        Transform camTF = Camera.main.transform;

        camTF.GetComponent<CamFollow>().target = currCar.transform.FindChild("Body");
        camTF.GetComponent<CamFollowSpline>().target = currCar.transform;

        bl_MiniMap miniMapCtrl = GameObject.FindGameObjectWithTag("Minimap").GetComponent<bl_MiniMap> ();
        miniMapCtrl.m_Target = currCar;
    }

    /// <summary>
    /// Fades in over 1s, holds for 1s through Invoke, then HideLevelPlayingText fades out over 1s,
    /// about 3s in total.
    /// </summary>
    void ShowLevelPlayingText()
    {
        levelPlaying.gameObject.SetActive(true);
        levelPlaying.DOFade(1f, 1f).Play().OnComplete(() =>
        {
            // Invoke looks up the method by its string name, so renaming HideLevelPlayingText
            // silently breaks this call.
            Invoke("HideLevelPlayingText",1f);
        });
    }

    void HideLevelPlayingText()
    {
        levelPlaying.DOFade(0f, 1f).Play().OnComplete(()=>
        {
            levelPlaying.gameObject.SetActive(false);
        });

    }

    /// <summary>
    /// Called through Invoke by name from the countdown steps.
    /// </summary>
    void PlayCountSound()
    {
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_COUNTDOWN, 0.2f);
        }
    }

    /// <summary>
    /// Does nothing unless GameState is already GAME_STATE_STARTCOUNTER, so whoever starts the
    /// countdown must set that state first. Each digit scales from 0 to 1.5 in 0.3s while fading
    /// out over 0.85s, and each step's OnComplete starts the next one.
    /// </summary>
    void Start321Counter()
    {
        // Setting GameState
        // To Indicate that 321 Countdown is going on
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_STARTCOUNTER)
        {
            // delay
            float dt = 0.85f;

            // The main HUD is shown before the countdown begins.
            SetScreen(EPopupScreens.SCREEN_MAIN);

            textCounter.gameObject.SetActive(true);
            textCounter.transform.localScale = Vector3.zero;
            textCounter.text = "3";
            textCounter.color = Color.white;

            // The 0.85s delay on both the sound and the sequence keeps the first beep aligned with
            // the "3" appearing.
            Invoke("PlayCountSound", dt);
            mySeq = DOTween.Sequence();
            mySeq.SetDelay(dt);
            // The chain runs "3", then Counter3Done ("2"), then Counter2Done ("1"), then the final
            // callback. That takes about 0.85 + 3 × 0.85 = 3.4s.
            mySeq.Append(textCounter.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f)).
                Join(textCounter.DOFade(0f, 0.85f)).SetEase(Ease.OutSine).OnComplete(() =>
            {
                Counter3Done();
            });
        }
    }

    /// <summary>
    /// Second countdown step. It has no delay because the previous sequence has just finished.
    /// </summary>
    void Counter3Done()
    {
        mySeq = DOTween.Sequence();
        textCounter.transform.localScale = Vector3.zero;
        textCounter.text = "2";
        textCounter.color = Color.white;

        Invoke("PlayCountSound", 0f);
        mySeq.Append(textCounter.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f)).
                Join(textCounter.DOFade(0f, 0.85f)).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        Counter2Done();
                    });
    }

    /// <summary>
    /// Last countdown step. Its OnComplete decides what to resume, based on the flags set by
    /// PauseClicked or ReviveVehicle.
    /// </summary>
    void Counter2Done()
    {
        mySeq = DOTween.Sequence();
        textCounter.transform.localScale = Vector3.zero;
        textCounter.text = "1";
        textCounter.color = Color.white;

        Invoke("PlayCountSound", 0f);
        mySeq.Append(textCounter.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f)).
                Join(textCounter.DOFade(0f, 0.85f)).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        textCounter.transform.localScale = Vector3.zero;
                        textCounter.text = "0";
                        textCounter.gameObject.SetActive(false);

                        if(bCamSplineFollow)
                        {
                            bCamSplineFollow = false;
                            // The state is restored to CAMERA_ZOOM before ResumeSplineFollow
                            // because that method picks its branch from the current state.
                            GameManager.Instance.GameState = EGameState.GAME_STATE_CAMERA_ZOOM;
                            ResumeSplineFollow();
                        }else
                        if(bVehicleSplineFollow)
                        {
                            bVehicleSplineFollow = false;
                            // Restored to VEHICLE_MOVE so ResumeSplineFollow resumes the vehicle
                            // spline instead of the camera and robber.
                            GameManager.Instance.GameState = EGameState.GAME_STATE_VEHICLE_MOVE;
                            ResumeSplineFollow();
                        }else
                        if(bReviveVehicle)
                        {
                            bReviveVehicle = false;
                            // After a revive, the HUD returns and the music chosen in
                            // VehicleStartFromBank starts again.
                            SetScreen(EPopupScreens.SCREEN_MAIN);

                            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
                                SoundManager.Instance.PlayBackgroundMusic((EGameMusic)musicId);
                            GameManager.Instance.GameState = EGameState.GAME_STATE_GAMEPLAY;
                        }
                        else
                        {
                            GameManager.Instance.GameState = EGameState.GAME_STATE_GAMEPLAY;
                        }
                        // Every branch ends by setting the car moving and calling
                        // StartFuelCounter, which either resumes the paused tween or starts a new
                        // one.
                        vehicleControllerRef.AnimState = EVehicleState.VEHICLE_STATE_MOVE;

                        StartFuelCounter();
                        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
                            SoundManager.Instance.ResumeBackgroundMusic();
                    });
    }

    /// <summary>
    /// Event handler that ends the intro. It starts the game music, sends the car along its spline
    /// and switches the camera to spline follow.
    /// </summary>
    void VehicleStartFromBank()
    {
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_VEHICLE, EGameSfx.SFX_VEHICLE_START, 0.4f);
        }

        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
        {
            // Random.Range with int arguments excludes the maximum, so this returns 0 or 1, and
            // musicId becomes 1 or 2.
            musicId = UnityEngine.Random.Range(0, 2) + 1;
            GameManager.Instance.StartGameMusic((EGameMusic)musicId);
        }

        GameManager.Instance.GameState = EGameState.GAME_STATE_VEHICLE_MOVE;
        vehicleControllerRef.FollowSpline();
        cameraManRef.SetCamera(ECamState.CAM_STATE_SPLINE_FOLLOW);
    }

    /// <summary>
    /// Hands control to the player when the car finishes its spline: gameplay state, follow camera,
    /// fuel drain, objectives and the level title.
    /// </summary>
    void VehicleSplineReached()
    {
        SetScreen(EPopupScreens.SCREEN_MAIN);

        
        GameManager.Instance.GameState = EGameState.GAME_STATE_GAMEPLAY;
        cameraManRef.SetCamera(ECamState.CAM_STATE_FOLLOW);
        vehicleControllerRef.AnimState = EVehicleState.VEHICLE_STATE_MOVE;
        StartFuelCounter();

        objShowControllerRef.ShowObjectives();

        ShowLevelPlayingText();
    }

    /// <summary>
    /// SetScreen with SCREEN_NONE deactivates every canvas whose index differs from that enum
    /// value.
    /// </summary>
    void HideOutDoorOpen()
    {
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_STAR_HIDEOUT_DOOR);
        }

        SetScreen(EPopupScreens.SCREEN_NONE);
    }


    /// <summary>
    /// If the pause controller reports a pause, the flag is cleared and the existing tween is
    /// resumed. Otherwise a new tween drains the slider to 0.03 over
    /// vehicleControllerRef.fuelConsumption seconds. When it finishes, the slider is forced to 0
    /// and GameOverFuelOver runs, which acts only in GAMEPLAY.
    /// </summary>
    void StartFuelCounter()
    {
        // This condition will true only when game is paused.
        if(pauseControllerRef.bGamePaused)
        {
            pauseControllerRef.bGamePaused = false;

            // Resume fule counting
            ResumeFuelCounter();
        }else
        {
            // The false argument turns off snapping, so the slider moves continuously.
            fuelSliderTweenerRef = fuelSliderRef.DOValue(0.03f, vehicleControllerRef.fuelConsumption, false).OnComplete(() =>
            {
                fuelSliderRef.value = 0;
                fuelSliderRef.DOKill();

                GameOverFuelOver();
            });
        }
    }

    /// <summary>
    /// Kill(false) stops the tween without completing it, so its OnComplete (the fuel-over path)
    /// never fires. If the low-fuel warning is active, its looping sound is stopped and the effect
    /// returns to idle.
    /// </summary>
    void StopFuelCounter()
    {
        fuelSliderTweenerRef.Kill(false);
        // Set Fuel Effect state
        if (fuelSliderRef.value <= 0.15f
            && fuelEffectControllerRef.FuelState == EFuel.FUEL_LOW_ANIM)
        {
            //Sounds
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.StopSfxSound(EAudioSource.AUDIO_SOURCE_VEHICLE);
            }

            // VFX
            fuelEffectControllerRef.FuelState = EFuel.FUEL_IDLE_ANIM;
        }
    }

    /// <summary>
    /// Same as StopFuelCounter, except the tween and sound are paused instead of stopped, so
    /// ResumeFuelCounter can continue them.
    /// </summary>
    void PauseFuelCounter()
    {
        fuelSliderTweenerRef.Pause();
        // Set Fuel Effect state
        if (fuelSliderRef.value <= 0.15f
            && fuelEffectControllerRef.FuelState == EFuel.FUEL_LOW_ANIM)
        {
            //Sounds
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PauseSfxSound(EAudioSource.AUDIO_SOURCE_VEHICLE);
            }

            // VFX
            fuelEffectControllerRef.FuelState = EFuel.FUEL_IDLE_ANIM;
        }
    }

    /// <summary>
    /// Restarts the low-fuel warning if fuel is still at or below 0.15 and the effect was idled by
    /// PauseFuelCounter.
    /// </summary>
    void ResumeFuelCounter()
    {
        fuelSliderTweenerRef.Play();

        // Set Fuel Effect state
        if (fuelSliderRef.value <= 0.15f
            && fuelEffectControllerRef.FuelState == EFuel.FUEL_IDLE_ANIM)
        {
            //Sounds
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxLoop(EAudioSource.AUDIO_SOURCE_VEHICLE, EGameSfx.SFX_LOWFUEL, 0.5f, true);
            }

            // VFX
            fuelEffectControllerRef.FuelState = EFuel.FUEL_LOW_ANIM;
        }

    }

    /// <summary>
    /// Picks what to pause from the current state, so PauseClicked calls it before setting the
    /// state to GAMEPAUSED.
    /// </summary>
    void PauseSplineFollow()
    {
        if( GameManager.Instance.GameState == EGameState.GAME_STATE_CAMERA_ZOOM )
        {
            cameraManRef.PauseSpline();
            robberControllerRef.RobberSplinePause();
        }else
        if( GameManager.Instance.GameState == EGameState.GAME_STATE_VEHICLE_MOVE )
        {
            vehicleControllerRef.PauseSpline();
        }
    }

    /// <summary>
    /// Mirrors PauseSplineFollow. The countdown sets the state back before calling this so the
    /// right branch runs.
    /// </summary>
    void ResumeSplineFollow()
    {
        if( GameManager.Instance.GameState == EGameState.GAME_STATE_CAMERA_ZOOM )
        {
            cameraManRef.ResumeSpline();
            robberControllerRef.RobberSplineResume();
        }else
        if( GameManager.Instance.GameState == EGameState.GAME_STATE_VEHICLE_MOVE )
        {
            vehicleControllerRef.ResumeSpline();
        }
    }

    /// <summary>
    /// The Escape branch returns early, so the timer does not advance on that frame. The pause
    /// check relies on the enum order placing CAMERA_ZOOM through STARTCOUNTER next to each other.
    /// </summary>
    void Update()
    {
        // Handle keys
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if( GameManager.Instance.GameState == EGameState.GAME_STATE_LEVELCOMPLETE)
            {
                // After a win, Escape goes straight to the main menu instead of pausing.
                MenuClicked();
            }else
            if(GameManager.Instance.GameState >= EGameState.GAME_STATE_CAMERA_ZOOM
                && GameManager.Instance.GameState <= EGameState.GAME_STATE_STARTCOUNTER)
            {
                PauseClicked();
            }
            return;
        }

        // Update Timer
        if( GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
        {
            // Adds frame time only during active play, for the time-star check.
            currPlayedTime += Time.deltaTime;
        }

        // Starts the low-fuel warning once. Requiring an idle effect and a silent vehicle audio
        // source keeps it from restarting every frame. FuelPickup resets both, so the warning can
        // trigger again after the gauge drains.
        if ( GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY
            && !SoundManager.Instance.isSfxPlaying(EAudioSource.AUDIO_SOURCE_VEHICLE) 
            && fuelEffectControllerRef.FuelState == EFuel.FUEL_IDLE_ANIM
            && fuelSliderRef.value <= 0.15f )
        {
            //Sounds
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxLoop(EAudioSource.AUDIO_SOURCE_VEHICLE, EGameSfx.SFX_LOWFUEL, 0.5f, true);
            }
            

            // VFX
            fuelEffectControllerRef.FuelState = EFuel.FUEL_LOW_ANIM;
        }
    }


    /* ========================== SCREEN FLOW ==================================*/
    public void SetScreen(EPopupScreens _screens)
    {
        // Only the canvas whose index equals the enum value is activated; all others are
        // deactivated. A value outside the array's range hides every canvas.
        for(int i = 0; i < canvasScreen.Length; i++)
        {
            if(i == (int)_screens)
            {
                canvasScreen[i].SetActive(true);
            }else
            {
                canvasScreen[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The first finish of a level adds one star to the level and one to the saved total. Later
    /// finishes add nothing.
    /// </summary>
    void CheckLevelCompleted()
    {
        // Level Completed
        // Check for completed already ? 
        if(!currLevelInfo.LevelCompleted)
        {
            currLevelInfo.LevelCompleted = true;
            currLevelInfo.StarAchievedCount += 1;
            int starCount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
            starCount += 1;
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), starCount);
        }
    }

    void CheckLevelCompletedInTime()
    {
        // The time is rounded to two decimals before comparing, so 41.237 becomes 41.24.
        float currTime = (float)System.Math.Round(currPlayedTime, 2);

        // Earned the star ?
        if(!currLevelInfo.IsLevelCompletedInTime)
        {
            // Store stat info
            if(currTime <= currLevelInfo.TimeRequiredToComplete)
            {
                currLevelInfo.TimeTakenToComplete = currTime;
                currLevelInfo.IsLevelCompletedInTime = true;
                currLevelInfo.StarAchievedCount += 1;
                int starCount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
                starCount += 1;
                PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), starCount);
            }else
            {
                // Store latest time also
                currLevelInfo.TimeTakenToComplete = currTime;
            }
        }else if(currLevelInfo.IsLevelCompletedInTime && (currTime < currLevelInfo.TimeTakenToComplete))
        {
            // Update the time again
            currLevelInfo.TimeTakenToComplete = currTime;
        }
    }

    /// <summary>
    /// The star is counted the moment it is picked up. StarTakenBack reverses it if the run fails
    /// or the scene is left before the level has been completed.
    /// </summary>
    void StarPickup()
    {
        // Sound
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_STAR_PICKUP);
        }
        // VFX
        starPickEffect.SetActive(true);
        // The shared effect is moved to GameManager.pickupPoint before it plays.
        starPickEffect.transform.position = GameManager.Instance.pickupPoint.position;
        starPickEffect.GetComponent<ParticleSystem>().Play();

        if(!currLevelInfo.StarTaken)
        {
            currLevelInfo.StarTaken = true;
            currLevelInfo.StarAchievedCount += 1;
            int starCount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
            starCount += 1;
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), starCount);
        }
    }

    /// <summary>
    /// Called on each game-over screen and in OnDestroy. It returns a star picked up in a run that
    /// never finished the level. Example: the total goes from 10 to 11 on pickup, then back to 10
    /// after a crash. Once LevelCompleted is true, the star is kept.
    /// </summary>
    void StarTakenBack()
    {
        // Take back star info
        if(!currLevelInfo.LevelCompleted
            && currLevelInfo.StarTaken)
        {
            currLevelInfo.StarTaken = false;
            currLevelInfo.StarAchievedCount -= 1;
            int starCount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
            starCount -= 1;
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_STARS.ToString(), starCount);
        }
    }

    /// <summary>
    /// Clears the low-fuel warning and refuels by restarting the tween.
    /// </summary>
    void FuelPickup()
    {
        // Sound
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_FUEL_PICKUP);
        }

        // Stop low fuel sound
        fuelEffectControllerRef.FuelState = EFuel.FUEL_IDLE_ANIM;

        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.StopSfxSound(EAudioSource.AUDIO_SOURCE_VEHICLE);
        }

        // VFX
        fuelPickEffect.SetActive(true);
        fuelPickEffect.transform.position = GameManager.Instance.pickupPoint.position;
        fuelPickEffect.GetComponent<ParticleSystem>().Play();

        // Tweening
        if(fuelSliderTweenerRef.IsActive() && fuelSliderTweenerRef.IsPlaying())
        {
            fuelSliderTweenerRef.Restart();
        }
    }

    /// <summary>
    /// Gems are saved immediately and, unlike stars, are never taken back on failure.
    /// </summary>
    void GemPickup()
    {
        // Sound
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GEM_PICKUP);
        }
        // VFX
        gemPickEffect.SetActive(true);
        gemPickEffect.transform.position = GameManager.Instance.pickupPoint.position;
        gemPickEffect.GetComponent<ParticleSystem>().Play();

        int gemCount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
        gemCount += 1;
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(), gemCount);
    }

    /// <summary>
    /// Acts only from GAMEPLAY, so repeated crash events or a crash after another ending are
    /// ignored. The revive cost rises by one before isRevivePossible checks it. For example, the
    /// first failure raises it from 0 to 1, so without a ready ad at least 1 gem is needed.
    /// </summary>
    void GameOverCrashed()
    {
        // Entering Crash state only when
        // game was on GAMEPLAY state
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
        {
            GameManager.Instance.GameState = EGameState.GAME_STATE_CRASHED;

            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
                SoundManager.Instance.StopBackgroundMusic();
            
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_CRASHED);

            StopFuelCounter();
            cameraManRef.SetCamera(ECamState.CAM_STATE_SHAKE);

            revivalControllerRef.reviveGemCount++;
            revivalControllerRef.SetReviveGemCount(revivalControllerRef.reviveGemCount);

            if(isRevivePossible())
            {
                SetScreen(EPopupScreens.SCREEN_REVIVE);
                return;
            }

            // With no revive option, the end screen appears at once. GameOverCrashedShow is also
            // registered as an event, so it can be raised later while the revive screen is up.
            GameOverCrashedShow();
        }
    }

    void GameOverCrashedShow()
    {
        // The CRASHED guard makes this a no-op once a revive has moved the state on.
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_CRASHED)
        {
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GAME_LOSE);

            StarTakenBack();
            SetScreen(EPopupScreens.SCREEN_CRASHED);

            // Show ad at end of every 3 plays
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
            {
                CheckToShowAds();
            }
        }
    }

    /// <summary>
    /// Same flow as GameOverCrashed, without the crash sound or camera shake.
    /// </summary>
    void GameOverBusted()
    {
        // Entering Busted state only when
        // game was on GAMEPLAY state
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
        {
            GameManager.Instance.GameState = EGameState.GAME_STATE_BUSTED;

            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
                SoundManager.Instance.StopBackgroundMusic();

            StopFuelCounter();

            revivalControllerRef.reviveGemCount++;
            revivalControllerRef.SetReviveGemCount(revivalControllerRef.reviveGemCount);

            if(isRevivePossible())
            {
                SetScreen(EPopupScreens.SCREEN_REVIVE);
                return;
            }

            GameOverBustedShow();
        }
    }

    void GameOverBustedShow()
    {
        // Runs only while BUSTED. It silences all effects, then plays the camera click and the
        // lose sound.
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_BUSTED)
        {
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.StopAllSfx();

            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CAMERA_CLICK);

            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GAME_LOSE);

            StarTakenBack();
            SetScreen(EPopupScreens.SCREEN_BUSTED);

            // Show ad at end of every 3 plays
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
            {
                CheckToShowAds();
            }
        }
    }

    /// <summary>
    /// Reached from the fuel tween's OnComplete. The GAMEPLAY guard ignores it if another ending
    /// already happened.
    /// </summary>
    void GameOverFuelOver()
    {
        // Entering Fuel Over state only when
        // game was on GAMEPLAY state
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPLAY)
        {
            GameManager.Instance.GameState = EGameState.GAME_STATE_FUELOVER;

            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
                SoundManager.Instance.StopBackgroundMusic();

            StopFuelCounter();

            revivalControllerRef.reviveGemCount++;
            revivalControllerRef.SetReviveGemCount(revivalControllerRef.reviveGemCount);

            if(isRevivePossible())
            {
                SetScreen(EPopupScreens.SCREEN_REVIVE);
                return;
            }

            GameOverFuelOverShow();
        }
    }

    void GameOverFuelOverShow()
    {
        // Runs only while FUELOVER, directly or through the GameOverFuelOverShow event after the
        // revive screen.
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_FUELOVER)
        {
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.StopAllSfx();

            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GAME_LOSE);

            StarTakenBack();
            SetScreen(EPopupScreens.SCREEN_FUELOVER);

            // Show ad at end of every 3 plays
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
            {
                CheckToShowAds();
            }
        }
    }

    /// <summary>
    /// Unlike the failure endings, this has no state guard. It stops fuel, awards the completion
    /// and time stars, then shows results and unlocks the next level.
    /// </summary>
    void GameOverReachedHideOut()
    {
        GameManager.Instance.GameState = EGameState.GAME_STATE_LEVELCOMPLETE;

        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
            SoundManager.Instance.StopBackgroundMusic();
        
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_GAME, EGameSfx.SFX_GAME_WIN);

        StopFuelCounter();
        CheckLevelCompleted();
        // Both checks run before statsControllerRef.SetResultStats, so currLevelInfo already holds
        // this run's values.
        CheckLevelCompletedInTime();
        SetScreen(EPopupScreens.SCREEN_HIDEOUT);
        statsControllerRef.SetResultStats();
        LevelManager.Instance.UnlockNextLevel();

        // Show ad at end of every 3 plays
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_ADS.ToString()))
        {
            CheckToShowAds();
        }

        if(googleAnalyticsRef != null)
        {
            string pageName = "Level_" + (LevelManager.Instance.SelectedWorldId + 1) + "_" + (LevelManager.Instance.SelectedLevelId + 1) + " Scene";
            googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Level Complete").SetEventAction(pageName));
        }
    }

    /// <summary>
    /// The order matters. The flags are recorded and the spline paused while GameState still shows
    /// what was running; only then is the state switched to GAMEPAUSED and GameManager paused.
    /// </summary>
    public void PauseClicked()
    {
        if(GameManager.Instance.GameState != EGameState.GAME_STATE_GAMEPAUSED)
        {
            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
            }

            if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
                SoundManager.Instance.PauseBackgroundMusic();

            // If already screen show timer is on
            if(GameManager.Instance.GameState == EGameState.GAME_STATE_STARTCOUNTER)
            {
                // Killing the countdown sequence stops its OnComplete chain; the next PauseResume
                // starts the countdown again from "3".
                mySeq.Kill(false);
            }

            // Pause Intro Spline Camera follow
            if(GameManager.Instance.GameState == EGameState.GAME_STATE_CAMERA_ZOOM)
            {
                bCamSplineFollow = true;
                PauseSplineFollow();
            }

            // Pause Vehicle Spline Follow
            if(GameManager.Instance.GameState == EGameState.GAME_STATE_VEHICLE_MOVE)
            {
                bVehicleSplineFollow = true;
                PauseSplineFollow();
            }

            vehicleControllerRef.AnimState = EVehicleState.VEHICLE_STATE_IDLE;
            GameManager.Instance.GameState = EGameState.GAME_STATE_GAMEPAUSED;
            PauseFuelCounter();

            pauseObjectRef.SetActive(true);
            pauseControllerRef.PopupState = EPopupState.POPUP_STATE_SHOW;

            GameManager.Instance.PauseGame();
        }
    }

    /// <summary>
    /// Event handler that restarts the countdown after the pause popup closes.
    /// </summary>
    void PauseResume()
    {
        Start321Counter();
    }

    /// <summary>
    /// Only asks the pause popup to hide. The countdown starts when the PauseResume event reaches
    /// PauseResume.
    /// </summary>
    public void ResumeClicked()
    {
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPAUSED)
        {
            pauseControllerRef.PopupState = EPopupState.POPUP_STATE_HIDE;
        }
    }

    public void RetryClicked()
    {
        // Reverses GameManager.PauseGame before the scene reloads.
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPAUSED)
        {
            GameManager.Instance.ResumeGame();
        }

        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        // Reloads the current scene by id; OnDestroy then returns any star that was not earned.
        Fader.Instance.FadeAndLoad(GameManager.Instance.CurrentSceneId, true);
    }

    public void MenuClicked()
    {
        if(GameManager.Instance.GameState == EGameState.GAME_STATE_GAMEPAUSED)
        {
            GameManager.Instance.ResumeGame();
        }

        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        Fader.Instance.FadeAndLoad(EScenes.SCENE_MAINMENU.GetEnumDescription(), false);
    }

    public void NextClicked()
    {
        // When the next world and level equal the selected ones, there is no further level, so the
        // world selection scene loads instead.
        if(LevelManager.Instance.SelectedWorldId.Equals(LevelManager.Instance.NextWorldId))
        {
            if(LevelManager.Instance.SelectedLevelId.Equals(LevelManager.Instance.NextLevelId))
            {
                Fader.Instance.FadeAndLoad(EScenes.SCENE_WORLD_SELECTION.GetEnumDescription(), false);
            }else
            {
                LevelManager.Instance.SelectedWorldId = LevelManager.Instance.NextWorldId;
                LevelManager.Instance.SelectedLevelId = LevelManager.Instance.NextLevelId;
                // Scene names are one-based, so world 0, level 4 loads "Level1_5".
                string nextLevelName = "Level"
                    + (LevelManager.Instance.SelectedWorldId + 1)
                    + "_" + (LevelManager.Instance.SelectedLevelId + 1);

                Fader.Instance.FadeAndLoad(nextLevelName, true);
            }
        }else
        {
            LevelManager.Instance.SelectedWorldId = LevelManager.Instance.NextWorldId;
            LevelManager.Instance.SelectedLevelId = LevelManager.Instance.NextLevelId;

            string nextLevelName = "Level"
                + (LevelManager.Instance.SelectedWorldId + 1)
                + "_" + (LevelManager.Instance.SelectedLevelId + 1);

            Fader.Instance.FadeAndLoad(nextLevelName, true);
        }
    }

    public void RateUsClicked()
    {
       Application.OpenURL("market://details?id=com.example.crazyescape");
    }

    #region NEW_ENCORPARATION
    /// <summary>
    /// A ready reward ad is enough on its own. Otherwise the saved gem total must be at least the
    /// current reviveGemCount. Nothing is deducted here.
    /// </summary>
    public bool isRevivePossible()
    {
        bool returnVal = false;

        // Reward Ad to revive
        if(UnityAdController.Instance.isAdReady())
        {
            returnVal = true;
        }else
        // In-Game currency to revive
        {
            int totalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
            if(totalGems >= revivalControllerRef.reviveGemCount)
                returnVal =  true;
        }

        return returnVal;
    }

    /// <summary>
    /// The old car is destroyed and a new one spawned at the last checkpoint. Fuel is refilled, and
    /// the countdown runs in STARTCOUNTER state. bReviveVehicle makes the final countdown step
    /// restore the HUD and music.
    /// </summary>
    void ReviveVehicle()
    {
        bReviveVehicle = true;
        //Destroy previous vehicle
        Destroy(currCar);

        InitializeCar(true);
        // Placement and idle state are set directly on the new car before the countdown starts it
        // moving.
        vehicleControllerRef.transform.position = GameManager.Instance.lastCheckPoint.position;
        vehicleControllerRef.transform.rotation = GameManager.Instance.lastCheckPoint.rotation;
        vehicleControllerRef.AnimState = EVehicleState.VEHICLE_STATE_IDLE;

        cameraManRef.SetCamera(ECamState.CAM_STATE_FOLLOW);
        // Restart the fuel
        fuelSliderRef.value = 100;
        GameManager.Instance.GameState = EGameState.GAME_STATE_STARTCOUNTER;
        Start321Counter();
    }
    #endregion

    /// <summary>
    /// Over plays 1, 2 and 3 the count reaches 3, so the third game over shows an ad and resets the
    /// count to 0.
    /// </summary>
    void CheckToShowAds()
    {
        // Show ad at end of every 3 plays
        if((GameManager.Instance.gamePlayedCount % 3) == 0)
        {
            GameManager.Instance.gamePlayedCount = 0;
            UnityAdController.Instance.ShowAd();
        }
    }

    /// <summary>
    /// Losing focus triggers the same auto-pause as Escape, in the same state range.
    /// </summary>
    void OnApplicationFocus (bool focusStatus)
    {
        // Pause when focus is lost
        if( !focusStatus )        
        {
            if(GameManager.Instance.GameState >= EGameState.GAME_STATE_CAMERA_ZOOM
                && GameManager.Instance.GameState <= EGameState.GAME_STATE_STARTCOUNTER)
            {
                PauseClicked();
            }
        }
    }

    /// <summary>
    /// StarTakenBack runs first, so leaving the scene mid-run through retry, menu or next returns a
    /// star that was not earned. Then every handler registered in Awake is removed from
    /// EventManager.
    /// </summary>
    void OnDestroy()
    {
        StarTakenBack();

        EventManager.Instance.UnRegisterEvent("VehicleStartFromBank", VehicleStartFromBank);
        EventManager.Instance.UnRegisterEvent("VehicleSplineReached", VehicleSplineReached);
        EventManager.Instance.UnRegisterEvent("GameOverCrashed", GameOverCrashed);
        EventManager.Instance.UnRegisterEvent("GameOverBusted", GameOverBusted);
        EventManager.Instance.UnRegisterEvent("GameOverReachedHideOut", GameOverReachedHideOut);
        EventManager.Instance.UnRegisterEvent("PauseClicked", PauseClicked);
        EventManager.Instance.UnRegisterEvent("PauseResume", PauseResume);
        EventManager.Instance.UnRegisterEvent("FuelPickup", FuelPickup);
        EventManager.Instance.UnRegisterEvent("StarPickup", StarPickup);
        EventManager.Instance.UnRegisterEvent("GemPickup", GemPickup);
        EventManager.Instance.UnRegisterEvent("HideOutDoorOpen", HideOutDoorOpen);
        EventManager.Instance.UnRegisterEvent("GameOverCrashedShow", GameOverCrashedShow);
        EventManager.Instance.UnRegisterEvent("GameOverBustedShow", GameOverBustedShow);
        EventManager.Instance.UnRegisterEvent("GameOverFuelOverShow", GameOverFuelOverShow);
        EventManager.Instance.UnRegisterEvent("ReviveVehicle", ReviveVehicle);
    }
}
