using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// In-game UI: the fuel gauge that HPPlayer drives and the on-screen driving buttons.
/// </summary>
public class UIManager : MonoBehaviour {

	public Image GasInd, Gas;
	public Sprite LowGas, FullGas;
	public GameObject Buttons;

	public void ButtonsOff(bool s)
	{
		Buttons.SetActive(s);
	}

	// No ad SDK is in the project, so this goes straight back to the main menu.
	public void GoInterstitial()
	{
		SceneManager.LoadScene(0);
	}
}
