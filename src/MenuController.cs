using UnityEngine;

public class MenuController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each load goes by scene name, so the name must match a scene in the build.
	/// </summary>
	public void loadGrid() {
		Application.LoadLevel( "Grid");
	}

	public void loadStreet( ) {
		Application.LoadLevel( "Street");
	}

	public void loadOffice( ) {
		Application.LoadLevel( "Office");
	}
}
