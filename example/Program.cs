// The start: plays one session of Crazy Escape as a player would, on the host's scenes, and prints what the game shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static string Text(string name) { return Player.Find(name).GetComponent<Text>().text; }
    static int Gems { get { return PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString()); } }
    static int Stars { get { return PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString()); } }

    static void Step(string what) { Console.WriteLine(); Console.WriteLine("== " + what); }

    static void Show(string what)
    {
        string screens = string.Join(",", UnityHost.Objects.Where(o => o.name.StartsWith("Canvas") && o.activeInHierarchy).Select(o => o.name));
        Console.WriteLine("   " + what + " | state " + GameManager.Instance.GameState + " | screen " + (screens == "" ? "-" : screens)
            + " | fuel " + Player.Find<Slider>().value.ToString("0.00") + " | gems " + Gems + " | stars " + Stars);
    }

    public static int Main()
    {
        UnityHost.Quiet = Environment.GetEnvironmentVariable("CRAZY_ESCAPE_LOG") == null;
        GameScenes.Register();

        Step("Boot: the Loader scene");
        UnityHost.Boot("Loader");
        UnityHost.Step();
        Console.WriteLine("   screen awake: " + (Screen.sleepTimeout == SleepTimeout.NeverSleep) + ", " + Application.targetFrameRate + " fps, multi-touch " + Input.multiTouchEnabled);
        Player.Wait(2f);
        Console.WriteLine("   after 1 s the fader loads: " + (Player.Find("GameLoader") == null ? "MainMenu" : "still Loader"));
        CarBase[] cars = LevelManager.Instance.GetAllCarInfo();
        Console.WriteLine("   first launch defaults: car 0 locked " + cars[0].IsLocked + ", car 1 locked " + cars[1].IsLocked
            + ", level 1 locked " + LevelManager.Instance.GetLevelInfo(0).IsLocked + ", level 2 locked " + LevelManager.Instance.GetLevelInfo(1).IsLocked
            + ", tutorial " + PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()));

        Step("Car selection");
        Fader.Instance.FadeAndLoad("CarSelection", false);
        Player.Wait(1f);
        Console.WriteLine("   shows " + Text("TextCarName") + ", gems " + Text("TextGems") + ", Play button " + Player.Shows("BtnPlay"));
        Player.Swipe(-300, 0);
        Player.Wait(0.5f);
        Console.WriteLine("   swipe left: " + Text("TextCarName") + ", locked, price " + Text("TextCarGemPrice") + " gems, Play button " + Player.Shows("BtnPlay"));
        Player.Find<CarSelection>().GemPriceClicked();
        Console.WriteLine("   buy with " + Gems + " gems: message shown " + Player.Shows("CanvasMessage") + ", car 1 still locked " + cars[1].IsLocked);
        Player.Find<CarSelection>().NoClicked();
        Console.WriteLine("   No: message shown " + Player.Shows("CanvasMessage"));
        Player.Swipe(300, 0);
        Player.Find<CarSelection>().PlayClicked();
        Player.Wait(1f);
        Console.WriteLine("   Play with " + cars[PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_CAR.ToString())].carName + ": world selection opens");

        Step("How to play");
        Fader.Instance.FadeAndLoad("HowToPlay", false);
        Player.Wait(1f);
        HowToPlay howTo = Player.Find<HowToPlay>();
        Image picture = Player.Find("Instruction").GetComponent<Image>();
        Console.Write("   pictures: " + picture.sprite.name);
        foreach (int i in new[] { 1, 1, 1, 1 }) { howTo.RightArrowClicked(); Console.Write(" > " + picture.sprite.name); }
        howTo.LeftArrowClicked();
        Console.WriteLine(" < " + picture.sprite.name);

        Step("Level 1, chosen on the world selection screen, through the loading screen");
        Player.PlayLevel(0, 0);
        Player.Wait(1f);
        Console.WriteLine("   loading tip: " + Text("TextTip"));
        Player.Wait(4f);
        Console.WriteLine("   loaded " + GameManager.Instance.CurrentSceneId);
        Show("tutorial, time scale " + Time.timeScale);
        Player.Find<GameController>().TutorialCloseClicked();
        Show("tutorial closed, time scale " + Time.timeScale);

        Step("Intro: camera, robber, car along the path");
        EGameState last = GameManager.Instance.GameState;
        for (int i = 0; i < 30 * 30 && last != EGameState.GAME_STATE_GAMEPLAY; i++)
        {
            UnityHost.Step();
            if (GameManager.Instance.GameState != last) { last = GameManager.Instance.GameState; Show("at " + Time.time.ToString("0.0") + " s"); }
        }
        Player.Wait(0.5f);
        Console.WriteLine("   robber in the car " + !Player.Shows("Robber") + ", car at " + Player.Find<VehicleController>().transform.position
            + ", level text '" + Text("TextLevelPlaying") + "', objectives: " + Text("TextTimer"));
        Player.Wait(7f);

        Step("Driving");
        VehicleController car = Player.Find<VehicleController>();
        foreach (var swipe in new[] { ("left", -300f, 0f), ("right", 300f, 0f), ("down", 0f, -300f) })
        {
            Player.Swipe(swipe.Item2, swipe.Item3);
            Console.Write("   swipe " + swipe.Item1 + ": " + car.AnimState);
            Player.Wait(1f);
            Console.WriteLine(", heading " + car.transform.eulerAngles.y.ToString("0") + "°, " + car.AnimState + ", at " + car.transform.position);
        }

        Step("Checkpoint, fuel, gem and star");
        Player.Hit("CheckPoint");
        Console.WriteLine("   checkpoint remembered: " + GameManager.Instance.lastCheckPoint.name);
        Show("before fuel");
        Player.Hit("FuelPickup");
        Player.Wait(0.5f);
        Show("fuel picked up");
        Player.Hit("GemPickup");
        Player.Hit("StarPickup");
        Show("gem and star picked up");

        Step("Crash into the barrier");
        Player.Hit("Barrier");
        Player.Wait(1f);
        Show("crashed, revive for " + Text("TextReviveGems"));
        Player.Find<RevivalController>().Spend5GemsClicked();
        Show("revive paid with the gem");
        Console.Write("   countdown: " + Text("TextCounter"));
        for (int i = 0; i < 150 && GameManager.Instance.GameState != EGameState.GAME_STATE_GAMEPLAY; i++)
        {
            string n = Text("TextCounter");
            UnityHost.Step();
            if (Text("TextCounter") != n && Text("TextCounter") != "0") Console.Write(" " + Text("TextCounter"));
        }
        Console.WriteLine();
        Show("play again at the checkpoint " + Player.Find<VehicleController>().transform.position);

        Step("The hideout");
        Player.Wait(2f);
        Player.Hit("HideOutDoorOpen");
        Show("door opens, car slows, steering " + Player.Find<VehicleController>().TouchEnable);
        Player.Wait(1f);
        Player.Hit("HideOutDoorClose");
        Player.Wait(6f);
        Show("level complete");
        Console.WriteLine("   time " + Text("TextTimeTaken2") + " of " + Text("TextTimeRequired2") + ", '" + (Player.Shows("TextLevelUnlocked") ? Text("TextLevelUnlocked") : "") + "'"
            + ", ticks " + string.Join(" ", new[] { 1, 2, 3 }.Select(i => Player.Shows("Tick" + i) ? "tick" : Player.Shows("Cross" + i) ? "cross" : "-"))
            + ", stars shown " + new[] { 1, 2, 3 }.Count(i => Player.Find("Star" + i).GetComponent<Image>().color.a > 0.9f));
        Console.WriteLine("   level 2 locked " + LevelManager.Instance.GetLevelInfo(1).IsLocked);

        Step("Next");
        Player.Find<GameController>().NextClicked();
        Player.Wait(6f);
        Console.WriteLine("   loaded " + GameManager.Instance.CurrentSceneId + ", state " + GameManager.Instance.GameState);
        return 0;
    }
}
