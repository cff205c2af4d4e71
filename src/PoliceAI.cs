using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shooting takes priority over tasks, tasks over returning to the station, and the bullet line
/// expires on its own timer.
/// </summary>
public class PoliceAI : MonoBehaviour {
	public Vector3 task;
	public bool isTasked;
	public float targetDistMargin;

	public LayerMask visionMask;
	public float visionDistance;
	public float visionYOffset;

	/// <summary>
	/// The countdown only goes down while a zombie is in view, so the reload time is only spent in
	/// combat.
	/// </summary>
	public float reloadDuration;	// in seconds (bullet animation time + this)
	public float bulletStayDuration;	// in seconds
	public int bulletDamage;

	private NavMeshAgent nav;

	public bool headingHome;

	private LineRenderer bullet;

	private float reloadTimer;
	private float bulletTimer;
	// Use this for initialization
	void Start () {
		nav = GetComponent<NavMeshAgent>();
		bullet = GetComponentInChildren<LineRenderer>();
		reloadTimer = reloadDuration;	// set this initially so it doesn't shoot immediately
		bulletTimer = bulletStayDuration;
	}
	
	// Update is called once per frame
	void Update () {
		if( getVisibleZombies().Count > 0) {
			// Setting the destination to the current position stops the agent in place while
			// shooting.
			nav.SetDestination( transform.position);	// don't move towards last task; shoot instead
			headingHome = false;	// the station point is lost, so pick it again once the zombie is gone
			if( reloadTimer <= 0) {
				// shoot
				bullet.enabled = true;
				// animate bullet
				bullet.SetPosition( 0, transform.position);
				// Each getNearestZombie call repeats the full visibility scan.
				bullet.SetPosition( 1, getNearestZombie().transform.position);
				// damage zombie
				if( getNearestZombie().GetComponent<PlayerController>() != null) {	// if it's the player
					getNearestZombie().GetComponent<PlayerController>().health -= bulletDamage;
				} else if( getNearestZombie().GetComponent<ZombieAI>() != null) {	// if it's an AI zombie
					getNearestZombie().GetComponent<ZombieAI>().health -= bulletDamage;
				}
				// The shot resets the timer, so shots are at least reloadDuration apart.
				reloadTimer = reloadDuration;
			} else {
				reloadTimer -= Time.deltaTime;	// reload
			}
		} else if( isTasked) {	// go to task
			nav.SetDestination( task);
			if( isNearTarget()) {	// if near the task area
				// Once the report is cleared, reports near this spot can be made again.
				FindObjectOfType<PoliceDispatcher>().taskDone( task);
				isTasked = false;
			}
		} else if( !headingHome) {
			// headingHome makes sure the station point is set once and is not picked again every
			// frame; the dispatcher clears the flag with the next task, and a stop to shoot clears
			// it too.
			nav.SetDestination( getPoliceStation().getPointInRoom());	// head to police station to pick up next task
			headingHome = true;
		}

		// This timer runs on its own, independent of when a shot was fired, so the bullet line can
		// disappear early.
		if( bulletTimer <= 0) {
			bullet.enabled = false;
			bulletTimer = bulletStayDuration;
		} else {
			bulletTimer -= Time.deltaTime;
		}
	}

	bool isNearTarget( ) {
		if( Vector3.Distance( nav.destination, transform.position) <= targetDistMargin) {
			return true;
		} else {
			return false;
		}
	}

	NavRoom getPoliceStation( ) {
		NavRoom[] allRooms = FindObjectsOfType<NavRoom>();
		foreach( NavRoom nr in allRooms) {
			if( nr.isPoliceStation) {
				return nr;
			}
		}
		return null;
	}

	List<GameObject> getVisibleZombies( ) {
		List<GameObject> visibleZombies = new List<GameObject>();
		
		// set raycast "eyes" higher up
		Vector3 eyePos = transform.position;
		eyePos.y += visionYOffset;

		if( GameObject.FindGameObjectWithTag("Player") != null) {
			Vector3 playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
			playerPos.y += visionYOffset;
			Vector3 playerDir = Vector3.Normalize( playerPos - eyePos);
			float playerDist = Vector3.Distance( eyePos, playerPos);
			if( !Physics.Raycast( eyePos, playerDir, playerDist, visionMask) & playerDist <= visionDistance) {	// if the player is a zombie
				visibleZombies.Add( GameObject.FindGameObjectWithTag("Player"));	// add it to the list
			}
		}

		GameObject[] allZombies = GameObject.FindGameObjectsWithTag("Zombie");
		foreach( GameObject g in allZombies) {
			Vector3 zombiePos = g.transform.position;
			zombiePos.y += visionYOffset;
			Vector3 zombieDir = Vector3.Normalize( zombiePos - eyePos);
			float zombieDist = Vector3.Distance( eyePos, zombiePos);
			if( !Physics.Raycast( eyePos, zombieDir, zombieDist, visionMask) & zombieDist <= visionDistance) {
				visibleZombies.Add( g);
			}
		}
		return visibleZombies;
	}

	GameObject getNearestZombie( ) {
		List<GameObject> zombies = getVisibleZombies();
		GameObject nearestZombie = null;
		float minDist = -1;
		for( int i = 0; i < zombies.Count; i++) {
			float thisDist = Vector3.Distance( transform.position, zombies[i].transform.position);
			if( thisDist < minDist | minDist == -1) {
				nearestZombie = zombies[i];
				minDist = thisDist;
			}
		}
		return nearestZombie;
	}

	/// <summary>
	/// Releases the assigned report so that a later report from the same place is not treated as a
	/// duplicate.
	/// </summary>
	public void kill( ) {
		if( isTasked) {
			FindObjectOfType<PoliceDispatcher>().taskDone( task);
		}
	}
}
