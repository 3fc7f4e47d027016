/*
 * Drives the game through Example.Command and the engine stub's frames, then checks object
 * activity, positions, texts, component state and PlayerPrefs. Each test begins a fresh run with
 * Example.Start, which clears PlayerPrefs, so the values a test sets are the only saved ones. Open
 * queues a load and runs two frames: the load happens at the end of the first, and the second
 * gives the new scene's behaviours Awake, Start and one Update. Log captures everything the
 * commands print, Debug.Log lines included.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: the engine stand-in's state is static.
public class GameTests
{
    /// <summary>
    /// Finds inactive objects too, unlike GameObject.Find; the first object with the name wins.
    /// </summary>
    static GameObject Get(string name) => Engine.objects.Find(o => o.name == name);
    static T Get<T>(string name) => Get(name).GetComponent<T>();
    static Vector3 At(string name) => Get(name).transform.position;
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    static void Play(params string[] commands)
    {
        foreach (var command in commands) Example.Command(command);
    }

    static string Log(params string[] commands)
    {
        // Console.Out is swapped for a StringWriter and restored even if a command throws, so
        // later output goes to the console again.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Play(commands); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static void Open(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// VehicleNo is set after Start, which clears PlayerPrefs, and before the load. The level
    /// therefore shows truck index truck, for example 1 for Truck2.
    /// </summary>
    static void Level(int scene = 3, int truck = 0)
    {
        Example.Start();
        PlayerPrefs.SetInt("VehicleNo", truck);
        Open(scene);
    }

    /// <summary>
    /// Enters the pickup, stays 3 s, leaves it, then enters the finish, which the pickup exit has
    /// made active.
    /// </summary>
    static void Finish() => Play("enter Pickup", "wait 3", "exit Pickup", "enter Finish");

    [Fact]
    public void NextAndLastBrowseTheGarage()
    {
        Example.Start();
        Open(1);
        // From the first truck, Next shows Truck2, which is not bought, so Lock and Buy show
        // instead of Select.
        Play("click Next");
        Assert.True(Get("Truck2").activeSelf && Get("Specification2").activeSelf);
        Assert.False(Get("Truck1").activeSelf || Get("Specification1").activeSelf || Get("Select").activeSelf);
        Assert.True(Get("Lock").activeSelf && Get("Buy").activeSelf && Get("Last").activeSelf);

        Play("click Last");
        Assert.True(Get("Truck1").activeSelf && Get("Specification1").activeSelf && Get("Select").activeSelf);
        Assert.False(Get("Truck2").activeSelf || Get("Specification2").activeSelf);
        Assert.False(Get("Lock").activeSelf || Get("Buy").activeSelf || Get("Last").activeSelf);
    }

    [Fact]
    public void BuyingTakesThePriceOrSaysNotEnoughMoney()
    {
        Example.Start();
        // 2000 cash buys Truck2 at 500, leaving 1500; Truck4 at 3000 is then refused.
        PlayerPrefs.SetInt("TotalCash", 2000);
        Open(1);
        Play("click Next", "click Buy");
        Assert.Equal(1, PlayerPrefs.GetInt("Truck2"));
        Assert.Equal(1500, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal("1500", Get<Text>("Cash").text);
        Assert.True(Get("Select").activeSelf);
        Assert.False(Get("Buy").activeSelf || Get("Lock").activeSelf);

        Play("click Next", "click Next", "click Buy");
        Assert.Equal(0, PlayerPrefs.GetInt("Truck4"));
        Assert.Equal(1500, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal("1500", Get<Text>("Cash").text);
        // The warning reaches Center within 1.1 s and is back at Out after 2 s more.
        Play("wait 1.1");
        Assert.Equal(At("Center"), At("NotEnoughMoney"));
        Play("wait 2");
        Assert.Equal(At("Out"), At("NotEnoughMoney"));
    }

    [Fact]
    public void CashEqualToThePriceBuys()
    {
        Example.Start();
        // Cash equal to the price is enough: 500 - 500 leaves 0.
        PlayerPrefs.SetInt("TotalCash", 500);
        Open(1);
        Play("click Next", "click Buy");
        Assert.Equal(1, PlayerPrefs.GetInt("Truck2"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCash"));
    }

    [Fact]
    public void SelectSavesTheVehicleThatTheLevelShows()
    {
        Example.Start();
        // Marks Truck2 as bought, so Select is offered once Next shows it.
        PlayerPrefs.SetInt("Truck2", 1);
        Open(1);
        Play("click Next", "click Select");
        Assert.Equal(1, PlayerPrefs.GetInt("VehicleNo"));
        Open(3);
        Assert.True(Get("Truck2").activeSelf);
        Assert.False(Get("Truck1").activeSelf);
    }

    [Fact]
    public void LevelButtonsOpenUpToTheSavedMaxLevel()
    {
        Example.Start();
        // MaxLevel 2 opens buttons 1 to 3: button n is interactable while n <= MaxLevel + 1.
        PlayerPrefs.SetInt("MaxLevel", 2);
        Open(2);
        Assert.All(Enumerable.Range(1, 20), n => Assert.Equal(n <= 3, Get<Button>("Level" + n).interactable));
    }

    [Fact]
    public void MaxLevelTwentyOpensAllTwenty()
    {
        Example.Start();
        PlayerPrefs.SetInt("MaxLevel", 20);
        Open(2);
        Assert.All(Enumerable.Range(1, 20), n => Assert.True(Get<Button>("Level" + n).interactable));
    }

    [Fact]
    public void LockedOrHiddenButtonsDoNotClick()
    {
        Example.Start();
        Open(1);
        // Last is hidden on the first truck, so the click is refused and Truck1 stays.
        Play("click Last");
        Assert.True(Get("Truck1").activeSelf);

        Open(2);
        // With MaxLevel unset only Level1 is open, so clicking Level2 starts no load.
        Play("click Level2", "wait 1.1");
        Assert.Equal(2, Scene);
        Assert.False(Get("LoadingPanel").activeSelf);
    }

    [Fact]
    public void ALevelLoadsAfterTheLoadingBarAndRestartReloadsIt()
    {
        Example.Start();
        Open(2);
        Play("click Level1");
        Assert.True(Get("LoadingPanel").activeSelf && Get("Bar").activeSelf);
        // 0.9 s is 58 frames and the scene is still 2. After 0.2 s more (13 frames) the level has
        // loaded.
        Play("wait 0.9");
        Assert.Equal(2, Scene);
        Play("wait 0.2");
        Assert.Equal(3, Scene);

        var timer = Get("Timer");
        // Restart shows an interstitial and reloads the same scene with new objects, so Timer is a
        // different object.
        Assert.Contains("Adds: ShowAdmobInterstitialAd", Log("click Restart", "wait 1.1"));
        Assert.Equal(3, Scene);
        Assert.NotSame(timer, Get("Timer"));
    }

    [Fact]
    public void PanelsSlideToTheirPlaces()
    {
        Example.Start();
        Play("click ShowPanel", "click ShowPanelAtX", "wait 1.1");
        Assert.Equal(At("Center"), At("Panel"));
        Assert.Equal(At("Destination1"), At("PanelAtX"));

        Play("click DeActivatePanel", "click DeActivatePanelAtX", "wait 1.1");
        Assert.Equal(At("Out"), At("Panel"));
        Assert.Equal(At("Destination2"), At("PanelAtX"));
    }

    [Fact]
    public void PickupHoldsTheTruckAndOpensTheFinish()
    {
        Level();
        var controller = Get<RCC_CarControllerV3>("Truck1");
        // The controller stays off through 0.9 s on the pickup while the trash is taken, and is
        // back on by 1.1 s.
        Play("enter Pickup", "wait 0.3");
        Assert.False(controller.enabled);
        Play("wait 0.6");
        Assert.False(controller.enabled);
        Assert.False(Get("Trash").activeSelf);
        Play("wait 0.2");
        Assert.True(controller.enabled);

        Play("exit Pickup");
        Assert.True(Get("Finish").activeSelf);
        Assert.False(Get("Pickup").activeSelf);
    }

    [Fact]
    public void FinishSavesTheLevelAndPaysOut()
    {
        // Scene 5 is level 3 (build index minus 2), saved as LevelNo and MaxLevel. Cash of 500
        // plus the 1000 earning gives 1500.
        Level(5);
        PlayerPrefs.SetInt("TotalCash", 500);
        Finish();
        Play("wait 1.5");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(3, PlayerPrefs.GetInt("MaxLevel"));
        Assert.False(Get("Truck1Body").activeSelf);
        Assert.True(Get("AnimTruck1").activeSelf);
        Assert.Equal(At("Out"), At("LevelComplete"));

        // The complete panel comes in well after the level ends, with all three engine sounds
        // muted.
        Play("wait 3.6");
        var controller = Get<RCC_CarControllerV3>("Truck1");
        Assert.Equal(At("Center"), At("LevelComplete"));
        Assert.Equal(0, controller.engineSoundIdle.volume + controller.engineSoundOn.volume + controller.engineSoundOff.volume);
        Assert.Equal(1500, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Amount"));
        Assert.Equal("7", Get<Text>("CompleteTime").text);
    }

    [Fact]
    public void FinishingAnEarlierLevelKeepsMaxLevel()
    {
        Level(4);
        // A MaxLevel above the finished level is kept: level 2 is done and 5 stays.
        PlayerPrefs.SetInt("MaxLevel", 5);
        Finish();
        Play("wait 1.5");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(5, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void HitsWearTheHealthDownAndFailTheLevelOnce()
    {
        // The second truck, wrecked before any zone: the one that fails is held and muted.
        Level(truck: 1);
        var health = Get<Image>("HealthBar");
        // With health 100, a hit at speed 20 leaves the bar at 0.8.
        Play("hit 20");
        Assert.Equal(0.8f, health.fillAmount, 3);

        var log = Log("hit 50", "hit 40", "wait 1.1");
        // The failure shows Chartboost only once, although a further hit follows it.
        Assert.Single(log.Split('\n'), line => line == "Adds: ShowChartboost");
        var controller = Get<RCC_CarControllerV3>("Truck2");
        Assert.False(controller.enabled);
        Assert.Equal(0, controller.engineSoundIdle.volume + controller.engineSoundOn.volume + controller.engineSoundOff.volume);
        Assert.Equal(RigidbodyConstraints.FreezeAll, Get<Rigidbody>("Truck2").constraints);
        Assert.False(Get<Timer>("Timer").ChangeTime);
        Assert.Equal(At("Center"), At("LevelFailed"));
        // After the failure, another hit no longer changes the bar.
        float fill = health.fillAmount;
        Play("hit 30");
        Assert.Equal(fill, health.fillAmount);
    }

    [Fact]
    public void TheRingTurnsRedAndTheTimeRunsOut()
    {
        Level();
        var ring = Get<Image>("Ring");
        // The ring is still plain at 44.9 s and red by 45.1 s, while TimeOver waits at Out.
        Play("wait 44.9");
        Assert.Null(ring.overrideSprite);
        Play("wait 0.2");
        Assert.Equal("Red", ring.overrideSprite.name);
        Assert.Equal(At("Out"), At("TimeOver"));

        // About 16 s later the time-over panel is in and the view has moved to the animation
        // camera.
        Play("wait 16.1");
        Assert.Equal(At("Center"), At("TimeOver"));
        Assert.False(Get("DrivingCamera").activeSelf);
        Assert.True(Get("AnimationCamera").activeSelf);
    }

    [Fact]
    public void PauseHoldsTheTruckAndResumeLetsItGo()
    {
        // The second truck, paused before any zone.
        Level(truck: 1);
        var body = Get<Rigidbody>("Truck2");
        var controller = Get<RCC_CarControllerV3>("Truck2");
        // Velocity is set by hand, as a moving truck would have it; Pause brings it to zero.
        body.velocity = new Vector3(0, 0, 10);
        Play("click Pause", "wait 1.1");
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.True(Get("Transparent").activeSelf);
        Assert.Equal(At("Center"), At("PausePanel"));
        Assert.False(controller.enabled);

        Play("click Resume", "wait 1.1");
        // After Resume nothing holds the truck, so a velocity set again survives a frame.
        body.velocity = new Vector3(0, 0, 10);
        Engine.Frame();
        Assert.Equal(10, body.velocity.magnitude);
        Assert.False(Get("Transparent").activeSelf);
        Assert.Equal(At("Out"), At("PausePanel"));
        Assert.True(controller.enabled);
    }

    [Fact]
    public void ReleasingRReloadsTheLevel()
    {
        Level();
        // After the pickup the finish is active. Releasing R reloads scene 3, with pickup and
        // finish back as built.
        Play("enter Pickup", "wait 3", "exit Pickup", "key R", "wait 0.1");
        Assert.Equal(3, Scene);
        Assert.True(Get("Pickup").activeSelf);
        Assert.False(Get("Finish").activeSelf);
    }

    [Fact]
    public void GizmosDrawATranslucentRedCubePerBrakeZone()
    {
        Level();
        // One cube per brake zone, in Example's order, at the zone's position and with its
        // BoxCollider's size.
        Assert.Equal(new[]
        {
            "cube at (10, 0, 50) size (8, 4, 10) color RGBA(1, 0, 0, 0.25)",
            "cube at (-20, 0, 120) size (8, 4, 20) color RGBA(1, 0, 0, 0.25)",
        }, Log("gizmos").Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }
}
