/*
 * A spinning pickup: when the Player touches it, a Money-tagged one adds coins and a Gas-tagged
 * one fills the tank and asks SpownOdject for a new can.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyGas : MonoBehaviour {

	public GameObject MoneyExp;
	public GameObject GasExp;

	void Start () {
		
	}

	void Update () {
		transform.Rotate (Vector3.up, 2f, Space.World);
	}

	void OnTriggerEnter (Collider col) {
		if(col.CompareTag("Player") && CompareTag("Money"))
		{
			Instantiate(MoneyExp,transform.position, Quaternion.identity);
			// Random.Range on ints excludes the upper bound, so 1 to 10 coins.
			Global.Money += Random.Range(1,11);
			Destroy(gameObject);
		}

		if(col.CompareTag("Player") && CompareTag("Gas"))
		{
			Instantiate(GasExp,transform.position, Quaternion.identity);
			HPPlayer.Gasoline += HPPlayer.MaxGasoline;
			Destroy(gameObject);
			SpownOdject.GoSpownGas = true;
		}

		// A Money pickup that overlaps any trigger collider removes itself.
		if(col.isTrigger && CompareTag("Money")){
			Destroy(gameObject);
			Debug.Log("Деньги пересеклись!!!");
		}
	}
}
