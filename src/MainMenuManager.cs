/*
 * Locks the screen to landscape-left on wake, sets the Animator's isClose flag when Play is
 * pressed, and loads the scene at build index 2 when Next is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using UnityEngineInternal;

public class MainMenuManager : MonoBehaviour {

	Animator anim;

	void Awake()
	{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	void Start () 
	{
		anim = GetComponent <Animator>();
	}

	void Update () 
	{
		
	}

	public void PressPlay () 
	{
		anim.SetBool("isClose", true);
	}

	public void PressNext()
	{
		SceneManager.LoadScene(2);
	}

	public void PressCity()
	{
		
	}
}
