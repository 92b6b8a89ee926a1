using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Fader : MonoBehaviour
{
    private static Fader _instance;

    [SerializeField]
    private Image fadeImage;
    [SerializeField]
    private float fadeTime = 0.3f;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            if (fadeImage == null)
            {
                Debug.Log("Fade Image is NULL");
            }
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static Fader Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }

    public void FadeAndLoad(string _scene, bool _showLoading)
    {
        if (fadeImage == null)
        {
            Load(_scene, _showLoading);
            return;
        }

        fadeImage.DOFade(1f, fadeTime).OnComplete(() =>
        {
            Load(_scene, _showLoading);
            fadeImage.DOFade(0f, fadeTime);
        });
    }

    void Load(string _scene, bool _showLoading)
    {
        if (_showLoading)
        {
            LoadingManager.sceneToLoad = _scene;
            _scene = EScenes.SCENE_LOADING.GetEnumDescription();
        }
        SceneManager.LoadScene(_scene);
    }
}
