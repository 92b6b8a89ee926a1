using System.Linq;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The level intro, driving, pickups and checkpoints, game over and revival.
public class DrivingTests
{
    [Fact]
    public void LevelIntro_CameraThenRobberThenCarAlongThePath_IntoPlayWithObjectivesAndFuel()
    {
        Game.Boot();
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        LevelManager.Instance.GetLevelInfo(0).LevelCompleted = true;
        Player.PlayLevel(0, 0);
        Player.Wait(5f);
        Assert.Equal(EGameState.GAME_STATE_CAMERA_ZOOM, Game.State);
        Assert.True(Player.Shows("Robber"));
        Assert.True(Player.WaitFor(EGameState.GAME_STATE_VEHICLE_MOVE));
        Assert.False(Player.Shows("Robber"));
        Assert.True(Player.WaitFor(EGameState.GAME_STATE_GAMEPLAY));
        Assert.InRange(Game.Car.transform.position.z, GameScenes.PathEnd.z, GameScenes.PathEnd.z + 1f);
        Assert.True(Player.Shows("CanvasMain"));
        Assert.True(Player.Shows("StrikeComplete"));
        Assert.False(Player.Shows("StrikeStar"));
        Assert.Equal("Beat 00:40", Game.Text("TextTimer"));

        float fuel = Game.Fuel.value;
        Player.Wait(1.5f);
        Assert.Equal("Level 1", Game.Text("TextLevelPlaying"));
        Assert.True(Player.Shows("TextLevelPlaying"));
        Assert.True(Player.Find("Objectives").GetComponent<Animator>().GetBool("Show"));
        Assert.True(Game.Fuel.value < fuel);
        Player.Wait(6f);
        Assert.False(Player.Shows("TextLevelPlaying"));
        Assert.True(Player.Find("Objectives").GetComponent<Animator>().GetBool("Idle"));
    }

    [Fact]
    public void Driving_SwipesTurnTheCarWithTurnStatesSkidsAndSound_AndDownMakesAlternatingUTurns()
    {
        Game.Play();
        VehicleController car = Game.Car;
        Trail skid = Player.Find("SkidLeft").GetComponent<Trail>();
        UnityHost.Sounds.Clear();
        Player.Swipe(-300, 0);
        Assert.Equal(EVehicleState.VEHICLE_STATE_TURN_LEFT_START, car.AnimState);
        Assert.True(skid.Emit);
        Assert.Contains(UnityHost.Sounds, s => s.StartsWith("SFX_TYRE_SKID"));
        Player.Wait(0.35f);
        Assert.Equal(EVehicleState.VEHICLE_STATE_TURN_LEFT_END, car.AnimState);
        Assert.False(skid.Emit);
        Player.Wait(0.35f);
        Assert.Equal(EVehicleState.VEHICLE_STATE_MOVE, car.AnimState);
        Assert.Equal(270f, car.transform.eulerAngles.y, 0.5f);
        Vector3 from = car.transform.position;
        Player.Wait(1f);
        Assert.Equal(from.x - car.speed, car.transform.position.x, 0.5f);

        Player.Swipe(0, -300);
        Assert.Equal(EVehicleState.VEHICLE_STATE_UTURN_LEFT_START, car.AnimState);
        Player.Wait(1f);
        Assert.Equal(90f, car.transform.eulerAngles.y, 0.5f);
        Player.Swipe(0, -300);
        Assert.Equal(EVehicleState.VEHICLE_STATE_UTURN_RIGHT_START, car.AnimState);
        Player.Wait(1f);
        Player.Swipe(300, 0);
        Assert.Equal(EVehicleState.VEHICLE_STATE_TURN_RIGHT_START, car.AnimState);
        Player.Wait(1f);
        Assert.Equal(0f, Mathf.DeltaAngle(0f, car.transform.eulerAngles.y), 0.5f);
    }

    [Theory]
    [InlineData("SensorLeft", 1f)]
    [InlineData("SensorRight", -1f)]
    public void Sensors_PushTheCarAwayFromABarrier(string sensor, float side)
    {
        Game.Play();
        Collider barrier = GameObject.FindGameObjectWithTag("Barrier").GetComponent<Collider>();
        Vector3 from = Game.Car.transform.position;
        Player.Find(sensor).SendMessage("OnTriggerStay", barrier);
        Assert.Equal(from.x + side * 5f / 30f, Game.Car.transform.position.x, 0.001f);
        Player.Find(sensor).SendMessage("OnTriggerStay", Player.Find("CheckPoint").GetComponent<Collider>());
        Assert.Equal(from.x + side * 5f / 30f, Game.Car.transform.position.x, 0.001f);
    }

    [Fact]
    public void Pickups_FuelRefillsAndStopsTheWarning_GemAndStarCount_CheckpointIsRemembered()
    {
        Game.Boot();
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        Game.UseCarFuel(4f);
        Game.Play(boot: false);
        Player.Wait(3.6f);
        Assert.True(Game.Fuel.value < 0.15f);
        Assert.Equal(EFuel.FUEL_LOW_ANIM, Player.Find<FuelEffectController>().FuelState);

        Player.Hit("FuelPickup");
        Assert.True(Game.Fuel.value > 0.95f);
        Assert.Equal(EFuel.FUEL_IDLE_ANIM, Player.Find<FuelEffectController>().FuelState);
        Assert.False(Player.Find("AUDIO_SOURCE_VEHICLE").GetComponent<AudioSource>().isPlaying);
        GameObject effect = Player.Find("FuelPickUpEffect(Clone)");
        Assert.True(effect.activeSelf && effect.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(Player.Find("Fuel").transform.position, effect.transform.position);
        Assert.Null(Player.Find("FuelIcon"));

        Player.Hit("GemPickup");
        Player.Hit("StarPickup");
        Assert.Equal(1, Game.Get(EKeys.KEY_TOTAL_GEMS));
        Assert.Equal(1, Game.Get(EKeys.KEY_TOTAL_STARS));
        Assert.True(LevelManager.Instance.GetLevelInfo(0).StarTaken);
        Assert.True(Player.Find("StarPickUpEffect(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(Player.Find("StarIcon"));

        Player.Hit("CheckPoint");
        Assert.Same(Player.Find("CheckPoint").transform, GameManager.Instance.lastCheckPoint);
    }

    [Fact]
    public void StarPickup_CountsOncePerLevel()
    {
        Game.Boot();
        LevelManager.Instance.GetLevelInfo(0).StarTaken = true;
        LevelManager.Instance.GetLevelInfo(0).LevelCompleted = true;
        Game.Set(EKeys.KEY_TOTAL_STARS, 2);
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        Game.Play(boot: false);
        Player.Hit("StarPickup");
        Assert.Equal(2, Game.Get(EKeys.KEY_TOTAL_STARS));
    }

    [Fact]
    public void GameOver_ABarrierCrashes_TheReviveOfferRunsOut_AndTheStarIsTakenBack()
    {
        Game.Play();
        Player.Hit("StarPickup");
        Player.Hit("Barrier");
        Assert.Equal(EGameState.GAME_STATE_CRASHED, Game.State);
        Assert.Equal(EVehicleState.VEHICLE_STATE_CRASHED, Game.Car.AnimState);
        Assert.False(Player.Find("Music").GetComponent<AudioSource>().isPlaying);
        Assert.True(Player.Shows("CanvasRevive"));
        float fuel = Game.Fuel.value;
        Player.Wait(1f);
        Assert.Equal(fuel, Game.Fuel.value);
        Assert.Equal("1 Gems", Game.Text("TextReviveGems"));

        Player.Wait(4.9f);
        Assert.True(Player.Shows("CanvasRevive"));
        Player.Wait(0.5f);
        Assert.True(Player.Shows("CanvasCrashed"));
        Assert.False(Player.Shows("CanvasRevive"));
        Assert.Equal(0, Game.Get(EKeys.KEY_TOTAL_STARS));
        Assert.False(LevelManager.Instance.GetLevelInfo(0).StarTaken);
    }

    [Theory]
    [InlineData("Barrier", "CanvasCrashed", EGameState.GAME_STATE_CRASHED)]
    [InlineData("Police", "CanvasBusted", EGameState.GAME_STATE_BUSTED)]
    [InlineData(null, "CanvasFuelOver", EGameState.GAME_STATE_FUELOVER)]
    public void GameOver_WithNoAdAndTooFewGems_ShowsTheScreenOfItsCause(string hit, string screen, EGameState state)
    {
        Game.Boot();
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        Game.UseCarFuel(2f);
        Advertisement.available = false;
        Game.Play(boot: false);
        if (hit != null) Player.Hit(hit);
        else Player.Wait(2.5f);
        Assert.Equal(state, Game.State);
        Assert.True(Player.Shows(screen));
        Assert.False(Player.Shows("CanvasRevive"));
        UnityHost.Key(KeyCode.Escape);
        UnityHost.Step();
        Assert.Equal(state, Game.State);
        Assert.False(Player.Shows("PausePopup"));
    }

    [Fact]
    public void Revive_SpendingGemsOrAFinishedAdBringsANewCarAtTheCheckpoint_ThenCountsDownIntoPlay()
    {
        Game.Play();
        Game.Set(EKeys.KEY_TOTAL_GEMS, 5);
        Player.Hit("CheckPoint");
        Player.Wait(1f);
        VehicleController crashed = Game.Car;
        Player.Hit("Barrier");
        Player.Wait(1f);
        Player.Find<RevivalController>().Spend5GemsClicked();
        Player.Wait(0.1f);
        Assert.Equal(4, Game.Get(EKeys.KEY_TOTAL_GEMS));
        Assert.True(crashed == null);
        Assert.Equal(Player.Find("CheckPoint").transform.position, Game.Car.transform.position);
        Assert.Equal(1f, Game.Fuel.value);
        Assert.Equal(EGameState.GAME_STATE_STARTCOUNTER, Game.State);
        Assert.Equal("3", Game.Text("TextCounter"));
        Assert.True(Player.WaitFor(EGameState.GAME_STATE_GAMEPLAY, 4f));
        Assert.Equal("0", Game.Text("TextCounter"));

        Player.Hit("Barrier");
        Assert.Equal("2 Gems", Game.Text("TextReviveGems"));
        Player.Wait(1f);
        Player.Find<RevivalController>().WatchVideoClicked();
        Assert.Equal(EGameState.GAME_STATE_STARTCOUNTER, Game.State);
        Assert.Equal(4, Game.Get(EKeys.KEY_TOTAL_GEMS));
        Assert.True(Player.WaitFor(EGameState.GAME_STATE_GAMEPLAY, 4f));
    }

    [Fact]
    public void Revive_AnAdNotWatchedToTheEnd_EndsInTheGameOverScreen()
    {
        Game.Play();
        Player.Hit("Police");
        Player.Wait(1f);
        Advertisement.nextResult = ShowResult.Skipped;
        Player.Find<RevivalController>().WatchVideoClicked();
        Assert.Equal(EGameState.GAME_STATE_BUSTED, Game.State);
        Assert.True(Player.Shows("CanvasBusted"));
    }
}
