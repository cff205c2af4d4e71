// The host's part: starts the game in its Menu level and turns lines of standard input into the
// player's clicks and keys, and frames of the stand-in engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Each line of standard input presses a button on screen, sets an axis, or runs frames; anything
/// else prints the usage.
/// </summary>
public static class Program {
	static readonly string[] axisNames = { "Horizontal", "Vertical", "Sprint" };

	public static void Main( ) {
		Level.register();
		// LoadLevel only queues the load; the frame of zero seconds performs it and builds the
		// Menu, whose Start runs on the next frame.
		Application.LoadLevel( "Menu");
		Scene.frame( 0);
		string line;
		while( (line = Console.ReadLine()) != null) {
			string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries);
			if( words.Length == 2 && words[0] == "click") {
				click( words[1]);
			} else if( words.Length == 3 && words[0] == "axis" && Array.IndexOf( axisNames, words[1]) >= 0 && float.TryParse( words[2], out float value)) {
				// An axis keeps its value until a later line sets it, so a key stays held across
				// run lines.
				Input.axes[words[1]] = value;
			} else if( words.Length == 2 && words[0] == "run" && float.TryParse( words[1], out float seconds)) {
				run( seconds);
			} else {
				Console.WriteLine( "usage: click grid|street|office|restart|menu, axis Horizontal|Vertical|Sprint VALUE, run SECONDS");
			}
		}
	}

	// presses a button that is on screen now, as its onClick would
	static void click( string button) {
		// Buttons are gathered afresh on each click from the active objects: grid, street and
		// office exist only in the Menu level, and restart and menu only while the game over panel
		// is shown.
		Dictionary<string, Action> onScreen = new Dictionary<string, Action>();
		MenuController menu = Object.FindObjectOfType<MenuController>();
		if( menu != null) {
			onScreen["grid"] = menu.loadGrid;
			onScreen["street"] = menu.loadStreet;
			onScreen["office"] = menu.loadOffice;
		}
		GameOverController gameOver = Object.FindObjectOfType<GameOverController>();
		if( gameOver != null) {
			onScreen["restart"] = gameOver.restart;
			onScreen["menu"] = gameOver.menu;
		}
		if( onScreen.TryGetValue( button, out Action press)) {
			press();
		} else {
			Console.WriteLine( "No " + button + " button on screen.");
		}
	}

	static void run( float seconds) {
		// At 0.02 s a frame, run 1.5 gives 75 frames and shows the screen once, after frame 50;
		// the count starts again on every run line, so run 0.5 shows nothing.
		int frames = (int)Math.Round( seconds / Level.step);
		for( int i = 1; i <= frames; i++) {
			Scene.frame( Level.step);
			if( i % (int)Math.Round( 1 / Level.step) == 0) {
				show();
			}
		}
	}

	static string positions( string tag) => string.Join( " ", GameObject.FindGameObjectsWithTag( tag).Select( g => g.transform.position));

	// what a screen would show
	static void show( ) {
		if( Object.FindObjectOfType<MenuController>() != null) {
			Console.WriteLine( "Menu: grid, street, office");
		}
		StatusIndicators hud = Object.FindObjectOfType<StatusIndicators>();
		if( hud != null) {
			GameObject player = GameObject.FindGameObjectWithTag( "Player");
			// A destroyed player is not found by tag, so the line then reads gone.
			Console.WriteLine( hud.healthIndicator.text + " | " + hud.sprintIndicator.text + " | " + hud.humanCounter.text
				+ " | player " + (player != null ? player.transform.position.ToString() : "gone")
				+ " | camera " + Object.FindObjectOfType<CameraController>().transform.position);
			Console.WriteLine( "  humans " + positions( "Human") + " | zombies " + positions( "Zombie"));
		}
		GameController game = Object.FindObjectOfType<GameController>();
		if( game != null && game.gameOverPanel.activeSelf) {
			Console.WriteLine( game.statsText.text);
		}
	}
}
