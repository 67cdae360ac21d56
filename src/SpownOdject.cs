/*
 * Puts the selected car at a random spawn point when no Player exists, keeps one gas can on the
 * map and scatters coins along roads. Each static Go flag is a pending request that Update carries
 * out and then clears. MoneyGas sets GoSpownGas after a can is collected. Every 60 s the coins are
 * counted, and a new batch is requested if fewer than KolvoDenegInScene remain. A batch shares
 * KolvoSpowMoneyPoint attempts among three distance bands around the Spowner_Player object.
 */
using UnityEngine;

public class SpownOdject : MonoBehaviour {

	public Transform[] SpownPlayer;
	public Transform[] SpownGasolin;
	public GameObject[] PlayerCar;
	public GameObject GasPref;
	public GameObject MoneyPref;
	public static bool GoSpown;
	public static bool GoSpownGas;
	public static bool GoSpownMoney = true;
	int NumbSpown;
	int NSpownGas;
	/// <summary>
	/// Starts at 0, so with two or more points the first can never goes to index 0.
	/// </summary>
	int Last_NSpownGas;
	float TimerSpowMoney;
	public int KolvoSpowMoneyPoint;
	public int KolvoDenegInScene;
	public int KolvoVbrosaDeneg;
	public GameObject Lineika;

	void Awake () {
		
	}

	void Start ()
	{ 
		GoSpown = true;
		GoSpownGas = true;
		GoSpownMoney = true;
		// The first batch uses 101 attempts; each 60 s check replaces this with KolvoVbrosaDeneg.
		KolvoSpowMoneyPoint = 101;
	}

	void Update ()
	{

		if(GoSpown && GameObject.FindGameObjectWithTag("Player") == null){
			NumbSpown = Random.Range(0,SpownPlayer.Length);
			// Global.CarNumber must be a valid index into PlayerCar.
			Instantiate(PlayerCar[Global.CarNumber],  SpownPlayer[NumbSpown].position, SpownPlayer[NumbSpown].rotation);
			GoSpown = false;
		}

		if(GoSpownGas && GameObject.FindGameObjectWithTag("Gas") == null)
			{
				NSpownGas = Random.Range(0,SpownGasolin.Length);
				// Picks again if the point matches the last one, unless it is the only point. The
				// return also skips the money logic for this frame.
				if(NSpownGas != Last_NSpownGas || SpownGasolin.Length == 1)
					{
						Instantiate(GasPref,  SpownGasolin[NSpownGas].position, SpownGasolin[NSpownGas].rotation);
						GoSpownGas = false;
						Last_NSpownGas = NSpownGas;
					} else return;
			}

		// The timer runs regardless of the flag; at 60 s it resets to 0 whether or not a batch is
		// requested.
		TimerSpowMoney += Time.deltaTime;
		if(TimerSpowMoney > 60)
		{
			KolvoSpowMoneyPoint = KolvoVbrosaDeneg;
			GameObject[] Money1 = GameObject.FindGameObjectsWithTag("Money");
			Debug.Log("Dengi = " + Money1.Length + "шт.");
			if(Money1.Length < KolvoDenegInScene){GoSpownMoney = true;}
			TimerSpowMoney = 0;
		}

		if(GoSpownMoney){

			// Casts truncate: 101 attempts give 15, 35 and 55, or 105 in all. Each attempt yields
			// coins only if the random road falls inside its band.
			int GoGoal1 = (int)(KolvoSpowMoneyPoint * 0.15f);
			int GoGoal2 = (int)(KolvoSpowMoneyPoint * 0.35f);
			int GoGoal3 = (int)(KolvoSpowMoneyPoint * 0.55f);

				for(int i = 0; i < GoGoal1; i++)
				{
					// Needs at least one Road-tagged object, and each one needs a MeshCollider;
					// coins sit 1 unit above the centre of its bounds.
					GameObject[] Roads = GameObject.FindGameObjectsWithTag("Road");
					int N_Road = Random.Range(0, Roads.Length);
					Vector3 SpowPoint = new Vector3(
					Roads[N_Road].GetComponent<MeshCollider>().bounds.center.x,
					Roads[N_Road].GetComponent<MeshCollider>().bounds.center.y + 1,
					Roads[N_Road].GetComponent<MeshCollider>().bounds.center.z);
	
					float dist = Vector3.Distance(SpowPoint, GameObject.Find("Spowner_Player").transform.position);
					// Near band; a road at 130.5 would also pass the middle band's test.
					if(dist > 0 && dist < 131)
					{
						Instantiate(MoneyPref,SpowPoint, Quaternion.identity);
						Quaternion RoadRot = Roads[N_Road].transform.rotation;
						// Random.Range(2,5) adds 2 to 4 coins in a row 1.4 apart. With 3 coins,
						// the offsets are 1.4, 2.8 and 4.2.
						int NumbMone = Random.Range(2,5);
						for(int Kot = 0; Kot < NumbMone; Kot++)
						{

							// The raw quaternion y is near ±0.707 for a yaw of about ±90 degrees.
							// Such roads get a row along +z or -z, and any other road gets one
							// along +x.
							if(RoadRot.y > 0.7f && RoadRot.y < 0.8f){Instantiate(MoneyPref,SpowPoint + new Vector3(0,0,1.4f) * (Kot+1), Quaternion.identity);}
								else
							if(RoadRot.y < -0.7f && RoadRot.y > -0.8f){Instantiate(MoneyPref,SpowPoint + new Vector3(0,0,-1.4f) * (Kot+1), Quaternion.identity);}
								else
									Instantiate(MoneyPref,SpowPoint + new Vector3(1.4f,0,0) * (Kot+1), Quaternion.identity);
						}
						
					}
			}

			for(int i = 0; i < GoGoal2; i++)
				{
					GameObject[] Roads2 = GameObject.FindGameObjectsWithTag("Road");
					int N_Road2 = Random.Range(0, Roads2.Length);
					Vector3 SpowPoint2 = new Vector3(
					Roads2[N_Road2].GetComponent<MeshCollider>().bounds.center.x,
					Roads2[N_Road2].GetComponent<MeshCollider>().bounds.center.y + 1,
					Roads2[N_Road2].GetComponent<MeshCollider>().bounds.center.z);
	
				float dist2 = Vector3.Distance(SpowPoint2, GameObject.Find("Spowner_Player").transform.position);
				if(dist2 > 130 && dist2 < 251)
				{
						Instantiate(MoneyPref,SpowPoint2, Quaternion.identity);
						Quaternion RoadRot2 = Roads2[N_Road2].transform.rotation;
						int NumbMone2 = Random.Range(2,5);
						for(int Kot = 0; Kot < NumbMone2; Kot++)
						{

							if(RoadRot2.y > 0.7f && RoadRot2.y < 0.8f){Instantiate(MoneyPref,SpowPoint2 + new Vector3(0,0,1.4f) * (Kot+1), Quaternion.identity);}
								else
							if(RoadRot2.y < -0.7f && RoadRot2.y > -0.8f){Instantiate(MoneyPref,SpowPoint2 + new Vector3(0,0,-1.4f) * (Kot+1), Quaternion.identity);}
								else
									Instantiate(MoneyPref,SpowPoint2 + new Vector3(1.4f,0,0) * (Kot+1), Quaternion.identity);
						}
						
					}
			}

			for(int i = 0; i < GoGoal3; i++)
			{
				GameObject[] Roads3 = GameObject.FindGameObjectsWithTag("Road");
				int N_Road3 = Random.Range(0, Roads3.Length);
				Vector3 SpowPoint3 = new Vector3(
				Roads3[N_Road3].GetComponent<MeshCollider>().bounds.center.x,
				Roads3[N_Road3].GetComponent<MeshCollider>().bounds.center.y + 1,
				Roads3[N_Road3].GetComponent<MeshCollider>().bounds.center.z);
				
				float dist3 = Vector3.Distance(SpowPoint3, GameObject.Find("Spowner_Player").transform.position);
				// Far band with no upper limit.
				if(dist3 > 250)
				{
						Instantiate(MoneyPref,SpowPoint3, Quaternion.identity);
						Quaternion RoadRot3 = Roads3[N_Road3].transform.rotation;
						int NumbMone3 = Random.Range(2,5);
						for(int Kot = 0; Kot < NumbMone3; Kot++)
						{

							if(RoadRot3.y > 0.7f && RoadRot3.y < 0.8f){Instantiate(MoneyPref,SpowPoint3 + new Vector3(0,0,1.4f) * (Kot+1), Quaternion.identity);}
								else
							if(RoadRot3.y < -0.7f && RoadRot3.y > -0.8f){Instantiate(MoneyPref,SpowPoint3 + new Vector3(0,0,-1.4f) * (Kot+1), Quaternion.identity);}
								else
									Instantiate(MoneyPref,SpowPoint3 + new Vector3(1.4f,0,0) * (Kot+1), Quaternion.identity);
						}
						
					}	
			}
			// Cleared after one batch; only the 60 s check sets it again.
			GoSpownMoney = false;
		}
	}
}
