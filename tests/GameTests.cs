/*
 * xUnit tests build a small scene in code for each game script, run it with Object.Frame, and
 * raise contacts with SendMessage. They then check the positions, tags, fuel, money, input and
 * loaded scene index that the scripts leave behind. The constructor empties the scene and zeroes
 * the Vertical axis of both input managers before each test. The helpers make tagged objects at
 * height 0, inactive prefabs, roads, pickups, a spawner, the player's car with its UI, and traffic
 * cars, and each test puts these together.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Each test starts in an empty scene: the load clears it when the frame starts.
    public GameTests()
    {
        // Index -1 is no real scene, so a later check for -1 shows that no script has asked for a
        // load.
        SceneManager.LoadScene(-1);
        // A zero-length frame applies the load without moving time forward.
        Object.Frame(0);
        // Both axes live in static dictionaries that keep their values from test to test, so each
        // axis is reset here.
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        CnInputManager.SetAxis("Vertical", 0);
    }

    static GameObject Make(string name, string tag = "Untagged", float x = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    /// <summary>
    /// Inactive, so tag lookups skip it and only the copies that scripts make are counted.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Make(name, tag);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The road is turned about the world's up axis by the given number of degrees; the coin test
    /// uses 90 and -90 to lay roads along z.
    /// </summary>
    static void Road(float x, float z, float turn = 0)
    {
        var road = Make("Road", "Road", x, z);
        road.AddComponent<MeshCollider>();
        road.transform.Rotate(Vector3.up, turn, Space.World);
    }

    /// <summary>
    /// Unlike the example, the effects here get no Cleaner and the pickup gets no trigger collider;
    /// the tests send the touch themselves.
    /// </summary>
    static GameObject Pickup(string name, string tag)
    {
        var pickup = Prefab(name, tag);
        var moneyGas = pickup.AddComponent<MoneyGas>();
        moneyGas.MoneyExp = Prefab("MoneyExp", "Money_Exp");
        moneyGas.GasExp = Prefab("GasExp");
        return pickup;
    }

    // The spawner of the city, with three can points and a road.
    static SpownOdject Spawner()
    {
        // The spawner has three can points and one road at x 50 so that coins have somewhere to
        // go; tests that need player points add them.
        var s = Make("Spowner_Player").AddComponent<SpownOdject>();
        s.SpownGasolin = new[] { Make("G0", z: 5).transform, Make("G1", z: 6).transform, Make("G2", z: 7).transform };
        s.GasPref = Pickup("Can", "Gas");
        s.MoneyPref = Pickup("Coin", "Money");
        Road(50, 0);
        return s;
    }

    static GameObject Smoke()
    {
        var smoke = Make("Smoke");
        smoke.AddComponent<ParticleSystem>();
        return smoke;
    }

    // The player's car at the origin, with the UI and the follow camera it finds.
    static GameObject Car()
    {
        // HPPlayer needs the UI, the follow camera, the smoke and the explosion prefab that are
        // made here alongside the car.
        var ui = Make("UI").AddComponent<UIManager>();
        ui.GasInd = Make("GasInd").AddComponent<Image>();
        ui.Gas = Make("Gas").AddComponent<Image>();
        ui.LowGas = new Sprite();
        ui.FullGas = new Sprite();
        ui.Buttons = Make("Buttons");
        Make("FollowCam");
        var car = Make("Car", "Player");
        var hp = car.AddComponent<HPPlayer>();
        hp.Smoke = Smoke();
        hp.Explo = Prefab("Explo", "Explo");
        hp.BlowForce = 10;
        car.AddComponent<Collider>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<AudioSource>();
        car.AddComponent<WheelCollider>();
        car.AddComponent<CarController>();
        car.AddComponent<CarUserControl>();
        car.AddComponent<CarAudio>();
        return car;
    }

    /// <summary>
    /// MoveSpeed 4 moves a traffic car 2 units in each half-second frame, and it stops once it is
    /// within 5 units of its driver.
    /// </summary>
    static GoToDriver Traffic(GameObject driver, float x)
    {
        var npc = Make("Npc", "Npc_Car", x);
        npc.AddComponent<Rigidbody>();
        var go = npc.AddComponent<GoToDriver>();
        go.Driver = driver;
        go.Smoke = Smoke();
        go.MoveSpeed = 4;
        go.MinDistanceToDriver = 5;
        go.BlowForce = 10;
        return go;
    }

    /// <summary>
    /// One contact point, at the other object's position.
    /// </summary>
    static Collision Hit(GameObject other) =>
        new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = other.transform.position } } };

    [Fact]
    public void MainMenuTurnsTheScreenClosesThePanelAndLoadsTheCity()
    {
        // The orientation starts as Portrait so the switch to LandscapeLeft can be seen.
        Screen.orientation = ScreenOrientation.Portrait;
        var menu = Make("Menu");
        var anim = menu.AddComponent<Animator>();
        var manager = menu.AddComponent<MainMenuManager>();
        Object.Frame(0.5f);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        manager.PressPlay();
        Assert.True(anim.GetBool("isClose"));
        manager.PressNext();
        Assert.Equal(2, SceneManager.loadedIndex);
    }

    [Fact]
    public void TheChosenCarIsPlacedOnceAtASpawnPoint()
    {
        var spawner = Spawner();
        spawner.SpownPlayer = new[] { Make("P0", x: 10).transform, Make("P1", x: 20).transform };
        spawner.PlayerCar = new[] { Prefab("Car0", "Player"), Prefab("Car1", "Player") };
        // CarNumber 1 picks the second prefab, so the copy placed is named Car1(Clone).
        Global.CarNumber = 1;
        Object.Frame(0.5f);
        Object.Frame(0.5f);
        var cars = GameObject.FindGameObjectsWithTag("Player");
        Assert.Single(cars);
        Assert.Equal("Car1(Clone)", cars[0].name);
        Assert.Contains(cars[0].transform.position.x, new[] { 10f, 20f });
        // After the car is destroyed, two more frames must not place another car, which shows a
        // car is placed only once.
        Object.Destroy(cars[0]);
        Object.Frame(0.5f);
        Object.Frame(0.5f);
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
    }

    [Fact]
    public void FuelCansComeOneAtATimeNeverTwiceAtAPointAndFillTheTank()
    {
        Spawner();
        var car = Car();
        float last = -1;
        for (int n = 0; n < 20; n++)
        {
            // The loop waits up to 50 frames for a can, then runs one more frame to show that no
            // second can appears.
            for (int i = 0; i < 50 && GameObject.FindGameObjectWithTag("Gas") == null; i++) Object.Frame(0.5f);
            Object.Frame(0.5f);
            var can = Assert.Single(GameObject.FindGameObjectsWithTag("Gas"));
            // The old value of last is read before the assignment, so each can must stand at a
            // different point from the one before it.
            Assert.NotEqual(last, last = can.transform.position.z);
            Assert.Equal(0.017452f, can.transform.rotation.y, 4);
            HPPlayer.Gasoline = 60;
            can.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
            // 60 plus 100 gives 160 at once; the next frame cuts this back to 100.
            Assert.Equal(160, HPPlayer.Gasoline);
            Object.Frame(0.5f);
            Assert.Equal(100, HPPlayer.Gasoline);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Gas"));
            Assert.NotNull(GameObject.Find("GasExp(Clone)"));
        }

        // A city with a single can point still gets a can there each time.
        SceneManager.LoadScene(-1);
        Object.Frame(0);
        var single = Spawner();
        single.SpownGasolin = new[] { single.SpownGasolin[0] };
        // A collider on a Player-tagged object with no HPPlayer is enough for the can to be taken.
        var driver = Make("Car", "Player").AddComponent<Collider>();
        for (int n = 0; n < 2; n++)
        {
            Object.Frame(0.5f);
            Object.Frame(0.5f);
            Assert.Single(GameObject.FindGameObjectsWithTag("Gas")).SendMessage("OnTriggerEnter", driver);
        }
    }

    /// <summary>
    /// Returns the slot k from 0 to 8 where the coin is within 0.01 of start + step·k, or -1 if it
    /// is in none of them.
    /// </summary>
    static int Row(GameObject coin, Vector3 start, Vector3 step) =>
        Enumerable.Range(0, 9).FirstOrDefault(k => Vector3.Distance(coin.transform.position, start + step * k) < 0.01f, -1);

    [Fact]
    public void CoinsComeInRowsOnRoadsInTheBandsAndGoWhenTouched()
    {
        var spawner = Spawner();
        Road(0, 50, 90);
        Road(0, -180, -90);
        Road(400, 0);
        spawner.KolvoVbrosaDeneg = 1000;
        spawner.KolvoDenegInScene = 100000;
        var car = Make("Car", "Player").AddComponent<Collider>();
        // Frames of 61 seconds are used, up to 20 of them, until the first coin is found.
        for (int i = 0; i < 20 && GameObject.FindGameObjectWithTag("Money") == null; i++) Object.Frame(61);
        var coins = GameObject.FindGameObjectsWithTag("Money");
        var roads = new[] {
            (new Vector3(50, 1, 0), new Vector3(1.4f, 0, 0)), (new Vector3(0, 1, 50), new Vector3(0, 0, 1.4f)),
            (new Vector3(0, 1, -180), new Vector3(0, 0, -1.4f)), (new Vector3(400, 1, 0), new Vector3(1.4f, 0, 0)) };
        // For each road, lists the row slot of every coin lying on that road.
        var rows = roads.Select(r => coins.Select(c => Row(c, r.Item1, r.Item2)).Where(k => k >= 0).ToList()).ToList();
        // Each coin must lie on one road's row, with none left over.
        Assert.Equal(coins.Length, rows.Sum(r => r.Count));
        // Each road must hold slots 0 to 4 exactly: five coins 1.4 apart, starting one unit above
        // the road's centre, with the direction set per road.
        Assert.All(rows, r => Assert.Equal(new[] { 0, 1, 2, 3, 4 }, r.Distinct().OrderBy(k => k)));

        Global.Money = 0;
        // One coin is touched by the car and the other by a plain trigger collider; both must
        // disappear, and money must rise only into the 1 to 10 range.
        coins[0].SendMessage("OnTriggerEnter", car);
        var trigger = Make("Other").AddComponent<Collider>();
        trigger.isTrigger = true;
        coins[1].SendMessage("OnTriggerEnter", trigger);
        Object.Frame(0.5f);
        Assert.InRange(Global.Money, 1, 10);
        Assert.NotNull(GameObject.Find("MoneyExp(Clone)"));
        var left = GameObject.FindGameObjectsWithTag("Money");
        Assert.Equal(coins.Length - 2, left.Length);

        // With the limit equal to the coins already present, a 61-second frame adds none; raising
        // the limit by one lets more coins appear.
        spawner.KolvoDenegInScene = left.Length;
        Object.Frame(61);
        Assert.Equal(left.Length, GameObject.FindGameObjectsWithTag("Money").Length);
        spawner.KolvoDenegInScene = left.Length + 1;
        Object.Frame(61);
        Assert.True(GameObject.FindGameObjectsWithTag("Money").Length > left.Length);
    }

    [Fact]
    public void PickupEffectPlaysItsSoundAndGoesOneAndAHalfSecondsAfterItsFirstFrame()
    {
        var money = Make("MoneyExp", "Money_Exp").AddComponent<Cleaner>();
        var gas = Make("GasExp").AddComponent<Cleaner>();
        foreach (var c in new[] { money, gas })
        {
            c.MoneySoud = new AudioClip();
            c.GasSoud = new AudioClip();
        }
        // After one frame each effect has picked the clip that matches its tag.
        Object.Frame(0.5f);
        Assert.Same(money.MoneySoud, money.GetComponent<AudioSource>().clip);
        Assert.Same(gas.GasSoud, gas.GetComponent<AudioSource>().clip);
        Assert.True(gas.GetComponent<AudioSource>().isPlaying);
        Object.Frame(0.5f);
        // After three frames, 1 s after the first one, the effect is still there; the fourth
        // frame, at 1.5 s, removes it.
        Object.Frame(0.5f);
        Assert.NotNull(GameObject.Find("MoneyExp"));
        Object.Frame(0.5f);
        Assert.Null(GameObject.Find("MoneyExp"));
    }

    [Fact]
    public void ThrottleBurnsFuelTheGaugeWarnsAndAnEmptyTankEndsTheDrive()
    {
        Car();
        Make("Npc").AddComponent<WheelCollider>();
        var ui = Object.FindObjectOfType<UIManager>();
        CrossPlatformInputManager.SetAxis("Vertical", 0.2f);
        CnInputManager.SetAxis("Vertical", 0.2f);
        // An axis of 0.2 burns no fuel, -1 burns 0.5 in a half-second frame, and 1 burns 1.0,
        // which gives 100, 99.5 and 98.5.
        Object.Frame(0.5f);
        Assert.Equal(100, HPPlayer.Gasoline);
        Assert.Same(ui.FullGas, ui.GasInd.sprite);
        Assert.Equal(1, ui.Gas.color.g);
        CrossPlatformInputManager.SetAxis("Vertical", -1);
        CnInputManager.SetAxis("Vertical", -1);
        Object.Frame(0.5f);
        Assert.Equal(99.5f, HPPlayer.Gasoline);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        CnInputManager.SetAxis("Vertical", 1);
        Object.Frame(0.5f);
        Assert.Equal(98.5f, HPPlayer.Gasoline);

        // At 14 the gauge shows LowGas, and the red tint changes between two quarter-second frames
        // while no scene is loaded.
        HPPlayer.Gasoline = 14;
        CnInputManager.SetAxis("Vertical", 0);
        Object.Frame(0.25f);
        Assert.Same(ui.LowGas, ui.GasInd.sprite);
        var tint = ui.Gas.color;
        Object.Frame(0.25f);
        Assert.Equal(1, tint.r);
        Assert.InRange(tint.g, 0, 0.99f);
        Assert.NotEqual(tint.g, ui.Gas.color.g);
        Assert.Equal(-1, SceneManager.loadedIndex);

        // 0.25 runs out within a half-second frame, so the wheels and buttons go and the menu
        // loads in that same frame.
        HPPlayer.Gasoline = 0.25f;
        Object.Frame(0.5f);
        Assert.Empty(Object.FindObjectsOfType<WheelCollider>());
        Assert.False(ui.Buttons.activeSelf);
        Assert.Equal(0, SceneManager.loadedIndex);
    }

    [Fact]
    public void HittingTrafficStopsItBlowsUpTheCarAndGoesToTheMenuASecondLater()
    {
        var car = Car();
        var npc = Traffic(car, 20);
        Make("MainCamera");
        Object.Frame(0.5f);
        car.SendMessage("OnCollisionEnter", Hit(npc.gameObject));
        // The wreck touching more traffic or a hazard blows up no more.
        car.SendMessage("OnCollisionEnter", Hit(Traffic(car, 30).gameObject));
        car.SendMessage("OnCollisionEnter", Hit(Make("Rock", "Danger_Obj")));
        Object.Frame(0.5f);
        var x = npc.transform.position.x;
        Assert.True(npc.Smoke.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(car.GetComponent<HPPlayer>().Smoke.GetComponent<ParticleSystem>().isPlaying);
        Assert.Single(GameObject.FindGameObjectsWithTag("Explo"));
        Assert.Null(GameObject.Find("MainCamera"));
        Assert.Null(car.GetComponent<CarController>());
        Assert.Null(car.GetComponent<CarUserControl>());
        Assert.Null(car.GetComponent<CarAudio>());
        Assert.True(npc.GetComponent<Rigidbody>().force.y > 0);
        Assert.True(car.GetComponent<Rigidbody>().force.y > 0);
        Assert.False(Object.FindObjectOfType<UIManager>().Buttons.activeSelf);
        Assert.Equal(-1, SceneManager.loadedIndex);
        // The traffic car does not move in this frame, and the menu loads here, two half-second
        // frames after the crash.
        Object.Frame(0.5f);
        Assert.Equal(x, npc.transform.position.x);
        Assert.Equal(0, SceneManager.loadedIndex);
    }

    [Fact]
    public void AHazardTearsTheCarDownOnce()
    {
        var car = Car();
        var hazard = Make("Rock", "Danger_Obj");
        Object.Frame(0.5f);
        car.SendMessage("OnCollisionEnter", Hit(hazard));
        car.SendMessage("OnCollisionEnter", Hit(hazard));
        Object.Frame(0.5f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Explo"));
        Assert.Empty(Object.FindObjectsOfType<WheelCollider>());
        Assert.Null(car.GetComponent<CarController>());
        // The car must have only one AudioSource, and it must be playing.
        Assert.True(Assert.Single(car.GetComponents<AudioSource>()).isPlaying);
        Object.Frame(0.5f);
        Assert.Equal(0, SceneManager.loadedIndex);
    }

    [Fact]
    public void FollowCameraTakesTheMainCameraPlaceAndTurnsToTheCar()
    {
        var car = Car();
        var main = Make("MainCamera", x: -10);
        var follow = GameObject.Find("FollowCam").transform;
        Object.Frame(0.5f);
        Assert.Equal(main.transform.position, follow.position);
        // The follow camera takes the place of the main camera at x -10 and looks along +x toward
        // the car at the origin.
        Assert.Equal(0.7071f, follow.rotation.y, 4);
        Object.Destroy(main);
        car.transform.position = new Vector3(-10, 0, 10);
        Object.Frame(0.5f);
        Object.Frame(0.5f);
        // Once the main camera is gone the follow camera stays where it was and turns to face the
        // car, which is now along +z.
        Assert.Equal(new Vector3(-10, 0, 0), follow.position);
        Assert.Equal(0, follow.rotation.y, 4);
    }

    [Fact]
    public void TrafficClosesInStandsNearItsDriverAndGoesOnWhenTheDriverMovesOff()
    {
        var driver = Make("Driver", x: 20);
        var moving = Traffic(driver, 0);
        var parked = Traffic(driver, 0);
        // A static traffic car must not move at all.
        parked.isStatic = true;
        for (int i = 0; i < 10; i++) Object.Frame(0.5f);
        // At 2 units a frame the moving car stops at 16, the first point within 5 units of the
        // driver at 20.
        Assert.Equal(16, moving.transform.position.x);
        driver.transform.position = new Vector3(40, 0, 0);
        Object.Frame(0.5f);
        Object.Frame(0.5f);
        Assert.Equal(18, moving.transform.position.x);
        Assert.Equal(0, parked.transform.position.x);
    }

    [Fact]
    public void PaceObjectLoopsItsWaypointsAtTheCarHeightAndWaitsForTheCar()
    {
        var car = Make("Car");
        car.transform.position = new Vector3(0, 3, 0);
        var pace = Make("Pace").AddComponent<StopDriver>();
        pace.WayPoints = new[] { Make("W0").transform, Make("W1", x: 2).transform };
        pace.speed = 4;
        pace.MaxDistanceToCar = 10;
        pace.CarFollow = car.transform;
        // At speed 4 the pace object covers 2 units a frame, at the car's height of 3, going from
        // W1 back to W0 in turn.
        for (int i = 0; i < 3; i++) Object.Frame(0.5f);
        Assert.Equal(new Vector3(2, 3, 0), pace.transform.position);
        Object.Frame(0.5f);
        Assert.Equal(new Vector3(0, 3, 0), pace.transform.position);
        // With the car 100 away, beyond MaxDistanceToCar, the pace object must end up at W1 after
        // two more frames.
        car.transform.position = new Vector3(100, 3, 0);
        Object.Frame(0.5f);
        Object.Frame(0.5f);
        Assert.Equal(new Vector3(2, 3, 0), pace.transform.position);
    }
}
