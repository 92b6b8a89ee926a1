/*
 * Drives the car selection menu. On Start it spawns one menu model per car in a horizontal row,
 * restores the saved selection and moves the camera to that car. Horizontal touch swipes step the
 * selected index by one. Every change of index goes through SetCamPosition, which tweens the
 * camera, highlights the chosen model, shows either the unlock or the play button and sets the
 * car's name. The gem button spends saved gems to unlock the selected car, or opens a message
 * panel whose Yes and No handlers lead to the in-app scene or close the panel. Play stores the
 * index and loads world selection.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using DG.Tweening;

public class CarSelection : MonoBehaviour {

    [SerializeField]
    private Camera mainCamRef;

    [SerializeField]
    private Text gemCount;

    [SerializeField]
    private Text carName;

    [SerializeField]
    private GameObject vehicleObj;

    [SerializeField]
    private GameObject canvasMessage;

    [SerializeField]
    private GameObject[] carButtons;
    
    /// <summary>
    /// The values double as indices into carButtons, so element 0 must be the gem button and
    /// element 1 the play button.
    /// </summary>
    private enum ECarbutton{ BTN_GEM, BTN_PLAY };

    /// <summary>
    /// Holds the transforms of the spawned menu models in the same order as carList, so one index
    /// addresses both.
    /// </summary>
    private List<Transform> vehicleList = new List<Transform>();

    CarBase[] carList;

    /// <summary>
    /// Holds the selected car, which swipe handling, the buttons and PlayClicked all share; the
    /// swipe handlers keep it between 0 and vehicleList.Count - 1.
    /// </summary>
    private int index;

    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    /// <summary>
    /// Set after one swipe step and cleared when the touch ends, so a single drag moves the
    /// selection by only one car however long it lasts.
    /// </summary>
    bool bLock;

    private GoogleAnalyticsV4 googleAnalyticsRef;
    
	// Use this for initialization
	void Start () {

        googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
        if(googleAnalyticsRef == null)
        {
            Debug.Log("GAv4 is NULL");
        }
        else
        {
            googleAnalyticsRef.LogScreen ("Inside Car Selection Scene");
        }

        // The saved car is restored first because SetCamPosition at the end of Start uses this
        // index.
        index = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_CAR.ToString());
        
        if(vehicleObj == null)
        {
            Debug.Log("Obj is NULL");
        }
        else
        {
            carList = LevelManager.Instance.GetAllCarInfo();
            if(carList == null)
            {
                Debug.Log("Car List is NULL");
            }
            else
            {
                SetAllCars();
            }
        }

        if(canvasMessage == null)
        {
            Debug.Log("Obj is NULL");
        }

        if(carButtons.Length <= 0)
        {
            Debug.Log("Buttons are NULL");
        }

        if(gemCount == null)
        {
            Debug.Log("Text is NULL");
        }
        else
        {
            gemCount.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_GEMS.ToString());
        }

        if(carName == null)
        {
            Debug.Log("Car Name is NULL");
        }

        if(mainCamRef == null)
        {
            Debug.Log("Cam is NULL");
        }
        else
        {
            // Relies on SetAllCars having filled vehicleList earlier in Start, since it reads the
            // list at the saved index.
            SetCamPosition(index);
        }
	}

    void SetAllCars()
    {
        // Spawns a model for each of the first ten entries of carList, so the car asset must hold
        // at least ten cars.
        for(int i = 0; i < 10; i++)
        {
            GameObject go = Instantiate(carList[i].menuCar);
            go.transform.SetParent(vehicleObj.transform);
            // Cars are spaced 7.5 units apart towards negative x: car 0 sits at 0 and car 3 at
            // -22.5, so a higher index lies further left.
            go.transform.position = new Vector3(i * -7.5f, 0, 0);
            // This fixed 25 degree yaw is the same rest pose that SetScale returns unselected cars
            // to.
            go.transform.eulerAngles = new Vector3(0, 25, 0);

            vehicleList.Add(go.transform);
        }
    }

    void SetCamPosition(int _index)
    {
        // Slides the camera over 0.25 seconds to the car's x position, for example to x = -22.5
        // for index 3; only x changes.
        mainCamRef.transform.DOMoveX(vehicleList[_index].position.x, 0.25f);

        SetScale(_index);
        CheckButtons(_index);
        carName.text = carList[_index].carName;
    }

    void SetScale(int _index)
    {
        // Every car is retweened on each call, so only the chosen one stays highlighted.
        for(int i=0; i < vehicleList.Count; i++)
        {
            if(i == _index)
            {
                // DOKill stops earlier tweens, including the endless spin, before new ones start;
                // without it an old spin would keep turning a car that has lost focus.
                vehicleList[i].DOKill();
                vehicleList[i].DOScale(1.5f, 0.2f).SetEase(Ease.InOutSine);
                // Adds a full turn every 5 seconds around the local axis, looped forever with
                // linear easing for a steady spin.
                vehicleList[i].DORotate(new Vector3(0, 360, 0), 5, RotateMode.LocalAxisAdd)
                .SetLoops(-1).SetEase(Ease.Linear);
                // Brings the chosen car forward to z = 10, while the others are moved back to z =
                // 0.
                vehicleList[i].DOMoveZ(10f, 0.2f).SetEase(Ease.InOutSine);
            }else{
                vehicleList[i].DOKill();
                vehicleList[i].DOScale(1f, 0.2f).SetEase(Ease.InOutSine);
                vehicleList[i].DORotate(new Vector3(0, 25, 0), 0.3f);
                vehicleList[i].DOMoveZ(0f, 0.2f).SetEase(Ease.InOutSine);
            }
        }
    }

    void CheckButtons(int _index)
    {
        // The stored lock state decides which single button is visible: the gem unlock button for
        // a locked car, the play button for an unlocked one.
        if(carList[_index].IsLocked)
        {
            SetButtons(_index, ECarbutton.BTN_GEM, true);   
            SetButtons(_index, ECarbutton.BTN_PLAY, false);
        }else{
            SetButtons(_index, ECarbutton.BTN_GEM, false);
            SetButtons(_index, ECarbutton.BTN_PLAY, true);
        }
    }

    void SetButtons(int _index, ECarbutton _btn, bool _val)
    {
        if(_btn == ECarbutton.BTN_GEM)
        {
            if(_val)
            {
                // The gem button needs a child named TextCarGemPrice, and its price text is
                // updated only when the button is being shown.
                Transform childPriceText = carButtons[(int)_btn].transform.FindChild("TextCarGemPrice");
                childPriceText.GetComponent<Text>().text = carList[_index].priceGem.ToString();
            }
            carButtons[(int)_btn].SetActive(_val);
        }

        if(_btn == ECarbutton.BTN_PLAY)
        {
            carButtons[(int)_btn].SetActive(_val);
        }
    }

    public void PlayClicked()
    {
        // Saves the selection so that later scenes, and a return to this menu, start from it.
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_SELECTED_CAR.ToString(), index);
		Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_WORLD_SELECTION), false);
    }

    public void GemPriceClicked()
    {
        int gem = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
        // Buying needs a gem total at least equal to the price; for example, 120 gems and a price
        // of 100 leave 20.
        if(gem >= carList[index].priceGem)
        {
            gem = gem - carList[index].priceGem;
            if(gem < 0)
            {
                gem = 0;
            }        
            
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(), gem);
            gemCount.text = gem.ToString();

            if(carList[index].IsLocked)
            {
                // Setting IsLocked also writes the per-car key, so the unlock persists.
                carList[index].IsLocked = false;
            }

            // Swaps the gem button for the play button now that the car is unlocked.
            CheckButtons(index);

            if(googleAnalyticsRef!= null)
            {
                googleAnalyticsRef.LogEvent(new EventHitBuilder()
                   .SetEventCategory("Car Unlocked")
                   .SetEventAction(carList[index].carName)
                );
            }
        }else{
            // With too few gems the message panel is shown, and YesClicked or NoClicked answers
            // it.
            canvasMessage.SetActive(true);
        }
    }

    public void YesClicked()
    {
        canvasMessage.SetActive(false);
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxOneShot (EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_INAPP), false);
    }

    public void NoClicked()
    {   
        canvasMessage.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
        
        TouchControls();
        
	}

    void TouchControls(){
        if(Input.touches.Length > 0)
        {
            // Only the first touch is read.
            Touch t = Input.GetTouch(0);
            
            if(t.phase == TouchPhase.Began){
                // A new touch records the swipe's start point, which later Moved frames compare
                // against.
                firstPressPos = new Vector2(t.position.x, t.position.y);
            }else if(t.phase == TouchPhase.Moved && !bLock){
                secondPressPos = new Vector2(t.position.x, t.position.y);
                
                currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);       
                
                // Normalising keeps only the direction, which is all the axis test below needs.
                currentSwipe.Normalize();     
                
                // A Moved frame with no net displacement is ignored.
                if(secondPressPos == firstPressPos)
                {
                    return;
                }

                // Only mostly horizontal drags count: a swipe of (-30, 10) has |x| larger than |y|
                // and steps the selection, while (5, 40) is ignored.
                if(Mathf.Abs(currentSwipe.x) > Mathf.Abs(currentSwipe.y))
                {        
                    // Dragging left raises the index, showing the next car along negative x, and
                    // the result is clamped to the last car.
                    if(currentSwipe.x < 0)
                    {        
                        bLock = true;
                        
                        index++;
                        if(index >= vehicleList.Count)
                        {
                            index = vehicleList.Count - 1;
                        }
                        SetCamPosition(index);
                    }else{        
                        bLock = true;
                        
                        // Dragging right lowers the index, clamped at 0.
                        index--;
                        if(index < 0)
                        {
                            index = 0;
                        }
                        SetCamPosition(index);
                    }
                }                
            }else if(t.phase == TouchPhase.Ended){
                // Lifting the finger re-arms swiping for the next drag.
                bLock = false;
            }
        }
    }

    /// <summary>
    /// Runs the same swipe logic for the left mouse button, but with the opposite mapping: a
    /// leftward drag lowers the index.
    /// </summary>
    void MouseControls()
    {
        if(Input.GetMouseButtonDown(0))
        {            
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }else if(Input.GetMouseButton(0) && !bLock){
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            
            currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);       
            
            currentSwipe.Normalize();  
            
            if(secondPressPos == firstPressPos)
            {
                return;
            }

            if(Mathf.Abs(currentSwipe.x) > Mathf.Abs(currentSwipe.y))
            {        
                if(currentSwipe.x < 0)
                {        
                    bLock = true;
                    
                    index--;
                    if(index < 0)
                    {
                        index = 0;
                    }   
                    SetCamPosition(index);
                    
                }else{        
                    bLock = true;
                    
                    index++;
                    if(index >= vehicleList.Count)
                    {
                        index = vehicleList.Count - 1;
                    }
                    SetCamPosition(index);
                }
            } 
        }else if(Input.GetMouseButtonUp(0)){
            bLock = false;
        }
    }
	
    public void BackClicked()
    {
		Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_MAINMENU), false);
    }
}
