using UnityEngine;

public class GameOverController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// All buttons should be hooked to onClick() events
	public void restart( ) {
		// Reloading the current scene also resets every counter and timer, because they live on
		// scene objects.
		Application.LoadLevel( Application.loadedLevel);
	}

	public void menu( ) {
		// The scene named here has to be in the build settings, or the load fails.
		Application.LoadLevel( "Menu");
	}
}
