using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A three-state wanderer: Idle picks points inside rooms, RunFromZombie flees, and CallPolice
/// reports the last sighting once the human arrives at a phone or the station.
/// </summary>
public class HumanAI : MonoBehaviour {
	public float targetDistMargin;
	public float changeTargetMin;
	public float changeTargetMax;
	/// <summary>
	/// Random.Range(0, newRoomOdds) gives 0 with odds of 1 in newRoomOdds; with a value of 1 or
	/// less it always returns 0, so the human always picks another room.
	/// </summary>
	public int newRoomOdds;	// larger numbers decrease odds of going to another room

	public LayerMask visionMask;
	public float visionDistance;
	public float visionYOffset;	// may need to make this negative if stuttering occurs (also in PoliceAI)

	public float idleSpeed;
	public float runSpeed;

	public GameObject alertPrefab;
	public Vector3 alertOffset;

	private NavMeshAgent nav;
	private float changeTargetTimer;
	private enum State {
		Idle,
		RunFromZombie,
		CallPolice
	};

	private State currentState;

	private Vector3 zombieLastSeen;

	// Use this for initialization
	void Start () {
		nav = GetComponent<NavMeshAgent>();

		changeTargetTimer = Random.Range( changeTargetMin, changeTargetMax);
		nav.SetDestination( getCurrentRoom().getPointInRoom());
		nav.speed = idleSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		if( currentState == State.Idle) {	// when in normal wander mode
			if( isNearTarget()) {
				if( changeTargetTimer <= 0) {
					newTarget();
					changeTargetTimer = Random.Range( changeTargetMin, changeTargetMax);
				} else {
					changeTargetTimer -= Time.deltaTime;
				}
			}

			// Idle humans only spawn an alert here; the state change is handled by the shared
			// check at the end of Update, which runs in the same frame.
			if( getVisibleZombies().Count > 0) {
				// A visible zombie also puts the human into RunFromZombie on this frame, so an
				// alert is spawned only on the first frame of a sighting.
				GameObject alert = Instantiate( alertPrefab);
				alert.transform.position = transform.position;
				alert.transform.position += alertOffset;	// move it above player a little
			}
		} else if( currentState == State.RunFromZombie) {	// when running from a zombie
			if( isNearTarget()) {
				if( getVisibleZombies().Count == 0) {	// if the zombie isn't seen anymore
					Debug.Log( "Heading to call police.");
					currentState = State.CallPolice;
					if( getCurrentRoom().hasPhone()) {
						nav.SetDestination( getCurrentRoom().phone.position);
					} else {
						nav.SetDestination( getPoliceStation().getPointInRoom());
					}
					nav.speed = idleSpeed;
				} else {	// keep running away
					setRunTarget( getNearestZombie().transform.position);
				}
			}
		} else if( currentState == State.CallPolice) {	// went to phone or police station
			if( isNearTarget()) {
				Debug.Log( "Police called.");
				currentState = State.Idle;
				FindObjectOfType<PoliceDispatcher>().reportZombie( zombieLastSeen);
			}
		}

		// This check runs after the state branches, so a zombie that is still in view overrides
		// CallPolice and Idle on this same frame.
		if( getVisibleZombies().Count > 0) {	// if zombie detected
			Debug.Log( "Spotted zombie!");
			currentState = State.RunFromZombie;
			setRunTarget(getNearestZombie().transform.position);
			nav.speed = runSpeed;
			// The report is made from this position, so later sightings overwrite it until the
			// call is placed.
			zombieLastSeen = getNearestZombie().transform.position;
		}
	}

	bool isNearTarget( ) {
		if( Vector3.Distance( nav.destination, transform.position) <= targetDistMargin) {
			return true;
		} else {
			return false;
		}
	}

	NavRoom getClosestRoom( ) {
		NavRoom[] allRooms = FindObjectsOfType<NavRoom>();
		NavRoom closestRoom = null;
		float minDist = -1;
		for( int i = 0; i < allRooms.Length; i++) {
			float thisDist = Vector3.Distance( allRooms[i].getCenter(), transform.position);
			// minDist of -1 means nothing has been found yet, so the first room is always
			// accepted.
			if( thisDist < minDist | minDist == -1) {
				closestRoom = allRooms[i];
				minDist = thisDist;
			}
		}
		return closestRoom;
	}

	NavRoom getCurrentRoom( ) {
		NavRoom[] allRooms = FindObjectsOfType<NavRoom>();
		foreach( NavRoom nr in allRooms) {
			if( nr.isInRoom( transform.position)) {
				return nr;
			}
		}
		Debug.Log( "Failed to find current room");
		// The fallback handles positions on no room's footprint, such as doorways; it returns null
		// only when the scene has no NavRoom.
		return getClosestRoom();
	}

	NavRoom getRandomRoom( ) {
		NavRoom[] allRooms = FindObjectsOfType<NavRoom>();
		// Loops forever if every room is a police station, and throws if there are no rooms.
		NavRoom thisRoom = allRooms[Random.Range( 0, allRooms.Length)];

		while( thisRoom.isPoliceStation) {
			thisRoom = allRooms[Random.Range( 0, allRooms.Length)];
		}
		return thisRoom;
	}

	NavRoom getOtherRoom( ) {
		NavRoom thisRoom = getRandomRoom();
		// The attempts are capped so that a level with a single non-station room still returns.
		int count = 100;
		while( thisRoom == getCurrentRoom() & count > 0) {
			thisRoom = getRandomRoom();
			count--;
		}
		return thisRoom;
	}

	NavRoom getSafeRoom( Vector3 zombiePos) {	// attempts to find a room to go to on the opposite side from the zombie
		NavRoom thisRoom = getOtherRoom();

		int count = 100;	// check the number of times to prevent freezing if no safer room exists
		while( !isRoomSafe( thisRoom, zombiePos) & count > 0) {
			thisRoom = getOtherRoom();
			count--;
		}

		return thisRoom;
	}

	bool isRoomSafe( NavRoom room, Vector3 zombiePos) {
		// Vector3.Angle here measures the angle between the directions from the human to the room
		// and to the zombie.
		float roomAngle = Vector3.Angle( room.getCenter() - transform.position, zombiePos - transform.position);
		// A room counts as safe when its direction differs from the zombie's by more than 20 degrees.
		if( roomAngle > 20) {
			return true;
		} else {
			return false;
		}
	}

	void setRunTarget( Vector3 zombiePos) {
		setRunTarget( zombiePos, 20);
	}

	void setRunTarget( Vector3 zombiePos, float dist) {	// for recursion
		Vector3 runDir = Vector3.Normalize( transform.position - zombiePos);	// get the direction away from the zombie

		// The destination is dist along that direction from the human's position.
		bool success = nav.SetDestination( transform.position + runDir * dist);
		if( success) {
			return;
		} else {
			// Tries rotations of 10 to 90 degrees both ways, alternating sides, before giving up
			// on this distance.
			for( int i = 10; i <= 90; i += 10) {
				Vector3 counterClockDir = Quaternion.AngleAxis( i, Vector3.up) * runDir;	// need to flip to the other direction from the zombie

				success = nav.SetDestination( transform.position + counterClockDir * dist);
				if( success) {
					return;
				}

				Vector3 clockDir = Quaternion.AngleAxis( -i, Vector3.up) * runDir;
				success = nav.SetDestination( transform.position + clockDir * dist);
				if( success) {
					return;
				}
			}
		}
	
		// Each failure shortens the distance by 2, for example 20, 18, and so on down to 2, before
		// a last try at 5 whose result is not checked.
		if( (dist - 2) <= 0) {	// find a smaller distance
			nav.SetDestination( transform.position + runDir * 5);
		} else {
			setRunTarget( zombiePos, dist - 2);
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

	void newTarget( ) {
		int randomOdds = Random.Range( 0, newRoomOdds);
		if( randomOdds > 0) {
			// Any roll from 1 to newRoomOdds-1 keeps the human in its current room.
			nav.SetDestination( getCurrentRoom().getPointInRoom());	// go to somewhere random in the same room
		} else {
			nav.SetDestination( getOtherRoom().getPointInRoom());	// go to another room
		}
	}

	List<GameObject> getVisibleZombies( ) {
		List<GameObject> visibleZombies = new List<GameObject>();
		
		// set raycast "eyes" higher up
		Vector3 eyePos = transform.position;
		eyePos.y += visionYOffset;

		// The player is looked up by tag on each access, so it is skipped once the player object
		// has been destroyed.
		if( GameObject.FindGameObjectWithTag("Player") != null) {
			Vector3 playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
			playerPos.y += visionYOffset;
			Vector3 playerDir = Vector3.Normalize( playerPos - eyePos);
			float playerDist = Vector3.Distance( eyePos, playerPos);
			// The player is in view when no visionMask collider lies between the eyes and the
			// target and it is within visionDistance.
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
		// Calls getVisibleZombies again, so callers must have already checked that the list is not
		// empty, or this returns null.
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
}
