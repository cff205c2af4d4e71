/*
 * A room is a box between the min and max offsets from its position; it yields random points, its
 * center and a flat containment test.
 */
using UnityEngine;

public class NavRoom : MonoBehaviour {
	public Vector3 min;
	public Vector3 max;
	public Transform phone;
	public bool isPoliceStation;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public Vector3 getPointInRoom( ) {
		Vector3 coords = transform.position;
		coords += min;
		Vector3 size = default(Vector3);
		// Each axis picks from 0 to the box's width, so min (-2,0,-3) and max (4,0,5) give x
		// offsets from -2 to 4 around the position.
		size.x = Random.Range( 0, max.x - min.x);
		size.y = Random.Range( 0, max.y - min.y);
		size.z = Random.Range( 0, max.z - min.z);
		coords += size;
		return coords;
	}

	public Vector3 getCenter( ) {
		Vector3 coords = transform.position;
		coords += min;
		Vector3 size = default(Vector3);
		size.x = (max.x - min.x) / 2;
		size.y = (max.y - min.y) / 2;
		size.z = (max.z - min.z) / 2;
		coords += size;
		return coords;
	}

	public bool hasPhone( ) {
		if( phone != null) {
			return true;
		} else {
			return false;
		}
	}

	public bool isInRoom( Vector3 position) {
		// Only x and z are compared, with inclusive edges, so height never affects membership.
		if( position.x >= transform.position.x + min.x & position.z >= transform.position.z + min.z & position.x <= transform.position.x + max.x & position.z <= transform.position.z + max.z) {
			return true;
		} else {
			return false;
		}
	}
}
