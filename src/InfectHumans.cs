using UnityEngine;

public class InfectHumans : MonoBehaviour {
	public GameObject zombiePrefab;
	public bool isPlayer;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Any trigger tagged Human is replaced with a zombie in the same pose, and the kill is
	/// credited by isPlayer.
	/// </summary>
	void OnTriggerEnter( Collider col) {
		Debug.Log( "Collided.");
		if( col.tag == "Human") {
			Debug.Log( "Became zombie.");
			GameObject newZombie = Instantiate( zombiePrefab);	// create a new zombie
			newZombie.transform.position = col.transform.position;	// in the same position
			newZombie.transform.rotation = col.transform.rotation;	// in the same direction
			if( col.GetComponent<PoliceAI>() != null) {	// an infected officer releases its report
				col.GetComponent<PoliceAI>().kill();
			}
			// The human is destroyed before it is counted; Destroy takes effect at the end of the
			// frame.
			Destroy( col.gameObject);	// destroy the human
			if( isPlayer) {
				FindObjectOfType<GameController>().killedByPlayer();
			} else {
				FindObjectOfType<GameController>().killedByZombie();
			}
		}
	}
}
