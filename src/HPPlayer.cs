/*
 * Tracks one fuel level shared by every script through static fields, drains it while vertical
 * input is held, and drives the fuel gauge on the UIManager each frame. Running dry, or hitting an
 * object tagged Npc_Car or Danger_Obj, ends the run. The crash path strips the car's driving and
 * audio components, plays an explosion, pushes bodies upward and calls GoMenu a second later.
 * GoBang lets that teardown happen only once. MoneyGas refills Gasoline, and Awake resets it to
 * MaxGasoline.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using CnControls;

public class HPPlayer : MonoBehaviour {

	public int Price = 100;
	public static float Gasoline;
	public static float MaxGasoline = 100;
	float BangTimer;
	bool GoBang;
	public bool isBuyed;
	public float BlowForce;
	public GameObject Explo;
	public GameObject Smoke; 
	GameObject FollowCamera;
	bool GoFollowCam;
	public AudioClip ExplosionClip;
	AudioSource ExplosionSource;
	/// <summary>
	/// Green and blue channel of the gauge tint while fuel is low; Plus says whether it is rising
	/// or falling.
	/// </summary>
	private float r = 1;
	private bool Plus;
	private UIManager Menu;

	void Awake () {
		Menu = FindObjectOfType<UIManager>();
		// Smoke stays off until a crash starts it.
		Smoke.GetComponent<ParticleSystem>().Stop();
		Gasoline = MaxGasoline;
	}

	void Start () {
		FollowCamera = GameObject.Find("FollowCam");
		GoBang = true;
	}

	void Update () {
		// A gas pickup adds a whole MaxGasoline, so the level is clamped here.
		if(Gasoline > MaxGasoline){Gasoline = MaxGasoline;}

		// With MaxGasoline at 100, the low state starts below 15.
		if(Gasoline < MaxGasoline * 0.15f)
		{
			Menu.GasInd.sprite = Menu.LowGas;

			// At 1.5 per second, r falls from 1 to about 0 in roughly 0.66 s, so one
			// white-red-white pulse takes about 1.3 s.
			if(!Plus){r -= Time.deltaTime * 1.5f; if(r < 0.01f){Plus = true;}}
			if(Plus){r += Time.deltaTime * 1.5f; if(r > 0.99f){Plus = false;}}

			Menu.Gas.color = new Color(1,r,r,1);
		}
			else
		{
			Menu.GasInd.sprite = Menu.FullGas;
			Menu.Gas.color = new Color(1,1,1,1);
		}


		// Empty tank removes every WheelCollider in the scene, not only this car's, and leaves the
		// run at once.
		if(Gasoline < 0){
			Gasoline = 0;
			WheelCollider[] allworld = GameObject.FindObjectsOfType<WheelCollider>();
			foreach (var Obj in allworld)
			{
			    Destroy(Obj);
			}
			Menu.ButtonsOff(false);
			GoMenu();
		}

		// After a crash destroys MainCamera, FollowCam stops moving but still turns to face the
		// Player.
		if(GameObject.Find("MainCamera")!= null){
			FollowCamera.transform.position = GameObject.Find("MainCamera").GetComponent<Transform>().position;
		}

		FollowCamera.transform.LookAt(GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position);
	}

	void FixedUpdate()
	{
		// In FixedUpdate, Time.deltaTime is the fixed step, so each input source drains 1 unit per
		// second. A full tank of 100 lasts 100 s, or 50 s when both sources exceed 0.2. Only the
		// Cn axis also drains in reverse.
		var crossPlatformVertical = CrossPlatformInputManager.GetAxis("Vertical");
		if (crossPlatformVertical > 0.2f)
		{
			HPPlayer.Gasoline -= Time.deltaTime;
		}

		var cnVertical = CnInputManager.GetAxis("Vertical");
		if (cnVertical > 0.2f || cnVertical < -0.2f)
		{
			HPPlayer.Gasoline -= Time.deltaTime;
		}
	}

	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.CompareTag("Npc_Car") && GoBang)
		{
			collision.gameObject.GetComponent<GoToDriver>().CarStop(true);

			WheelCollider[] allworld = GameObject.FindObjectsOfType<WheelCollider>();
			foreach (var Obj in allworld)
			{
			    Destroy(Obj);
			}
			// Engine sounds are removed before a fresh source is added for the explosion.
			AudioSource[] audios = GetComponents<AudioSource>();
			foreach (var audio in audios)
			{
			    Destroy(audio);
			}

			ExplosionSource = ExplosionAudio(ExplosionClip);
			Destroy(GameObject.Find("MainCamera"));
			Destroy(gameObject.GetComponent<CarUserControl>());
			Destroy(gameObject.GetComponent<CarAudio>());
			Destroy(gameObject.GetComponent<CarController>());
			Instantiate(Explo, collision.contacts[0].point, Quaternion.identity);
			// The other car is pushed up by its own GoToDriver.BlowForce at this car's position,
			// and this car by BlowForce at the other car's position.
			collision.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * collision.gameObject.GetComponent<GoToDriver>().BlowForce,transform.position);
			GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * BlowForce,collision.gameObject.transform.position);
			GoBang = false;
			Smoke.GetComponent<ParticleSystem>().Play();
			// Invoke finds the method by its string name, so the name must match GoMenu.
			Invoke("GoMenu",1);
			Menu.ButtonsOff(false);
		}

		if (collision.gameObject.CompareTag("Danger_Obj") && GoBang)
		{
			AudioSource[] audios = GetComponents<AudioSource>();
			foreach (var audio in audios)
			{
			    Destroy(audio);
			}
			WheelCollider[] allworld = GameObject.FindObjectsOfType<WheelCollider>();
			foreach (var Obj in allworld)
			{
			    Destroy(Obj);
			}

			ExplosionSource = ExplosionAudio(ExplosionClip);
			Destroy(GameObject.Find("MainCamera"));
			Destroy(gameObject.GetComponent<CarUserControl>());
			Destroy(gameObject.GetComponent<CarAudio>());
			Destroy(gameObject.GetComponent<CarController>());
			Instantiate(Explo, collision.contacts[0].point, Quaternion.identity);
			GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * BlowForce,collision.gameObject.transform.position);
			// Clearing GoBang stops later traffic or hazard contacts from repeating the teardown.
			GoBang = false;
			Smoke.GetComponent<ParticleSystem>().Play();
			Invoke("GoMenu",1);
			Menu.ButtonsOff(false);
		}
	}

	/// <summary>
	/// Each call adds a new AudioSource to this object and starts the clip on it.
	/// </summary>
	AudioSource ExplosionAudio(AudioClip clip)
	{
		AudioSource _audio = this.gameObject.AddComponent<AudioSource>();
		_audio.clip = clip;
		_audio.Play();
		return _audio;
	}

	void GoMenu()
	{
	Menu.GoInterstitial();
	}
}
