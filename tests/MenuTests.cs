using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Boot, loading screen, car selection, how to play.
public class MenuTests
{
    [Fact]
    public void Boot_KeepsTheScreenAwake_OpensTheMainMenuAfterOneSecond_AndSetsTheFirstLaunchDefaults()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Application.targetFrameRate = -1;
        Input.multiTouchEnabled = true;
        GameScenes.Register();
        UnityHost.Boot("Loader");
        Player.Wait(0.9f);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.False(Input.multiTouchEnabled);
        Assert.Equal("Loader", UnityHost.Scene);
        Player.Wait(0.5f);
        Assert.Equal("MainMenu", UnityHost.Scene);

        LevelManager levels = LevelManager.Instance;
        Assert.False(levels.GetWorldInfo(0).IsLocked);
        Assert.True(levels.GetWorldInfo(1).IsLocked);
        Assert.False(levels.GetLevelInfo(0).IsLocked);
        Assert.True(levels.GetLevelInfo(1).IsLocked);
        Assert.False(levels.GetCarInfo(0).IsLocked);
        Assert.True(levels.GetCarInfo(1).IsLocked);
        foreach (EKeys on in new[] { EKeys.KEY_SFX, EKeys.KEY_MUSIC, EKeys.KEY_SHOW_ADS, EKeys.KEY_SHOW_TUTORIAL })
            Assert.True(Game.Prefs.GetBool(on.ToString()));
    }

    [Fact]
    public void Relaunch_KeepsTheProgress_AndUnlocksTheWorldsTheStarsPayFor()
    {
        Game.Boot();
        LevelManager.Instance.GetCarInfo(3).IsLocked = false;
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        Game.Set(EKeys.KEY_TOTAL_STARS, 30);
        Game.Boot(true);
        Assert.False(LevelManager.Instance.GetCarInfo(3).IsLocked);
        Assert.False(Game.Prefs.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()));
        Assert.False(LevelManager.Instance.GetWorldInfo(1).IsLocked);
        Assert.True(LevelManager.Instance.GetWorldInfo(2).IsLocked);
    }

    [Fact]
    public void LoadingScreen_ShowsATipThatChanges_ThenLoadsTheLevelAndNamesIt()
    {
        Game.Boot();
        Player.PlayLevel(0, 2);
        Player.Wait(0.5f);
        Assert.Equal("Loading", UnityHost.Scene);
        string tip = Game.Text("TextTip");
        Assert.NotEqual("", tip);
        Player.Wait(3f);
        Assert.NotEqual(tip, Game.Text("TextTip"));
        Player.Wait(1f);
        Assert.Equal("Level1_3", UnityHost.Scene);
        Assert.Equal("Level1_3", GameManager.Instance.CurrentSceneId);
    }

    static CarSelection OpenCarSelection()
    {
        Fader.Instance.FadeAndLoad("CarSelection", false);
        Player.Wait(1f);
        return Player.Find<CarSelection>();
    }

    [Fact]
    public void CarSelection_SwipesToALockedCar_BuysItWithGems_AndPlaysIt()
    {
        Game.Boot();
        Game.Set(EKeys.KEY_TOTAL_GEMS, 60);
        CarSelection screen = OpenCarSelection();
        Assert.Equal("Rookie", Game.Text("TextCarName"));
        Assert.Equal("60", Game.Text("TextGems"));
        Assert.True(Player.Shows("BtnPlay"));

        Player.Swipe(-300, 0);
        Assert.Equal("Sprinter", Game.Text("TextCarName"));
        Assert.Equal("50", Game.Text("TextCarGemPrice"));
        Assert.False(Player.Shows("BtnPlay"));

        screen.GemPriceClicked();
        Assert.False(LevelManager.Instance.GetCarInfo(1).IsLocked);
        Assert.Equal(10, Game.Get(EKeys.KEY_TOTAL_GEMS));
        Assert.Equal("10", Game.Text("TextGems"));
        Assert.True(Player.Shows("BtnPlay"));
        Assert.False(Player.Shows("BtnGemPrice"));

        screen.PlayClicked();
        Player.Wait(1f);
        Assert.Equal(1, Game.Get(EKeys.KEY_SELECTED_CAR));
        Assert.Equal("WorldSelection", UnityHost.Scene);
    }

    [Fact]
    public void CarSelection_StopsAtTheEnds_AndTooFewGemsOpensTheMessage()
    {
        Game.Boot();
        Game.Set(EKeys.KEY_SELECTED_CAR, 9);
        Game.Set(EKeys.KEY_TOTAL_GEMS, 10);
        CarSelection screen = OpenCarSelection();
        string last = Game.Text("TextCarName");
        Assert.Equal(LevelManager.Instance.GetCarInfo(9).carName, last);
        Player.Swipe(-300, 0);
        Assert.Equal(last, Game.Text("TextCarName"));
        Player.Swipe(300, 0);
        Assert.Equal(LevelManager.Instance.GetCarInfo(8).carName, Game.Text("TextCarName"));

        screen.GemPriceClicked();
        Assert.True(Player.Shows("CanvasMessage"));
        Assert.True(LevelManager.Instance.GetCarInfo(8).IsLocked);
        Assert.Equal(10, Game.Get(EKeys.KEY_TOTAL_GEMS));
        screen.NoClicked();
        Assert.False(Player.Shows("CanvasMessage"));
        screen.GemPriceClicked();
        screen.YesClicked();
        Player.Wait(1f);
        Assert.Equal("InApp", UnityHost.Scene);

        OpenCarSelection();
        for (int i = 0; i < 12; i++) Player.Swipe(300, 0);
        Assert.Equal("Rookie", Game.Text("TextCarName"));
        Player.Find<CarSelection>().BackClicked();
        Player.Wait(1f);
        Assert.Equal("MainMenu", UnityHost.Scene);
    }

    [Fact]
    public void HowToPlay_TheArrowsPageThroughThePictures_WrappingAtBothEnds()
    {
        Game.Boot();
        Fader.Instance.FadeAndLoad("HowToPlay", false);
        Player.Wait(1f);
        HowToPlay screen = Player.Find<HowToPlay>();
        Image picture = Player.Find("Instruction").GetComponent<Image>();
        Assert.Equal("Swipe", picture.sprite.name);
        screen.LeftArrowClicked();
        Assert.Equal("HideOut", picture.sprite.name);
        screen.RightArrowClicked();
        screen.RightArrowClicked();
        Assert.Equal("Fuel", picture.sprite.name);
    }
}
