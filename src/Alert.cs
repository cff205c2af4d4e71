using UnityEngine;

/// <summary>
/// Moves at a constant world-space velocity and destroys itself once vanishTimer runs out; a start
/// value of zero or less removes it on the first frame.
/// </summary>
public class Alert : MonoBehaviour {
	public Vector3 moveSpeed;

	public float vanishTimer;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( vanishTimer <= 0) {
			Destroy( gameObject);
		} else {
			transform.position += moveSpeed * Time.deltaTime;
			vanishTimer -= Time.deltaTime;
		}
	}
}
