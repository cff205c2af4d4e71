using UnityEngine;

public class ZombieAI : MonoBehaviour {
	public int health;

	private NavMeshAgent nav;

	// Use this for initialization
	void Start () {
		nav = GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {
		// Chases whichever human is nearest on each frame and stands still when none are left.
		GameObject nearestHuman = getNearestHuman();
		if( nearestHuman != null) {
			nav.SetDestination( nearestHuman.transform.position);
		}
		// Health is lowered only by PoliceAI shots.
		if( health <= 0) {
			Destroy( gameObject);
		}
	}

	GameObject getNearestHuman( ) {
		GameObject[] humans = GameObject.FindGameObjectsWithTag("Human");
		GameObject nearestHuman = null;
		float minDist = -1;	// -1 marks that no distance has been found yet
		for( int i = 0; i < humans.Length; i++) {
			float thisDist = Vector3.Distance( transform.position, humans[i].transform.position);
			if( thisDist < minDist | minDist == -1) {
				nearestHuman = humans[i];
				minDist = thisDist;
			}
		}
		return nearestHuman;
	}
}
