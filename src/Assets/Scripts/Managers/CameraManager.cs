using UnityEngine;

public class CameraManager : MonoBehaviour
{
    [SerializeField]
    private CameraPathAnimator introPath;
    [SerializeField]
    private CamFollowSpline camFollowSpline;
    [SerializeField]
    private CamFollow camFollow;
    [SerializeField]
    private float shakeTime = 0.5f;

    private bool bIntroPlaying;

    void Awake()
    {
        if (introPath == null || camFollowSpline == null || camFollow == null)
        {
            Debug.Log("Obj is NULL");
        }
        else
        {
            introPath.AnimationFinishedEvent += IntroFinished;
        }
    }

    void IntroFinished()
    {
        bIntroPlaying = false;
    }

    public void SetCamera(ECamState _state)
    {
        switch (_state)
        {
            case ECamState.CAM_STATE_SPLINE_MOVE:
                camFollowSpline.enabled = false;
                camFollow.enabled = false;
                bIntroPlaying = true;
                introPath.Play();
                break;
            case ECamState.CAM_STATE_SPLINE_FOLLOW:
                bIntroPlaying = false;
                introPath.Stop();
                camFollow.enabled = false;
                camFollowSpline.enabled = true;
                break;
            case ECamState.CAM_STATE_FOLLOW:
                camFollowSpline.enabled = false;
                camFollow.enabled = true;
                break;
            case ECamState.CAM_STATE_SHAKE:
                camFollow.Shake(shakeTime);
                break;
        }
    }

    public void PauseSpline()
    {
        introPath.Pause();
    }

    // Only an unfinished intro plays on, so its end event is not raised twice.
    public void ResumeSpline()
    {
        if (bIntroPlaying)
        {
            introPath.Play();
        }
    }
}
