// Stand-in for Camera Path 3 (Jasper Stocker), written for Crazy Escape: only the members the game calls.
// Plays a path of animationDuration seconds on scaled time and raises AnimationFinishedEvent at its end.
using UnityEngine;

public delegate void AnimationFinishedEventHandler();

public class CameraPathAnimator : MonoBehaviour
{
    public float animationDuration = 10f;
    public event AnimationFinishedEventHandler AnimationFinishedEvent;

    float time;
    bool playing, paused;

    // From the start when stopped; resumes when paused.
    public void Play()
    {
        if (!playing) time = 0;
        playing = true;
        paused = false;
    }

    public void Pause() { paused = playing; }
    public void Stop() { playing = paused = false; time = 0; }

    void Update()
    {
        if (!playing || paused) return;
        time += Time.deltaTime;
        if (time < animationDuration) return;
        playing = false;
        if (AnimationFinishedEvent != null) AnimationFinishedEvent();
    }
}
