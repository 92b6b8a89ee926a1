using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Pause, tutorial, ads and sound settings.
public class SettingsTests
{
    [Fact]
    public void Pause_FreezesTheGameAndHoldsTheFuel_ResumeCountsDownAndGoesOn()
    {
        GameController game = Game.Play();
        Player.Wait(2f);
        game.PauseClicked();
        float fuel = Game.Fuel.value;
        Vector3 at = Game.Car.transform.position;
        Assert.Equal(EGameState.GAME_STATE_GAMEPAUSED, Game.State);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Player.Shows("PausePopup"));
        Player.Wait(2f);
        Assert.Equal(fuel, Game.Fuel.value);
        Assert.Equal(at, Game.Car.transform.position);

        game.ResumeClicked();
        Player.Wait(0.5f);
        Assert.False(Player.Shows("PausePopup"));
        Assert.Equal(EGameState.GAME_STATE_STARTCOUNTER, Game.State);
        Assert.Equal(fuel, Game.Fuel.value);
        Assert.True(Player.WaitFor(EGameState.GAME_STATE_GAMEPLAY, 4f));
        Player.Wait(1f);
        Assert.InRange(Game.Fuel.value, fuel - 0.05f, fuel - 0.01f);
    }

    [Theory]
    [InlineData(EGameState.GAME_STATE_CAMERA_ZOOM, false)]
    [InlineData(EGameState.GAME_STATE_VEHICLE_MOVE, true)]
    public void Pause_DuringTheIntro_ByFocusLossOrEscape_GoesOnWithTheIntro(EGameState during, bool escape)
    {
        Game.Boot();
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        Player.PlayLevel(0, 0);
        Player.Wait(5.5f);
        Assert.True(Player.WaitFor(during));
        if (escape) { UnityHost.Key(KeyCode.Escape); UnityHost.Step(); }
        else UnityHost.Focus(false);
        Assert.Equal(EGameState.GAME_STATE_GAMEPAUSED, Game.State);
        Vector3 at = Game.Car.transform.position;
        Player.Wait(3f);
        Assert.Equal(at, Game.Car.transform.position);
        Player.Find<GameController>().ResumeClicked();
        Player.Wait(4f);
        Assert.Equal(during, Game.State);
        Assert.True(Player.WaitFor(EGameState.GAME_STATE_GAMEPLAY));
    }

    [Fact]
    public void Tutorial_TheFirstLevelOpensPausedOnIt_ClosingResumes_AndItDoesNotShowAgain()
    {
        Game.Boot();
        Player.PlayLevel(0, 0);
        Player.Wait(5f);
        Assert.True(Player.Shows("CanvasTutorial"));
        Assert.Equal(0f, Time.timeScale);
        Player.Wait(5f);
        Assert.True(Player.Shows("Robber"));
        Player.Find<GameController>().TutorialCloseClicked();
        Assert.False(Player.Shows("CanvasTutorial"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Player.WaitFor(EGameState.GAME_STATE_GAMEPLAY));

        Player.PlayLevel(0, 1);
        Player.Wait(5f);
        Assert.False(Player.Shows("CanvasTutorial"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Ads_WhileOn_EveryThirdGameEndedShowsAnAd()
    {
        Game.Boot();
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        int shown = Advertisement.shown;
        for (int game = 1; game <= 3; game++)
        {
            Game.Play(0, 0, false);
            Game.EnterHideOut();
            Assert.Equal(game == 3 ? shown + 1 : shown, Advertisement.shown);
        }

        Game.Set(EKeys.KEY_SHOW_ADS, false);
        for (int game = 1; game <= 3; game++)
        {
            Game.Play(0, 0, false);
            Game.EnterHideOut();
        }
        Assert.Equal(shown + 1, Advertisement.shown);
    }

    [Fact]
    public void Sound_TheLowFuelWarningLoopsUnderFifteenPercent_AndStopsAtGameOver()
    {
        Game.Boot();
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        Game.UseCarFuel(2f);
        Game.Play(boot: false);
        AudioSource music = Player.Find("Music").GetComponent<AudioSource>();
        AudioSource vehicle = Player.Find("AUDIO_SOURCE_VEHICLE").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.StartsWith("MUSIC_LEVEL", music.clip.name);
        Player.Wait(1.9f);
        Assert.True(vehicle.isPlaying && vehicle.loop);
        Assert.Equal("SFX_LOWFUEL", vehicle.clip.name);
        Assert.Equal(EFuel.FUEL_LOW_ANIM, Player.Find<FuelEffectController>().FuelState);
        Player.Wait(0.5f);
        Assert.Equal(EGameState.GAME_STATE_FUELOVER, Game.State);
        Assert.False(vehicle.isPlaying);
        Assert.False(music.isPlaying);
        Assert.Equal(EFuel.FUEL_IDLE_ANIM, Player.Find<FuelEffectController>().FuelState);
    }

    [Fact]
    public void Sound_WithSoundAndMusicOff_NothingPlays()
    {
        Game.Boot();
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        Game.Set(EKeys.KEY_SFX, false);
        Game.Set(EKeys.KEY_MUSIC, false);
        UnityHost.Sounds.Clear();
        Game.Play(boot: false);
        Player.Swipe(-300, 0);
        Player.Hit("GemPickup");
        Game.EnterHideOut();
        Assert.Empty(UnityHost.Sounds);
    }
}
