// The host's part, done in code on the stand-in: the levels that Unity's scenes would hold.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Level {
	/// <summary>
	/// Fifty frames make a simulated second, which Program and the tests use to turn seconds into
	/// frame counts.
	/// </summary>
	public const float step = 0.02f;	// a frame, in seconds
	/// <summary>
	/// Only the wall is put on this layer, so a vision mask of 1 &lt;&lt; 8 = 256 lets the wall
	/// alone block a sight ray.
	/// </summary>
	const int wallLayer = 8;
	static readonly Vector3 bodySize = new Vector3( 1, 2, 1);

	/// <summary>The build settings: Menu first, then the three play levels.</summary>
	public static void register( ) {
		// Cleared first because every test calls register again; the order fixes the indices Menu
		// 0, Grid 1, Street 2 and Office 3 that Application.loadedLevel reports.
		Scene.levels.Clear();
		Scene.levels.AddRange( new[] { "Menu", "Grid", "Street", "Office" });
		Scene.build = build;
		Scene.walkableMin = new Vector3( -20, 0, -20);
		Scene.walkableMax = new Vector3( 20, 0, 20);
	}

	static void build( string name) {
		Console.WriteLine( "Level " + name + " loaded.");
		if( name == "Menu") {
			new GameObject( "Menu").AddComponent<MenuController>();
			return;
		}
		// one small level stands in for the Grid, Street and Office scenes
		room( "Police Station", new Vector3( -11, 0, -11)).isPoliceStation = true;
		room( "Office", new Vector3( 11, 0, 11)).phone = body( "Phone", "Untagged", new Vector3( 16, 0, 16), false).transform;
		room( "Shop", new Vector3( 11, 0, -11));
		room( "House", new Vector3( -11, 0, 11));
		// A box 1 wide and 2 high centred at x 0, covering z 4 to 18, so it stands between the
		// Office and House rooms.
		GameObject wall = body( "Wall", "Untagged", new Vector3( 0, 1, 11), false);
		wall.GetComponent<Collider>().size = new Vector3( 1, 2, 14);
		wall.layer = wallLayer;

		// Taken out of Scene.objects, the alert and zombie templates get no Start, Update or
		// triggers and are not found by tag; only their copies made by Instantiate join the scene.
		GameObject alert = prefab( new GameObject( "Alert"));
		Alert rising = alert.AddComponent<Alert>();
		rising.moveSpeed = new Vector3( 0, 1, 0);
		rising.vanishTimer = 1;

		GameObject zombie = prefab( body( "Zombie", "Zombie", default(Vector3), true));
		zombie.AddComponent<ZombieAI>().health = 30;
		agent( zombie, 3.5f);
		// A clone made by Instantiate copies this field as is, so every zombie still points at the
		// template, not at itself.
		zombie.AddComponent<InfectHumans>().zombiePrefab = zombie;

		GameObject player = body( "Player", "Player", default(Vector3), true);
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.moveSpeed = 5;
		controller.dashSpeed = 10;
		controller.health = 100;
		controller.maxSprint = 3;
		controller.sprintRegenRate = 0.5f;
		agent( player, 0);
		InfectHumans bite = player.AddComponent<InfectHumans>();
		bite.zombiePrefab = zombie;
		bite.isPlayer = true;
		player.AddComponent<Renderer>();

		Vector3[] homes = { new Vector3( 8, 0, 14), new Vector3( 14, 0, 8), new Vector3( 11, 0, -11), new Vector3( -11, 0, 11) };
		for( int i = 0; i < homes.Length; i++) {
			GameObject human = body( "Human " + (i + 1), "Human", homes[i], true);
			agent( human, 0);
			HumanAI ai = human.AddComponent<HumanAI>();
			ai.targetDistMargin = 0.5f;
			ai.changeTargetMin = 1;
			ai.changeTargetMax = 3;
			ai.newRoomOdds = 3;
			ai.visionMask = 1 << wallLayer;
			ai.visionDistance = 8;
			ai.visionYOffset = 0.5f;
			ai.idleSpeed = 2;
			ai.runSpeed = 2.5f;
			ai.alertPrefab = alert;
			ai.alertOffset = new Vector3( 0, 2, 0);
		}

		GameObject officer = body( "Officer", "Human", new Vector3( -11, 0, -11), false);
		agent( officer, 3);
		officer.AddComponent<LineRenderer>().enabled = false;
		PoliceAI police = officer.AddComponent<PoliceAI>();
		police.targetDistMargin = 0.5f;
		police.visionMask = 1 << wallLayer;
		police.visionDistance = 12;
		police.visionYOffset = 0.5f;
		police.reloadDuration = 1;
		police.bulletStayDuration = 0.3f;
		police.bulletDamage = 10;
		// A report closer than 5 to one still held is a duplicate: in the tests (-2,0,-15) is
		// dropped beside (-5,0,-15), and (10,0,-15) is kept.
		new GameObject( "Dispatcher").AddComponent<PoliceDispatcher>().similarReportDistance = 5;

		GameObject panel = new GameObject( "Game Over Panel");
		panel.AddComponent<GameOverController>();
		GameController game = new GameObject( "Game Controller").AddComponent<GameController>();
		game.gameOverPanel = panel;
		game.statsText = panel.AddComponent<Text>();
		// Deactivated after its components are added: while inactive, FindObjectOfType skips its
		// GameOverController and no Start or Update runs on it.
		panel.SetActive( false);

		StatusIndicators hud = new GameObject( "HUD").AddComponent<StatusIndicators>();
		hud.player = controller;
		hud.healthIndicator = hud.gameObject.AddComponent<Text>();
		hud.sprintIndicator = hud.gameObject.AddComponent<Text>();
		hud.humanCounter = hud.gameObject.AddComponent<Text>();

		// The camera starts at the offset from the player at the origin; with moveSpeed 0.1 and
		// the player moved to (10,0,0), one frame takes it to (1,15,-10).
		CameraController follow = new GameObject( "Camera").AddComponent<CameraController>();
		follow.target = player.transform;
		follow.offset = new Vector3( 0, 15, -10);
		follow.moveSpeed = 0.1f;
		follow.noTargetPos = new Vector3( 0, 30, -20);
		follow.transform.position = follow.offset;
	}

	static NavRoom room( string name, Vector3 centre) {
		NavRoom room = new GameObject( name).AddComponent<NavRoom>();
		room.transform.position = centre;
		room.min = new Vector3( -7, 0, -7);
		room.max = new Vector3( 7, 0, 7);
		return room;
	}

	static GameObject body( string name, string tag, Vector3 position, bool trigger) {
		GameObject g = new GameObject( name) { tag = tag };
		g.transform.position = position;
		Collider box = g.AddComponent<Collider>();
		box.size = bodySize;
		box.isTrigger = trigger;
		return g;
	}

	static void agent( GameObject g, float speed) {
		g.AddComponent<NavMeshAgent>().speed = speed;
	}

	// a prefab is a GameObject kept out of the scene
	static GameObject prefab( GameObject g) {
		Scene.objects.Remove( g);
		return g;
	}
}
