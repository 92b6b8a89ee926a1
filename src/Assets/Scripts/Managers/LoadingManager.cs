/*
 * Loading screen that shows a random line from data every three seconds, waits four seconds, then
 * records sceneToLoad with GameManager and loads that scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour {

    /// <summary>
    /// This field is static, so it must be set before this scene starts; DisplayLoadingBar reads it
    /// only after its wait.
    /// </summary>
    public static string sceneToLoad;

    [SerializeField]
    private Text textDescription;

    [SerializeField]
    private string[] data;

  void Start () {
      InvokeRepeating("SwitchDescription", 0, 3);
      StartCoroutine (DisplayLoadingBar ());
  }

  void SwitchDescription()
  {                
      // Random.Range with int arguments excludes the upper bound, so i stays within data.
      int i = Random.Range(0, data.Length);      
      textDescription.text = data[i];
  }
  
  IEnumerator DisplayLoadingBar () {
      yield return new WaitForSeconds(4f);
      GameManager.Instance.CurrentSceneId = sceneToLoad;
      AsyncOperation async = SceneManager.LoadSceneAsync (sceneToLoad);
      while (!async.isDone) {
          yield return null;
      }
  }

    void OnDestroy()
    {        
        // Stops the repeating description switch when the screen is destroyed.
        CancelInvoke();
    }
}
