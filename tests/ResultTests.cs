using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level complete, what follows it, and the progress rules.
public class ResultTests
{
    [Fact]
    public void LevelComplete_DoorsOpenAndClose_StarsCountOnce_AndTheResultScreenShowsItAll()
    {
        Game.Play();
        Player.Hit("StarPickup");
        Player.Wait(2f);
        Player.Hit("HideOutDoorOpen");
        VehicleController car = Game.Car;
        Assert.Equal(EGameState.GAME_STATE_HIDEOUT_ENTER, Game.State);
        Assert.True(Player.Find("HideOutDoorOpen").GetComponent<Animator>().GetBool("Open"));
        Assert.False(car.TouchEnable);
        Player.Swipe(-300, 0);
        Assert.Equal(EVehicleState.VEHICLE_STATE_MOVE, car.AnimState);
        Player.Wait(2f);
        Assert.Equal(10f, car.speed, 0.01f);

        Player.Hit("HideOutDoorClose");
        Assert.Equal(EGameState.GAME_STATE_LEVELCOMPLETE, Game.State);
        Assert.True(Player.Find("HideOutDoorOpen").GetComponent<Animator>().GetBool("Close"));
        Assert.Equal(3, Game.Get(EKeys.KEY_TOTAL_STARS));
        LevelBase level = LevelManager.Instance.GetLevelInfo(0);
        Assert.True(level.LevelCompleted && level.IsLevelCompletedInTime);
        Assert.Equal(3, level.StarAchievedCount);
        Assert.InRange(level.TimeTakenToComplete, 2f, 2.2f);
        Assert.False(LevelManager.Instance.GetLevelInfo(1).IsLocked);
        Assert.Contains("Level Complete/Level_1_1 Scene", Player.Find<GoogleAnalyticsV4>().hits);

        Assert.True(Player.Shows("CanvasHideOut"));
        Assert.Equal("Level 2 Unlocked", Game.Text("TextLevelUnlocked"));
        Assert.Equal("00:40", Game.Text("TextTimeRequired2"));
        Assert.Equal("00:02", Game.Text("TextTimeTaken2"));
        Player.Wait(4f);
        Assert.True(Player.Find("HideOutDoorOpen").GetComponent<Animator>().GetBool("Default"));
        Assert.True(new[] { "Tick1", "Tick2", "Tick3", "ImageLevelComplete" }.All(Player.Shows));
        Assert.DoesNotContain(new[] { "Cross1", "Cross2", "Cross3" }, Player.Shows);
        Assert.True(new[] { "Star1", "Star2", "Star3" }.All(s => Player.Find(s).GetComponent<Image>().color.a > 0.99f));
    }

    // The first run is too slow for the time star, the second earns it, the third only betters the time.
    [Fact]
    public void LevelComplete_TheTimeStarComesOnce_AndTheBestTimeIsKept()
    {
        Game.Play();
        LevelBase level = LevelManager.Instance.GetLevelInfo(0);
        level.TimeRequiredToComplete = 1f;
        Player.Wait(2f);
        Game.EnterHideOut();
        Assert.False(level.IsLevelCompletedInTime);
        Assert.InRange(level.TimeTakenToComplete, 2f, 2.2f);
        Assert.Equal(1, Game.Get(EKeys.KEY_TOTAL_STARS));
        Player.Wait(4f);
        Assert.True(Player.Shows("Cross2") && !Player.Shows("Tick2") && Player.Shows("Cross3"));
        Assert.True(Player.Find("Star2").GetComponent<Image>().color.a < 0.01f);

        level.TimeRequiredToComplete = 40f;
        Game.Play(boot: false);
        Player.Wait(2f);
        Game.EnterHideOut();
        Assert.True(level.IsLevelCompletedInTime);
        Assert.Equal(2, Game.Get(EKeys.KEY_TOTAL_STARS));
        float best = level.TimeTakenToComplete;

        Game.Play(boot: false);
        Game.EnterHideOut();
        Assert.True(level.TimeTakenToComplete < best);
        Assert.False(Player.Shows("TextLevelUnlocked"));
        Assert.Equal(2, Game.Get(EKeys.KEY_TOTAL_STARS));
        Assert.Equal(2, level.StarAchievedCount);
    }

    [Fact]
    public void AfterALevel_NextRetryMenuAndRateUs()
    {
        GameController game = Game.Play();
        Game.EnterHideOut();
        game.RateUsClicked();
        Assert.Equal("market://details?id=com.example.crazyescape", UnityHost.OpenedUrl);
        game.NextClicked();
        Player.Wait(1f);
        Assert.Equal("Loading", UnityHost.Scene);
        Player.Wait(4f);
        Assert.Equal("Level1_2", UnityHost.Scene);
        Assert.Equal(1, LevelManager.Instance.SelectedLevelId);

        Player.Find<GameController>().RetryClicked();
        Player.Wait(5f);
        Assert.Equal("Level1_2", UnityHost.Scene);
        Player.Find<GameController>().MenuClicked();
        Player.Wait(1f);
        Assert.Equal("MainMenu", UnityHost.Scene);
    }

    [Fact]
    public void Next_AfterTheLastLevelOfAWorldThatStaysClosed_OpensWorldSelection()
    {
        Game.Play(0, 14);
        Game.EnterHideOut();
        Player.Find<GameController>().NextClicked();
        Player.Wait(1f);
        Assert.Equal("WorldSelection", UnityHost.Scene);
    }

    [Theory]
    [InlineData(3, false, 0, 0, 4)]
    [InlineData(14, false, 90, 0, 14)]
    [InlineData(14, true, 29, 0, 14)]
    [InlineData(14, true, 30, 1, 0)]
    public void UnlockNextLevel_WithinAWorld_OrIntoTheNextWhenItIsAvailableAndPaidInStars(int level, bool available, int stars, int nextWorld, int nextLevel)
    {
        Game.Boot();
        LevelManager levels = LevelManager.Instance;
        levels.GetWorldInfo(1).IsAvailable = available;
        Game.Set(EKeys.KEY_TOTAL_STARS, stars);
        levels.SelectedLevelId = level;
        levels.UnlockNextLevel();
        Assert.Equal(nextWorld, levels.NextWorldId);
        Assert.Equal(nextLevel, levels.NextLevelId);
        Assert.False(levels.GetLevelInfo(levels.GetLevelId(nextWorld, nextLevel)).IsLocked);
        Assert.Equal(nextWorld == 0, levels.GetWorldInfo(1).IsLocked);
    }

    [Fact]
    public void Progress_LevelIdsAndLookups_AndStateSavedUnderTheSelectedWorldsKeys()
    {
        Game.Boot();
        LevelManager levels = LevelManager.Instance;
        Assert.Equal(33, levels.GetLevelId(2, 3));
        Assert.Equal(33, levels.GetLevelInfo(33).levelId);
        Assert.Null(levels.GetLevelInfo(45));
        Assert.Equal(2, levels.GetWorldInfo(2).worldId);
        Assert.Equal(9, levels.GetCarInfo(9).carId);
        Assert.Null(levels.GetCarInfo(10));
        levels.SelectedWorldId = 2;
        levels.SelectedLevelId = 3;
        Assert.Same(levels.GetLevelInfo(33), levels.GetCurrentLevelInfo());

        levels.GetLevelInfo(5).StarAchievedCount = 2;
        levels.GetCarInfo(4).IsLocked = false;
        Assert.Equal(2, Game.Prefs.GetInt("level0_5StarCount"));
        Assert.False(Game.Prefs.GetBool("car4isLocked"));
        Game.Set(EKeys.KEY_SELECTED_WORLD, 1);
        Assert.Equal(0, levels.GetLevelInfo(5).StarAchievedCount);

        levels.GetLevelInfo(5).IsLevelCompletedInTime = true;
        levels.SetupLevelDefault();
        Assert.False(levels.GetLevelInfo(5).IsLevelCompletedInTime);
    }
}
