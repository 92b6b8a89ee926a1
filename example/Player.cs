// The player's and the host's hands: frames, swipes, clicks on what the scene shows, and the collisions
// that Unity's physics would report (physics is not simulated: the host delivers them).
using System.Linq;
using UnityEngine;

public static class Player
{
    public static GameObject Find(string name) { return UnityHost.Objects.FirstOrDefault(o => o.name == name); }

    public static T Find<T>() where T : Component
    {
        return UnityHost.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public static bool Shows(string name) { GameObject go = Find(name); return go != null && go.activeInHierarchy; }

    public static void Wait(float seconds) { UnityHost.Run(seconds); }

    // A finger put down, moved and lifted over three frames.
    public static void Swipe(float dx, float dy)
    {
        Vector2 from = new Vector2(500, 500), to = new Vector2(500 + dx, 500 + dy);
        UnityHost.Touch(TouchPhase.Began, from);
        UnityHost.Step();
        UnityHost.Touch(TouchPhase.Moved, to);
        UnityHost.Step();
        UnityHost.Touch(TouchPhase.Ended, to);
        UnityHost.Step();
    }

    // The car's body touches the trigger with this tag, as the physics engine reports it.
    public static void Hit(string tag)
    {
        Collider other = GameObject.FindGameObjectWithTag(tag).GetComponent<Collider>();
        Find<VehicleEventTrigger>().gameObject.SendMessage("OnTriggerEnter", other);
        UnityHost.Step();
    }

    // The host's choice of level, as the world selection screen makes it.
    public static void PlayLevel(int world, int level)
    {
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_SELECTED_WORLD.ToString(), world);
        LevelManager.Instance.SelectedWorldId = world;
        LevelManager.Instance.SelectedLevelId = level;
        Fader.Instance.FadeAndLoad("Level" + (world + 1) + "_" + (level + 1), true);
    }

    // Runs frames until the game reaches the state (or the time runs out).
    public static bool WaitFor(EGameState state, float seconds = 30f)
    {
        for (float t = 0; t < seconds && GameManager.Instance.GameState != state; t += 1f / 30f) UnityHost.Step();
        return GameManager.Instance.GameState == state;
    }
}
