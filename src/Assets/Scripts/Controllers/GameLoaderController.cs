/*
 * Startup scene that keeps the screen awake, allows only one touch and caps the frame rate at 30,
 * then after one second fades into the main menu.
 */
using UnityEngine;

public class GameLoaderController : MonoBehaviour {

     void Start()
     {   
         Screen.sleepTimeout = SleepTimeout.NeverSleep;  
         Input.multiTouchEnabled = false;
         Application.targetFrameRate = 30;
  
         Invoke("LoadNext",1f);
     }
  
     void LoadNext()
     {         
		 Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_MAINMENU), false);
     }
  
}
