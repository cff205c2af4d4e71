/*
 * Counts infections by the player and by zombies, along with elapsed time, then shows a game-over
 * panel with those numbers; Update ends the game once no Human-tagged object remains, and gameOver
 * ends it when the player dies.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public GameObject gameOverPanel;
	public Text statsText;

	private int humansKilledByPlayer;
	private int humansKilledByZombies;
	private float gameTimer;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		gameTimer += Time.deltaTime;
		// The panel check makes the message be written only once, on the first frame with no
		// humans left.
		if( GameObject.FindGameObjectsWithTag("Human").Length == 0 & !gameOverPanel.activeSelf) {	// if no humans are left
			// Floor drops the fraction, so 42.7 seconds shows as 42.
			statsText.text = "All " + (humansKilledByPlayer + humansKilledByZombies) + " humans were infected, " + humansKilledByPlayer + " by you. It took you " + Mathf.Floor( gameTimer) + " seconds.";
			gameOverPanel.SetActive( true);
		}
	}

	public void killedByPlayer( ) {
		humansKilledByPlayer++;
	}

	public void killedByZombie( ) {
		humansKilledByZombies++;
	}

	public void gameOver( ) {
		Debug.Log( "Game over");
		statsText.text = (humansKilledByPlayer + humansKilledByZombies) + " humans were infected, " + humansKilledByPlayer + " by you. You survived for " + Mathf.Floor( gameTimer) + " seconds.";
		gameOverPanel.SetActive( true);
	}
}
