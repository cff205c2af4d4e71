using UnityEngine;

public class PlayerController : MonoBehaviour {
	/// <summary>
	/// Walking speed; dashSpeed replaces it while sprinting.
	/// </summary>
	public float moveSpeed;	// Unity doesn't like it when this is named speed
	public float dashSpeed;
	public int health;

	public float maxSprint;
	/// <summary>
	/// Sprint drains at one unit per second of held sprint, and refills at sprintRegenRate per
	/// second otherwise.
	/// </summary>
	public float sprint;
	public float sprintRegenRate;

	private NavMeshAgent nav;
	private Renderer rend;

	// Use this for initialization
	void Start () {
		nav = GetComponent<NavMeshAgent>();
		rend = GetComponent<Renderer>();
		sprint = maxSprint;
	}
	
	// Update is called once per frame
	void Update () {
		float speed = moveSpeed;

		// While sprint is held and the meter is empty, it does not refill, and the speed stays at
		// moveSpeed.
		if( Input.GetAxis( "Sprint") > 0) {	// when holding down sprint key
			if( sprint > 0) {	// if there's any sprint left
				speed = dashSpeed;
				sprint = Mathf.Clamp( sprint - Time.deltaTime, 0, maxSprint);
			}
		} else {	// when not holding down sprint key
			sprint = Mathf.Clamp( sprint + (sprintRegenRate * Time.deltaTime), 0, maxSprint);
		}

		// y is left at 0, so the vertical speed is always zero.
		Vector3 velocity = default(Vector3);
		velocity.x = Input.GetAxis( "Horizontal") * speed;
		velocity.z = Input.GetAxis( "Vertical") * speed;
		// Setting the agent's velocity directly drives the player through the NavMeshAgent without
		// pathfinding.
		nav.velocity = velocity;

		if( health <= 0) {
			// Destroy takes effect at the end of the frame, so gameOver still runs and finds the
			// controller.
			Destroy( gameObject);
			FindObjectOfType<GameController>().gameOver();
		}
	}
}
