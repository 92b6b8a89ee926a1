using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the player does, through the example's scenes, and reads what it shows.
static class Game
{
    public static PlayerPrefsPlus Prefs { get { return PlayerPrefsPlus.Instance; } }
    public static EGameState State { get { return GameManager.Instance.GameState; } }
    public static Slider Fuel { get { return Player.Find<Slider>(); } }
    public static VehicleController Car { get { return Player.Find<VehicleController>(); } }
    public static int Get(EKeys key) { return Prefs.GetInt(key.ToString()); }
    public static void Set(EKeys key, int value) { Prefs.SetInt(key.ToString(), value); }
    public static void Set(EKeys key, bool value) { Prefs.SetBool(key.ToString(), value); }
    public static string Text(string name) { return Player.Find(name).GetComponent<Text>().text; }

    // Boots to the main menu: a fresh install, or a relaunch with what was saved.
    public static void Boot(bool keepPrefs = false)
    {
        UnityHost.Quiet = true;
        Advertisement.available = true;
        Advertisement.nextResult = ShowResult.Finished;
        GameScenes.Register(keepPrefs);
        UnityHost.Boot("Loader");
        Player.Wait(2f);
    }

    // Loads the level through the loading screen (the tutorial already seen) and waits for play.
    public static GameController Play(int world = 0, int level = 0, bool boot = true)
    {
        if (boot) { Boot(); Set(EKeys.KEY_SHOW_TUTORIAL, false); }
        Player.PlayLevel(world, level);
        Player.Wait(5f);
        Assert.True(Player.WaitFor(EGameState.GAME_STATE_GAMEPLAY));
        return Player.Find<GameController>();
    }

    // The car drives through both hideout doors.
    public static void EnterHideOut()
    {
        Player.Hit("HideOutDoorOpen");
        Player.Wait(1f);
        Player.Hit("HideOutDoorClose");
    }

    public static void UseCarFuel(float seconds) { LevelManager.Instance.GetCarInfo(0).gameCar.GetComponent<VehicleController>().fuelConsumption = seconds; }
}
