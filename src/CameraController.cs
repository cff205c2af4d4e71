using UnityEngine;

public class CameraController : MonoBehaviour {
	public Transform target;
	public Vector3 offset;
	public float moveSpeed;

	public Vector3 noTargetPos;	// camera's position if not tracking a target

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 moveTo = noTargetPos;
		if( target != null) {
			moveTo = target.position + offset;
		}
		// moveSpeed is used as the Lerp fraction per frame, not per second, so the camera
		// smoothing depends on frame rate; 1 snaps straight to the target.
		transform.position = Vector3.Lerp( transform.position, moveTo, moveSpeed);
	}
}
