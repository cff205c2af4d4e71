/*
 * Rewrites the health, sprint and human-count labels every frame from the linked player and the
 * Human-tagged objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusIndicators : MonoBehaviour {
	public PlayerController player;
	public Text healthIndicator;
	public Text sprintIndicator;
	public Text humanCounter;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		healthIndicator.text = "Health: " + player.health;
		// A sprint of 1.5 out of a max of 2 shows as 75%.
		sprintIndicator.text = "Sprint: " + Mathf.Round( player.sprint/player.maxSprint * 100) + "%";
		humanCounter.text = "Humans Remaining: " + GameObject.FindGameObjectsWithTag("Human").Length;
	}
}
