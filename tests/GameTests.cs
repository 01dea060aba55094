/*
 * Plays the game end to end through Launcher.Do text commands and checks what comes back. It looks
 * at the screen text of show, the logged console lines, values held by LevelManager and its
 * player, PlayerPrefs and scene objects found by name. The constructor routes Console output into
 * a StringWriter before starting the game, and Dispose restores the real output. Prefs set before
 * a later Launcher.Start stay in memory and are read by that start; this is how tests set up
 * coins, kilometres and owned cars and check what a restart brings back. Parallel running is
 * turned off for the assembly because every test swaps Console.Out and shares static state such as
 * PlayerPrefs and the level instance.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, with empty PlayerPrefs that no file keeps, and plays
// it through the typed commands; Launcher.Start again is the game's next start.
public class GameTests : IDisposable
{
    /// <summary>
    /// Collects everything written to the console during the test, so asserts can find logged lines
    /// such as purchase failures, achievements, the opened page and any exception.
    /// </summary>
    readonly StringWriter console = new StringWriter();
    /// <summary>
    /// Saved at construction so that Dispose can put the process-wide writer back after the test.
    /// </summary>
    readonly TextWriter standardOutput = Console.Out;

    public GameTests()
    {
        Console.SetOut(console);
        Host.ForgetPrefs();
        Launcher.Start();
    }

    public void Dispose() => Console.SetOut(standardOutput);

    /// <summary>
    /// Read anew on each use, because each Launcher.Start and the fall-out reload put a new
    /// LevelManager in place, as SceneryReactsToThePlayer checks.
    /// </summary>
    static LevelManager Level => LevelManager.Instance;

    /// <summary>
    /// Joins the text each command returns, in order, so one assertion can search a screen or
    /// message produced anywhere in the sequence.
    /// </summary>
    static string Play(params string[] commands) => string.Concat(commands.Select(Launcher.Do));

    /// <summary>
    /// Reads the renderer's own material copy, which is what painting changes, so a colour on one
    /// part is seen without touching other parts.
    /// </summary>
    static Color Paint(string part) => Level.player.transform.FindChild(part).GetComponent<Renderer>().materials[0].color;

    // Every shown wheel of the set, each with its own material.
    static Color[] WheelPaint(string set) => Level.player.gameObject.GetComponentsInChildren<CustomizationPart>().Where(p => p.name == set).Select(p => p.GetComponent<Renderer>().materials[0].color).ToArray();

    /// <summary>
    /// The final wait of 4 seconds clears the countdown; StartCountsDown shows that control comes
    /// at 4.0 s, not at 3.8.
    /// </summary>
    static void StartRun(string mode) => Play("click Play", "click Select", "click " + mode, "click Start", "wait 4");

    [Fact]
    public void StartBringsBackSavedProgressAndUnlocksKilometreAchievements()
    {
        // A total of 60 km passes both the 10 km and the 50 km marks, so both achievements are
        // unlocked at start, in that order; the saved index 2 spawns the Muscle car because it is
        // owned.
        PlayerPrefs.SetInt("PlayerCoins", 1234);
        PlayerPrefs.SetFloat("TotalKM", 60);
        PlayerPrefs.SetInt("TotalPursuits", 3);
        PlayerPrefs.SetInt("SelectedCarIndex", 2);
        PlayerPrefs.SetInt("Owned Muscle", 1);
        Launcher.Start();

        string screen = Play("show");
        Assert.Contains("Money: 1234\n  KM: 60.00\n  Pursuits: 3", screen);
        Assert.Equal("Muscle(Clone)", Level.player.name);
        Assert.Equal(new[] { "achievement_passed_10km", "achievement_passed_50km" }, GooglePlayManager.Instance.achievements);
    }

    [Fact]
    public void CarChoiceWrapsAroundAndShowsBuyButtonsForALockedCar()
    {
        // Previous from the first car wraps to index 2, the last one; that car is not owned, so
        // only the two buy buttons and Back are shown, and Next wraps back to 0.
        string locked = Play("click Play", "click Previous", "show");
        Assert.Equal(2, Level.carIndex);
        Assert.Contains("[BuyCoins: BUY FOR 25000]\n  [BuyKM: BUY FOR  100KM]\n  [Back]", locked);
        Assert.DoesNotContain("[Select]", locked);

        string owned = Play("click Next", "show");
        Assert.Equal(0, Level.carIndex);
        Assert.Contains("[Select]\n  [Customize]", owned);
        Assert.DoesNotContain("BuyCoins", owned);
    }

    [Fact]
    public void BuyingWithCoinsShowsTheShortfallAndTheCarStaysOwnedAfterARestart()
    {
        // The shortfall of 1000 from 4000 coins and the 1000 left from 6000 both point to a price
        // of 5000 for car 1.
        PlayerPrefs.SetInt("PlayerCoins", 4000);
        Launcher.Start();
        Assert.Contains("You need to earn 1000 money", Play("click Play", "click Next", "click BuyCoins", "show"));

        PlayerPrefs.SetInt("PlayerCoins", 6000);
        Launcher.Start();
        string bought = Play("click Play", "click Next", "click BuyCoins", "show");
        Assert.Contains("[Select]", bought);
        Assert.Contains("Money: 1000", bought);

        // The fresh start reads the purchase back from prefs, so Select still shows for that car.
        Launcher.Start();
        Assert.Contains("[Select]", Play("click Play", "click Next", "show"));
    }

    [Fact]
    public void BuyingWithKilometresShowsTheShortfallThenSpendsThem()
    {
        // Being 15 km short with 5 km means a price of 20 km, so buying with 25 km leaves 5.00.
        PlayerPrefs.SetFloat("TotalKM", 5);
        Launcher.Start();
        Assert.Contains("You need to drive 15 KM more", Play("click Play", "click Next", "click BuyKM", "show"));

        PlayerPrefs.SetFloat("TotalKM", 25);
        Launcher.Start();
        string bought = Play("click Play", "click Next", "click BuyKM", "show");
        Assert.Contains("KM: 5.00", bought);
        Assert.Contains("[Select]", bought);
    }

    [Fact]
    public void SelectedCarSpawnsOnTheNextStart()
    {
        // The Coupe at index 1 must be owned; Select saves the choice, and the next start spawns
        // its clone.
        PlayerPrefs.SetInt("Owned Coupe", 1);
        Launcher.Start();
        Play("click Play", "click Next", "click Select");

        Launcher.Start();
        Assert.Equal("Coupe(Clone)", Level.player.name);
        Assert.True(Level.player.gameObject.activeInHierarchy);
    }

    [Fact]
    public void PartButtonsCycleTheirTypeAndTheChoicesComeBackOnTheNextStart()
    {
        Play("click Play", "click Customize");
        Assert.Null(GameObject.Find("Police1"));

        // Front bumps are necessary: two choices and no empty slot.
        Play("click FrontBump");
        Assert.NotNull(GameObject.Find("FrontBump2"));
        Assert.Null(GameObject.Find("FrontBump1"));
        Play("click FrontBump");
        Assert.NotNull(GameObject.Find("FrontBump1"));

        // Optional parts have an empty slot, a single exhaust too.
        Play("click RearBump", "click RearBump", "click Exhaust");
        Assert.Null(GameObject.Find("RearBump1"));
        Assert.Null(GameObject.Find("RearBump2"));
        Assert.Null(GameObject.Find("Exhaust1"));

        // A single necessary grill leaves nothing to change.
        Assert.Equal("Grill is disabled\n", Play("click Grill"));

        Play("click Police", "click Wheel");
        Assert.NotNull(GameObject.Find("Police2"));
        Assert.Equal(4, WheelPaint("WheelB").Length);

        // The restart restores every choice: the rear bump and exhaust stay empty, Police is back,
        // and the wheels stay on set B instead of A.
        Launcher.Start();
        Assert.Null(GameObject.Find("RearBump2"));
        Assert.Null(GameObject.Find("Exhaust1"));
        Assert.NotNull(GameObject.Find("Police1"));
        Assert.Null(GameObject.Find("WheelA"));

        // A saved index past its list leaves that type without a part, and the rest is restored.
        PlayerPrefs.SetInt("Hatchback(Clone)Mod_bodiesIndex", 5);
        PlayerPrefs.SetInt("Hatchback(Clone)Mod_hoodsIndex", 5);
        PlayerPrefs.SetInt("Hatchback(Clone)Mod_wheelsIndex", 8);
        Launcher.Start();
        Assert.Null(GameObject.Find("Hood1"));
        Assert.Empty(WheelPaint("WheelB"));
        Assert.DoesNotContain("Exception", console.ToString());
    }

    [Fact]
    public void PaintTintsThePartAndTheColoursComeBackOnTheNextStart()
    {
        // Starting from white, dropping green and blue to 0 leaves pure red on the body.
        Play("click Play", "click Customize", "click Paint", "click BodyColor", "slide Green 0", "slide Blue 0");
        Assert.Equal(new Color(1, 0, 0), Paint("Body1"));
        // The wheels come out magenta, not white, so they are painted from all three slider
        // positions, which still hold red with green at 0.
        Play("click WheelColor", "slide Blue 1");
        Assert.Equal(Enumerable.Repeat(new Color(1, 0, 1), 4), WheelPaint("WheelA"));
        Assert.Equal(new Color(1, 0, 0), Paint("Body1"));

        // Painting an empty slot keeps the colour for the part to come.
        Play("click Back", "click Spoiler", "click Spoiler", "click Paint", "click SpoilerColor");

        // The restart restores both colours and logs no exception from the colour kept for the
        // empty spoiler slot.
        Launcher.Start();
        Assert.Equal(new Color(1, 0, 0), Paint("Body1"));
        Assert.Equal(Enumerable.Repeat(new Color(1, 0, 1), 4), WheelPaint("WheelA"));
        Assert.Null(GameObject.Find("Police1"));
        Assert.DoesNotContain("Exception", console.ToString());
    }

    [Fact]
    public void ModesGiveTheirMessageAndTrailblazerItsLevel()
    {
        Play("click Play", "click Select");
        Assert.Contains("Message: How long you will survive?", Play("click Survival", "show"));
        Assert.NotNull(GameObject.Find("SurvivorCop1"));
        Assert.Contains("Message: Get rid of that cop", Play("click Gateway", "show"));
        Assert.NotNull(GameObject.Find("GatewayCar"));
        Assert.Contains("RivalDamage", Play("click Pursuit", "click Start", "show"));
        Assert.Contains("Message: Bust him!", Play("show"));

        Launcher.Start();
        Assert.Contains("Hit all traffic cones", Play("click Play", "click Select", "click Trailblazer", "click Level2", "show"));
        Assert.NotNull(GameObject.Find("TrailblazerLevel2"));
        Assert.Null(GameObject.Find("TrailblazerLevel1"));
        // Level 2 counts four cones, the Cone2_1 to Cone2_4 that the cone test enters.
        Assert.Equal(4, Level.totalTrailblazers);
    }

    [Fact]
    public void StartCountsDownThenHandsOverControlAndShowsTheTimerAndSliders()
    {
        Assert.Contains("Ready: Get ready!", Play("click Play", "click Select", "click FreeRoam", "click Start", "show"));
        var car = Level.player.GetComponent<RCC_CarControllerV3>();
        // At 3.8 s the countdown still holds the car; by 4.0 s control is handed over.
        Play("wait 3.8");
        Assert.False(car.canControl);
        Play("wait 0.2");
        Assert.True(car.canControl);

        // Damage and felony are shown as fractions of 100. The 40 hit gives 10 damage, a quarter
        // of its speed as with 192 giving 48 in the damage test. The cop bump at 4 adds no damage
        // but adds 15 felony.
        string screen = Play("wait 75.2", "hit Obstacle 40", "hit CopCar 4", "show");
        Assert.Contains("Timer: 01:15:49\n  Damage: 0.1\n  Felony: 0.15", screen);
    }

    [Fact]
    public void FreeRoamSurvivalAndGatewayCountTheTimerUp()
    {
        foreach (string mode in new[] { "FreeRoam", "Survival", "Gateway" })
        {
            Launcher.Start();
            StartRun(mode);
            // Two seconds after control the timer reads about 2 in each of these modes, so it
            // counts up rather than down.
            Play("wait 2");
            Assert.InRange(Level.timeSinceGameStarted, 1.9f, 2.2f);
        }
        Assert.True(GameObject.Find("GatewayCar").GetComponent<RCC_CarControllerV3>().canControl);

        Launcher.Start();
        // Survival starts the player at full felony, 100.
        StartRun("Survival");
        Assert.Equal(100, Level.player.felony);
    }

    [Fact]
    public void SurvivalPaysItsMinutesAtTheWreckAndGatewayPaysTheEscape()
    {
        StartRun("Survival");
        // At 125 s, two whole minutes have passed, and 5000 is paid for them, so 2500 a minute.
        // The two hits at 200 wreck the car at 50 damage each.
        Assert.Contains("Message: You wrecked your vehicle!", Play("wait 125", "hit SurvivorCop1 200", "hit SurvivorCop1 200", "show"));
        Assert.Equal(5000, Level.playerCoins);

        // The cop is rid of when it is left 150 away or wrecked; beside it the run goes on.
        Launcher.Start();
        StartRun("Gateway");
        Play("wait 10");
        Assert.True(Level.gameStarted);
        Assert.Contains("Message: Congratulations!", Play("drive 100", "wait 6", "show"));
        // The 7500 is the 5000 from survival plus 2500 for the escape, because prefs carry over
        // across starts within a test. The second escape, made by wrecking the cop against
        // traffic, brings the total to 10000.
        Assert.Equal(7500, Level.playerCoins);

        Launcher.Start();
        StartRun("Gateway");
        Assert.Contains("Message: Congratulations!", Play("hit GatewayCar 200 TrafficCar1", "hit GatewayCar 200 TrafficCar1", "show"));
        Assert.Equal(10000, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void TrailblazerConesAddTimeOnceEachAndAllHitWinTheLevelReward()
    {
        Play("click Play", "click Select", "click Trailblazer", "click Level2", "wait 4");
        float left = Level.timeSinceGameStarted;
        // Entering the same cone twice counts once, and that cone adds 1.2 to 1.5 s to the time
        // left.
        Assert.Contains("Cones: 1/4", Play("enter Cone2_1", "enter Cone2_1", "show"));
        Assert.InRange(Level.timeSinceGameStarted, left + 1.2f, left + 1.5f);

        string won = Play("enter Cone2_2", "enter Cone2_3", "enter Cone2_4", "show");
        Assert.Contains("Message: Congratulations!", won);
        // The reward is held by the level and saved to prefs at once.
        Assert.Equal(5000, Level.playerCoins);
        Assert.Equal(5000, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void BustingTheRivalPaysFiveThousand()
    {
        // A ram wears the car down as much as the rival; the rival's own crashes into traffic do the rest.
        StartRun("Pursuit");
        // The rival takes 25 on each of these hits, so it reaches 100 and is busted on the fourth.
        // The player's 0.25 comes from the first, plain ram alone, since the traffic crashes are
        // the rival's.
        Play("hit PursuitCar 100", "hit PursuitCar 100 TrafficCar1", "hit PursuitCar 100 TrafficCar1");
        Assert.True(Level.gameStarted);

        string busted = Play("hit PursuitCar 100 TrafficCar1", "show");
        Assert.Contains("Damage: 0.25", busted);
        Assert.Contains("Message: Busted!", busted);
        Assert.Equal(5000, Level.playerCoins);
        Assert.False(Level.gameStarted);

        Launcher.Start();
        Assert.Contains("Money: 5000", Play("show"));
    }

    [Fact]
    public void TrailblazerAndPursuitEndWhenTheTimeRunsOut()
    {
        // Level 1 runs out within 24.5 s of clicking it, countdown included.
        Play("click Play", "click Select", "click Trailblazer", "click Level1", "wait 24.5");
        Assert.Contains("Message: Out of time!", Play("show"));
        Assert.False(Level.gameStarted);

        Launcher.Start();
        StartRun("Pursuit");
        // A pursuit still runs 89 s after control and is over by 91, paying nothing.
        Play("wait 89");
        Assert.True(Level.gameStarted);
        Assert.Contains("Message: Out of time!", Play("wait 2", "show"));
        Assert.Equal(0, Level.playerCoins);
    }

    [Fact]
    public void HitsDamageThePlayerWithSmokeFromFiftyAndAWreckEndsTheRun()
    {
        StartRun("FreeRoam");
        var player = Level.player;
        // The 4.9 hit adds nothing and the 192 hit adds 48. The 8 hit then makes 50, where smoke
        // starts, and the 200 hit caps damage at 100.
        Play("hit Obstacle 4.9", "hit Obstacle 192");
        Assert.Equal(48, player.damage);
        Assert.False(player.engineSmokeEm.enabled);
        Play("hit Obstacle 8");
        Assert.True(player.engineSmokeEm.enabled);

        Assert.Contains("Message: You wrecked your vehicle!", Play("hit Obstacle 200", "show"));
        Assert.Equal(100, player.damage);
        Assert.False(Level.gameStarted);
        Assert.False(player.GetComponent<RCC_CarControllerV3>().canControl);
    }

    [Fact]
    public void SpeedingNearACopStartsAPursuitThatEndsFarAway()
    {
        var cop = GameObject.Find("CopCar").GetComponent<CopCarSwitcher>();
        // Near a cop at speed 80, felony grows about 1.5 a second, about 3 after 2 s; at 79 the
        // next test gets none.
        Play("click Play", "enter CopCar", "drive 80", "wait 2");
        Assert.InRange(Level.player.felony, 2.8f, 3.2f);

        string pursued = Play("wait 9", "show");
        Assert.True(cop.inPursue);
        Assert.Contains("PoliceOverlay:", pursued);
        Assert.True(cop.policeLights.activeSelf);
        Assert.True(cop.sirenSource.isPlaying);
        Assert.True(cop.RCCControllerScripts[0].enabled);
        // In pursuit the cop is driven by its RCC controller, and its traffic controller is off.
        Assert.False(cop.iTSControllerScripts[0].enabled);

        // The pursuit outlasts the run's 6 s drive at 100 and ends within another 1.5 s, when the
        // overlay, lights and siren go off.
        Play("leave CopCar", "click Select", "click FreeRoam", "click Start", "wait 4", "drive 100", "wait 6");
        Assert.True(cop.inPursue);
        Assert.DoesNotContain("PoliceOverlay:", Play("wait 1.5", "show"));
        Assert.False(cop.policeLights.activeSelf);
        Assert.False(cop.sirenSource.isPlaying);
    }

    [Fact]
    public void FelonyNeedsSpeedOrAHitAndAWreckedCopStopsPursuing()
    {
        var cop = GameObject.Find("CopCar").GetComponent<CopCarSwitcher>();
        Play("click Play", "enter CopCar", "drive 79", "wait 2");
        Assert.Equal(0, Level.player.felony);

        // Hitting a cop adds 15 felony without any speeding and starts a pursuit; four hits of 100
        // wreck the cop and end it.
        Play("leave CopCar", "hit CopCar 100");
        Assert.Equal(15, Level.player.felony);
        Assert.True(cop.inPursue);
        Play("hit CopCar 100", "hit CopCar 100", "hit CopCar 100");
        Assert.False(cop.inPursue);
    }

    [Fact]
    public void GameOverReloadsBehindTheLoadingBarAndSavesKilometresAndPursuits()
    {
        StartRun("Survival");
        // Driving at 30 for 12 s gives the 0.1 km saved, as 30 × 12 / 3600 = 0.1 with speed in km
        // per hour. The loading bar still shows 3.9 s after the wreck, and the menu appears at
        // 4.0.
        string loading = Play("drive 30", "wait 12", "hit Obstacle 400", "wait 3.9", "show");
        Assert.Contains("LoadingScreen:\n  Loading:", loading);

        string reloaded = Play("wait 0.1", "show");
        Assert.StartsWith("MainMenu:", reloaded);
        Assert.Contains("Pursuits: 2", reloaded);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalPursuits"));
        Assert.InRange(PlayerPrefs.GetFloat("TotalKM"), 0.095f, 0.105f);
    }

    [Fact]
    public void AchievementsAreShownAndReset()
    {
        PlayerPrefs.SetFloat("TotalKM", 10);
        Launcher.Start();
        StartRun("Survival");
        // Surviving 301 s unlocks achievement_survivor; the wreck and 4.2 s of waiting return to
        // the menu before the Achievements button is pressed.
        Play("wait 301", "hit SurvivorCop1 200", "hit SurvivorCop1 200", "wait 4.2");
        Play("click Achievements", "click ResetAchievements", "click Achievements");
        Assert.Contains("Achievements unlocked: achievement_passed_10km, achievement_survivor\nAchievements unlocked: none", console.ToString());
    }

    [Fact]
    public void StoreGetsAnUnpaidAnswerAndAPaidPurchaseIsConsumedIntoCoins()
    {
        // Without payment the client answers with failure code 1 and gives no coins. Once paid,
        // the 100K purchase adds and saves its coins and is consumed, so it no longer counts as
        // purchased.
        Play("click Store", "click Coins25K");
        Assert.Contains("Product Purchase Failed: 1 Not paid", console.ToString());
        Assert.Equal(0, Level.playerCoins);

        AndroidInAppPurchaseManager.Client.paid = true;
        Play("click Coins100K");
        Assert.Equal(100000, Level.playerCoins);
        Assert.Equal(100000, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.False(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(IAPManager.COINS_100K));
    }

    [Fact]
    public void MessagesCloseAfterThreeSecondsOrOnTheirButton()
    {
        Assert.Contains("Billboard:", Play("click Play", "click Next", "click BuyCoins", "show"));
        Assert.DoesNotContain("Billboard:", Play("wait 3", "show"));
        Assert.DoesNotContain("Billboard:", Play("click BuyCoins", "click CloseBillboard", "show"));
        // A new message gets its own three seconds.
        Assert.Contains("Billboard:", Play("click BuyCoins", "wait 2", "click BuyCoins", "wait 2", "show"));

        // The Info panel from a mode choice follows the same three-second rule as the billboard.
        Assert.Contains("Info:", Play("click Previous", "click Select", "click FreeRoam", "show"));
        Assert.DoesNotContain("Info:", Play("wait 3", "show"));
        Assert.DoesNotContain("Info:", Play("click FreeRoam", "click CloseInfo", "show"));
        Assert.Contains("Info:", Play("click FreeRoam", "wait 2", "click Survival", "wait 2", "show"));
    }

    [Fact]
    public void TrafficSliderSetsTheSpawnerAmount()
    {
        // The slider value 23.7 becomes a spawner amount of 23.
        Play("slide Traffic 23.7");
        Assert.Equal(23, UnityEngine.Object.FindObjectOfType<TSTrafficSpawner>().amount);
    }

    [Fact]
    public void MenusMoveTheCameraPivotRateUsOpensTheStorePageAndQuitEndsTheGame()
    {
        var pivot = UnityEngine.Object.FindObjectOfType<RCC_Camera>().pivot.transform;
        Assert.StartsWith("SelectCar:", Play("click Play", "show"));
        // The camera pivot sits at x 0 for car choice and moves to x 1 for the store.
        Assert.Equal(0, pivot.localPosition.x);
        Assert.StartsWith("Store:", Play("click Back", "click Store", "show"));
        Assert.Equal(1, pivot.localPosition.x);

        Play("click Back", "click RateUs", "click Quit");
        // Rate Us shows up through the Opening line that the OpenURL stub prints.
        Assert.Contains("Opening https://store.example/rate", console.ToString());
        Assert.True(Host.quit);
    }

    [Fact]
    public void SceneryReactsToThePlayer()
    {
        var flare = UnityEngine.Object.FindObjectOfType<ReflectorLight>().GetComponent<LensFlare>();
        Play("enter Reflector");
        // Entering the reflector lights its flare to about 0.12, and leaving sets it back to 0.
        Assert.InRange(flare.brightness, 0.11f, 0.13f);
        Play("leave Reflector");
        Assert.Equal(0, flare.brightness);

        var rotating = UnityEngine.Object.FindObjectOfType<RotateTransform>();
        Assert.NotEqual(0, rotating.transform.localRotation.y);
        Assert.Contains(rotating.GetComponent<ProFlare>(), UnityEngine.Object.FindObjectOfType<ProFlareBatch>().Flares);

        var obstacle = UnityEngine.Object.FindObjectOfType<Obstacle>().GetComponent<Rigidbody>();
        // The obstacle's body sleeps until the player hits it.
        Assert.True(obstacle.IsSleeping());
        Play("hit Obstacle 10");
        Assert.False(obstacle.IsSleeping());

        var level = Level;
        Play("enter FallOut");
        // The fall-out zone destroys the level, so the old LevelManager now tests false while a
        // new instance is in place.
        Assert.False(level);
        Assert.NotNull(Level);
    }
}
