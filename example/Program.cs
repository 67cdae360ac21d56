// The start: does Unity's part for the game's scripts, and no more. It builds in code the objects that
// the menu and the city scenes hold (prefabs are inactive objects, art and sounds empty placeholders),
// runs frames, raises the contacts that the physics would, and prints what the scripts did.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;

// Make places every object at height 0; a prefab object starts inactive, so tag lookups such as
// the wait loop further down do not find it, and only the copies the scripts make are found.
void Say(string text) => System.Console.WriteLine(text);

GameObject Make(string name, string tag = "Untagged", float x = 0, float z = 0, bool prefab = false)
{
    var g = new GameObject(name) { tag = tag };
    g.transform.position = new Vector3(x, 0, z);
    g.SetActive(!prefab);
    return g;
}

// Builds an inactive pickup with a MoneyGas and a trigger collider; both effect objects get both
// sounds, so each Cleaner has a clip whichever one it picks.
GameObject Pickup(string name, string tag)
{
    var pickup = Make(name, tag, prefab: true);
    var moneyGas = pickup.AddComponent<MoneyGas>();
    // The array initializer assigns each effect prefab to MoneyGas and also hands it to the loop,
    // so both effects get the same setup.
    foreach (var exp in new[] { moneyGas.MoneyExp = Make("MoneyExp", "Money_Exp", prefab: true), moneyGas.GasExp = Make("GasExp", prefab: true) })
    {
        var cleaner = exp.AddComponent<Cleaner>();
        cleaner.MoneySoud = new AudioClip();
        cleaner.GasSoud = new AudioClip();
    }
    pickup.AddComponent<Collider>().isTrigger = true;
    return pickup;
}

// The particle system is there so that isPlaying can be read for the traffic car after the crash.
GameObject Smoke(string name)
{
    var smoke = Make(name);
    smoke.AddComponent<ParticleSystem>();
    return smoke;
}

// The main menu, build index 0.
var menu = Make("MainMenu");
// The Animator is read back after PressPlay for its isClose flag.
var anim = menu.AddComponent<Animator>();
var menuManager = menu.AddComponent<MainMenuManager>();
// One half-second frame lets the menu start before any button is pressed, since the orientation
// change happens in that frame.
Object.Frame(0.5f);
menuManager.PressPlay();
menuManager.PressCity();
menuManager.PressNext();
Say($"Menu: orientation {Screen.orientation}, isClose {anim.GetBool("isClose")}, Next loads scene {SceneManager.loadedIndex}");
// The menu objects are cleared when this frame starts, so the city below is built in an empty
// scene.
Object.Frame(0.5f);

// The city, build index 2.
var ui = Make("UI").AddComponent<UIManager>();
ui.GasInd = Make("GasInd").AddComponent<Image>();
ui.Gas = Make("Gas").AddComponent<Image>();
ui.LowGas = new Sprite { name = "LowGas" };
ui.FullGas = new Sprite { name = "FullGas" };
ui.Buttons = Make("Buttons");
Make("FollowCam");
Make("MainCamera", z: -5);

// This inactive car is only the template; the spawner places an active copy, and that copy is the
// one the Player tag finds later.
var car = Make("Car", "Player", prefab: true);
var hp = car.AddComponent<HPPlayer>();
hp.Smoke = Smoke("CarSmoke");
hp.Explo = Make("Explo", prefab: true);
hp.ExplosionClip = new AudioClip();
hp.BlowForce = 500;
car.AddComponent<Collider>();
car.AddComponent<Rigidbody>();
car.AddComponent<AudioSource>();
car.AddComponent<CarController>();
car.AddComponent<CarUserControl>();
car.AddComponent<CarAudio>();
// Four wheel colliders, which the crash and empty-tank cases are expected to remove.
for (int i = 0; i < 4; i++) car.AddComponent<WheelCollider>();

var spawner = Make("Spowner_Player").AddComponent<SpownOdject>();
spawner.SpownPlayer = new[] { Make("PlayerPoint0", x: 10).transform, Make("PlayerPoint1", x: -10).transform };
spawner.PlayerCar = new[] { car };
spawner.SpownGasolin = new[] { Make("GasPoint0", z: 20).transform, Make("GasPoint1", z: 30).transform, Make("GasPoint2", z: 40).transform };
spawner.GasPref = Pickup("GasCan", "Gas");
spawner.MoneyPref = Pickup("Coin", "Money");
spawner.KolvoDenegInScene = 50;
spawner.KolvoVbrosaDeneg = 60;
// Each distance gets one road along x and one road turned 90 degrees so that it runs along z, for
// six roads on which coins can be laid.
foreach (var d in new[] { 60f, 200f, 400f })
{
    Make("Road", "Road", x: d).AddComponent<MeshCollider>();
    var turned = Make("Road", "Road", z: d);
    turned.AddComponent<MeshCollider>();
    turned.transform.Rotate(Vector3.up, 90, Space.World);
}

while (GameObject.FindGameObjectWithTag("Gas") == null) Object.Frame(0.5f);
var player = GameObject.FindGameObjectWithTag("Player");
Say($"City: car placed at x {player.transform.position.x}, fuel can at z {GameObject.FindGameObjectWithTag("Gas").transform.position.z}, "
    + $"{GameObject.FindGameObjectsWithTag("Money").Length} coins placed");

var traffic = Make("TrafficCar", "Npc_Car", x: 80, z: 80);
var driver = traffic.AddComponent<GoToDriver>();
driver.Driver = player;
driver.Smoke = Smoke("TrafficSmoke");
driver.MoveSpeed = 10;
driver.rotationSpeed = 1;
driver.MinDistanceToDriver = 8;
driver.BlowForce = 300;
traffic.AddComponent<Rigidbody>();
var pace = Make("PaceObject").AddComponent<StopDriver>();
pace.WayPoints = new[] { Make("Way0", x: 20).transform, Make("Way1", x: 20, z: 20).transform, Make("Way2", z: 20).transform };
pace.speed = 5;
pace.MaxDistanceToCar = 50;
pace.CarFollow = player.transform;

// The axis stays at full throttle for the rest of the run, so fuel burns in every frame from here
// on.
CrossPlatformInputManager.SetAxis("Vertical", 1);
Object.Frame(0.5f);
// The physics would send the car's collider to the coin when they touch, so this call does the
// same.
GameObject.FindGameObjectWithTag("Money").SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
Object.Frame(0.5f);
Say($"Coin picked up: money {Global.Money}");

// 172 frames of 0.5 s add 86 s to the 1 s already run since the throttle, which gives the 87 s in
// the next message.
for (int i = 0; i < 172; i++) Object.Frame(0.5f);
Say($"After 87 s of throttle: fuel {HPPlayer.Gasoline:0.0}, gauge {ui.GasInd.sprite.name}, colour g {ui.Gas.color.g:0.00}");
// The can adds its fuel when it is touched, and the next frame caps the total, so the two prints
// that follow can differ.
GameObject.FindGameObjectWithTag("Gas").SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
Say($"Fuel can picked up: fuel {HPPlayer.Gasoline:0.0}");
Object.Frame(0.5f);
Say($"Next frame: fuel {HPPlayer.Gasoline:0.0}, gauge {ui.GasInd.sprite.name}, colour g {ui.Gas.color.g:0.00}");
Say($"Traffic car {Vector3.Distance(traffic.transform.position, player.transform.position):0.0} from the car, pace object at x {pace.transform.position.x:0.0} z {pace.transform.position.z:0.0}");

// The contact point is the traffic car's own position, which serves as the point of impact.
player.SendMessage("OnCollisionEnter", new Collision { gameObject = traffic, contacts = new[] { new ContactPoint { point = traffic.transform.position } } });
Object.Frame(0.5f);
Say($"Crash: explosion {GameObject.Find("Explo(Clone)") != null}, traffic car smoking {driver.Smoke.GetComponent<ParticleSystem>().isPlaying}, "
    + $"main camera {(GameObject.Find("MainCamera") == null ? "gone" : "still there")}, buttons on {ui.Buttons.activeSelf}, scene {SceneManager.loadedIndex}");
// This is the second half-second frame after the crash, so 1 s has passed and the menu's index
// should now be loaded.
Object.Frame(0.5f);
Say($"1 s after the crash: scene {SceneManager.loadedIndex} loaded (the menu)");
