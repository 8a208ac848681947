/*
 * Tests that drive the whole game through Host by sending text commands (press, frames, axis,
 * move, send, video, adid, quit) and checking either the text each command returns or what was
 * written to the captured console. Each test gets a fresh launch on an emptied save folder. Tests
 * read and write shared singletons such as GameHud.Instance, Garage.Instance and
 * DataManager.Instance, so parallel runs are switched off for the assembly. Helpers build common
 * sequences: Play buys a car and starts a level, and Crash sends three collisions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using EVP;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    /// <summary>
    /// The constructor deletes this folder so every test starts with no saved progress, and the
    /// last test relaunches on it to read progress back.
    /// </summary>
    static readonly string data = Path.Combine(Path.GetTempPath(), "car-parking-tests");
    /// <summary>
    /// Console output is redirected here so tests can find ad, fail and advertising-id messages
    /// that Host.Do does not return.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// The order matters: the folder is cleared before launch, and output is redirected before
    /// launch so launch messages are caught. Two frames then carry the game past the preloader to
    /// the title screen.
    /// </summary>
    public GameTests() {
        if (Directory.Exists(data)) Directory.Delete(data, true);
        Console.SetOut(log);
        Host.Launch(data);
        Run("frames 2");
    }

    /// <summary>
    /// ToList runs every command in order before Last picks only the final command's output, and
    /// Last throws if no commands are given.
    /// </summary>
    static string Run(params string[] commands) => commands.Select(Host.Do).ToList().Last();
    static GameHud Hud => GameHud.Instance;
    static TrafficAI Truck => GameObject.Find("TrafficCar").GetComponent<TrafficAI>();
    /// <summary>
    /// Three hits match the starting Health of 3 that car 0 shows in
    /// HoldingTheSpotWinsAndSavesStars.
    /// </summary>
    static string Crash() => Run(Enumerable.Repeat("send PlayerCar OnCollisionEnter", 3).ToArray());

    /// <summary>
    /// Coins are taken first so any car is affordable. PlayButton opens the garage, and RightButton
    /// is pressed car times before buying and starting. For example, Play(2) presses it twice to
    /// reach the car priced 3000.
    /// </summary>
    static string Play(int car = 0) =>
        Run(new[] { "press CoinsButton", "press PlayButton" }.Concat(Enumerable.Repeat("press RightButton", car)).Append("press BuyButton").Append("press PlayButton").ToArray());

    [Fact]
    public void PreloaderOpensTitleAndCoinsHideInGame() {
        Host.Launch(data);
        Assert.Contains("Logo", Run("frames 0"));
        Assert.Contains("screen: Titlescreen | panels: \n  Coins", Run("frames 2"));
        Assert.DoesNotContain("Coins", Play());
    }

    [Fact]
    public void GarageShowsCarsAndSellsThemOnAPhoneOnly() {
        string car2 = Run("press PlayButton", "press RightButton", "press RightButton");
        Assert.Contains("Price: 3000\n  LifeText: +2 extra\n  TimeText: +5 extra\n  SpeedBar: 0.89", car2);
        Assert.Contains("buttons: LeftButton RightButton BuyButton\n", car2);
        Assert.Contains("panels: StorePanel", Run("press BuyButton"));
        DataManager.Instance.persistentObject.diamonds = 3500;
        // 3500 diamonds minus the 3000 price leaves the 500 shown after buying.
        Assert.Contains("buttons: LeftButton RightButton PlayButton\ndiamonds 500", Run("press BackButton", "press BuyButton"));
        Application.isMobilePlatform = false;
        Assert.Contains("buttons: LeftButton PlayButton\n", Run("press RightButton"));
        // Tripling both arrays gives the garage more cars to step through, and at the last one
        // RightButton is no longer offered.
        Garage.Instance.carsArray = Garage.Instance.carsPerformance = Garage.Instance.carsArray.Concat(Garage.Instance.carsArray).Concat(Garage.Instance.carsArray).ToArray();
        Assert.Contains("buttons: LeftButton RightButton\n", Run(Enumerable.Repeat("press RightButton", 8).Prepend("press LeftButton").ToArray()));
    }

    [Fact]
    public void LevelStartsWithCarHealthAndTimeAndRestartsTheSame() {
        Assert.Contains("TimeLabel: 0:45\n  Health: 5", Play(2));
        // After 30 frames of driving, abandoning and restarting brings back the same 0:45 and
        // Health 5.
        Assert.Contains("TimeLabel: 0:45\n  Health: 5", Run("axis 1", "frames 30", "press AbandonButton", "press RestartButton"));
    }

    [Fact]
    public void ClockWaitsForThrottleShowsStarsAndPausesUnderPanel() {
        Play();
        // Car 0 starts at 0:40, so the clock has not moved during 20 frames with no throttle.
        Assert.Contains("TimeLabel: 0:40", Run("frames 20"));
        Assert.Contains("Star3", Run("axis -1", "frames 100"));
        Assert.DoesNotContain("Star3", Run("frames 110"));
        // The clock reads 0:18 after 50 frames with the help panel open, then drops by only one
        // second in 10 frames after going back.
        Assert.Contains("TimeLabel: 0:18", Run("press HelpButton", "frames 50"));
        Assert.Contains("TimeLabel: 0:17", Run("press BackButton", "frames 10"));
    }

    [Fact]
    public void HoldingTheSpotWinsAndSavesStars() {
        Play();
        // Moving the car by 10 under throttle starts the parking timer, and 20 more frames
        // complete the level.
        Assert.Contains("TimeLabel: 0:39\n  Health: 3\n  Star1: *\n  Star2: *\n  Star3: *\n  ParkingBar: 0.37\n  ParkingTimer: Wait for 2 seconds", Run("axis 1", "move Car 10 0", "frames 10"));
        Assert.Contains("panels: CompletePanel", Run("frames 20"));
        Assert.Contains("screen: Garage | panels: MenuPanel", Run("press NextButton"));
        Assert.Contains("level 2, unlocked 2, stars [3 3]", Run("press PlayButton", "move Car 0 15", "frames 30", "press NextAdButton"));
        Assert.Contains("ad: video video watched", log.ToString());
    }

    [Fact]
    public void CrashesAndTimeOverFailOnce() {
        Play();
        Assert.Contains("You crashed!", Crash());
        Run("send PlayerCar OnCollisionEnter");
        // Splitting on LevelFail leaves exactly one piece after the first, so the fourth collision
        // raised no second failure.
        Assert.Single(log.ToString().Split("LevelFail").Skip(1));
        Assert.Contains("Time over!", Run("press RestartButton", "axis 1", "frames 400"));
    }

    [Fact]
    public void ContinueGivesTimeBackForADiamondOrAVideo() {
        Play();
        Run("axis 1");
        Hud.levelTime = 25;
        Crash();
        // Continue1 costs one diamond, taking the balance from 100000 to 99999, and sets levelTime
        // from 25 to 15 with health back at 3.
        Assert.Contains("diamonds 99999", Run("press Continue1Button"));
        Assert.Equal(15, Hud.levelTime, 0);
        Assert.Equal(3, Hud.health);
        Assert.Equal(2, Hud.finalStars);
        Hud.levelTime = 30;
        Assert.Equal(1, Hud.finalStars);
        Hud.levelTime = 7;
        Run("send Game setContinueFailPanel 0", "press ContinueButton");
        Assert.Equal(0, Hud.levelTime, 0);
        Run("frames 400", "press ContinueButton");
        Assert.Equal(0, Hud.levelTime, 0);
        // With video off, the abandon panel offers no ContinueButton.
        Assert.DoesNotContain("ContinueButton ", Run("video off", "press AbandonButton"));
        DataManager.Instance.persistentObject.diamonds = 0;
        // With no diamonds, Continue1 opens the store instead.
        Assert.Contains("StorePanel", Run("press Continue1Button"));
    }

    [Fact]
    public void PanelsLeadToMenuLevelsAndGarage() {
        Play();
        Assert.Contains("screen: Titlescreen", Run("press AbandonButton", "press MenuButton"));
        Assert.Contains("LevelSelectPanel", Run("press PlayButton", "press PlayButton", "press AbandonButton", "press LevelsButton"));
        Assert.Contains("screen: Garage", Run("press BackButton", "press PlayButton", "press PlayButton", "press AbandonButton", "press GarageButton"));
    }

    [Fact]
    public void TitleGivesCoinsUnlocksAndResets() {
        Assert.Contains("diamonds 100000, car 0, level 1, unlocked 2", Run("press CoinsButton", "press UnlockButton"));
        Assert.Contains("diamonds 0, car 0, level 1, unlocked 1", Run("press ResetButton"));
    }

    [Fact]
    public void FrozenCarDoesNotMove() {
        Play();
        Assert.StartsWith("frozen", Run("send Game freezePosition true", "move Car 5 5"));
    }

    [Fact]
    public void TrafficLoopsWaitsForItsCarAndRespawns() {
        Play();
        Assert.Contains("heading to waypoint 1", Run("frames 250"));
        Assert.Contains("Agent: at (0.0, 0.0, 30.0)", Run("move TrafficCar 0 0", "move Agent 0 30", "frames 10"));
        Vector3 stuckAt = Truck.transform.position;
        Run("send Sensor OnTriggerEnter", "frames 20");
        Assert.Equal(stuckAt, Truck.transform.position);
        Run("send Sensor OnTriggerExit", "send Sensor OnTriggerEnter", "frames 45");
        // Waiting on the sensor for 45 frames marks the truck stuck, and 5 more frames respawn it
        // at z 20.
        Assert.True(Truck.isStuck);
        Assert.Contains("TrafficCar: at (0.0, 0.0, 20.0)", Run("frames 5"));
        Assert.False(Truck.isStuck);
        Run("send TrafficCar OnCollisionEnter", "press AbandonButton", "press RestartButton");
        Assert.False(Truck.hasCollided);
    }

    [Fact]
    public void AdvertisingIdIsHandedOnOrFails() {
        // The command with an id and a flag hands both on, and the bare command reports failed.
        Run("adid abc true", "adid");
        Assert.Contains("advertising id: abc, limit tracking True\nadvertising id: failed", log.ToString());
        GameObject utils = GameObject.Find("GooglePlayUtils");
        // Both malformed payloads must throw rather than be accepted.
        Assert.ThrowsAny<Exception>(() => utils.SendMessage("OnAdvertisingIdLoaded", "abc"));
        Assert.ThrowsAny<Exception>(() => utils.SendMessage("OnAdvertisingIdLoaded", "abc|yes"));
    }

    [Fact]
    public void ProgressAndOwnAdComeBackOnTheNextLaunch() {
        // Quitting saves the coins, so the relaunch on the same folder shows 100000 diamonds.
        Run("press CoinsButton", "press PlayButton", "quit");
        Assert.DoesNotContain("own ad", log.ToString());
        Host.Launch(data);
        Assert.Contains("diamonds 100000", Run("frames 2", "press PlayButton"));
        Assert.Contains("own ad", log.ToString());
    }
}
