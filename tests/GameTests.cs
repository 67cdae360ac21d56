using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Each test starts in an empty scene: the load clears it when the frame starts.
    public GameTests()
    {
        SceneManager.LoadScene(-1);
        Object.Frame(0);
    }

    static GameObject Make(string name, string tag = "Untagged", float x = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Make(name, tag);
        g.SetActive(false);
        return g;
    }

    static void Road(float x, float z, float turn = 0)
    {
        var road = Make("Road", "Road", x, z);
        road.AddComponent<MeshCollider>();
        road.transform.Rotate(Vector3.up, turn, Space.World);
    }

    // The spawner of the city, with three can points and a road.
    static SpownOdject Spawner()
    {
        var s = Make("Spowner_Player").AddComponent<SpownOdject>();
        s.SpownGasolin = new[] { Make("G0", z: 5).transform, Make("G1", z: 6).transform, Make("G2", z: 7).transform };
        s.GasPref = Prefab("Can", "Gas");
        s.MoneyPref = Prefab("Coin", "Money");
        Road(50, 0);
        return s;
    }

    [Fact]
    public void MainMenuTurnsTheScreenClosesThePanelAndLoadsTheCity()
    {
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
        Global.CarNumber = 1;
        Object.Frame(0.5f);
        Object.Frame(0.5f);
        var cars = GameObject.FindGameObjectsWithTag("Player");
        Assert.Single(cars);
        Assert.Equal("Car1(Clone)", cars[0].name);
        Assert.Contains(cars[0].transform.position.x, new[] { 10f, 20f });
    }
}
