// One test for each thing the scripts do, then the rules they rest on: each plays the example's level
// on the Unity stand-in, frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior( DisableTestParallelization = true)]

public class JobTests {
	/// <summary>
	/// register restores the build settings and walkable area a test may have changed; the
	/// zero-second frame performs the queued load, so the new level's Start methods run in the
	/// first frame after.
	/// </summary>
	static void play( string level) {
		Level.register();
		Input.axes.Clear();
		Application.LoadLevel( level);
		Scene.frame( 0);
	}

	static void run( float seconds) {
		for( int i = 0; i < Math.Round( seconds / Level.step); i++) {
			Scene.frame( Level.step);
		}
	}

	/// <summary>
	/// Searches Scene.objects, inactive objects included but not templates, and throws when no
	/// object has the name.
	/// </summary>
	static GameObject named( string name) => Scene.objects.First( g => g.name == name);

	static Transform place( string name, float x, float z) {
		named( name).transform.position = new Vector3( x, 0, z);
		return named( name).transform;
	}

	static T find<T>( ) where T : Component => Object.FindObjectOfType<T>();

	static NavRoom roomOf( Vector3 point) => Object.FindObjectsOfType<NavRoom>().FirstOrDefault( r => r.isInRoom( point));

	/// <summary>
	/// Destroys land at the end of the next frame; the Officer is tagged Human, so it must be named
	/// to be kept.
	/// </summary>
	static void keepOnly( params string[] names) {
		foreach( GameObject human in GameObject.FindGameObjectsWithTag( "Human").Where( h => !names.Contains( h.name))) {
			Object.Destroy( human);
		}
	}

	static int count( string tag) => GameObject.FindGameObjectsWithTag( tag).Length;

	[Fact]
	public void menuButtonsLoadTheNamedLevel( ) {
		play( "Menu");
		find<MenuController>().loadStreet();
		Scene.frame( Level.step);
		Assert.Equal( 2, Application.loadedLevel);
		Assert.NotNull( find<PlayerController>());
		Assert.Null( find<MenuController>());

		play( "Menu");
		Scene.levels.Remove( "Office");	// a name not in the build settings loads nothing
		find<MenuController>().loadOffice();
		Scene.frame( Level.step);
		Assert.NotNull( find<MenuController>());
	}

	[Fact]
	public void playerMovesByTheAxesAndSprintDrainsAndRefills( ) {
		play( "Grid");
		PlayerController player = find<PlayerController>();
		// Walking at moveSpeed 5 for a second reaches x 5; sprinting at dashSpeed 10 adds 10 while
		// the meter falls from 3 to 2, then it refills at 0.5 a second to 2.5 and would pass 3
		// after two more seconds.
		Input.axes["Horizontal"] = 1;
		run( 1);
		Assert.Equal( 5, player.transform.position.x, 0.05);
		Input.axes["Sprint"] = 1;
		run( 1);
		Assert.Equal( 15, player.transform.position.x, 0.05);
		Assert.Equal( 2, player.sprint, 0.05);
		Input.axes["Sprint"] = 0;
		Input.axes["Horizontal"] = 0;
		run( 1);
		Assert.Equal( 2.5, player.sprint, 0.05);
		run( 2);
		Assert.Equal( 3, player.sprint);	// clamped to maxSprint

		// with sprint held and the meter empty: walking speed, and no refill
		player.sprint = 0;
		Input.axes["Horizontal"] = -1;
		Input.axes["Sprint"] = 1;
		run( 1);
		Assert.Equal( 0, player.sprint);
		Assert.Equal( 15 - 5, player.transform.position.x, 0.2);
	}

	[Fact]
	public void touchingAHumanReplacesItWithAZombieAndCountsTheKill( ) {
		play( "Grid");
		// The player starts at the origin, so Human 1 placed there overlaps the player's trigger,
		// and the five Human-tagged bodies, officer included, drop to four.
		Transform human = place( "Human 1", 0, 0);
		Scene.frame( Level.step);
		Assert.Equal( 4, count( "Human"));
		GameObject zombie = GameObject.FindGameObjectWithTag( "Zombie");
		Assert.Equal( human.position, zombie.transform.position);
		Assert.Equal( human.rotation, zombie.transform.rotation);

		// Moving the player away makes the second infection the zombie's, so the stats read 2
		// infected, 1 by the player.
		place( "Player", -5, -5);
		place( "Human 2", zombie.transform.position.x, zombie.transform.position.z);
		Scene.frame( Level.step);
		Assert.Equal( 3, count( "Human"));
		Assert.Equal( 2, count( "Zombie"));
		find<GameController>().gameOver();
		Assert.StartsWith( "2 humans were infected, 1 by you.", find<GameController>().statsText.text);
	}

	[Fact]
	public void zombiesChaseTheNearestHumanAndDieAtZeroHealth( ) {
		play( "Grid");
		// Human 3 stands still at (11,0,-11), 6 from the new zombie and nearer than any other
		// human, so after a second the gap should shrink by the agent's speed of 3.5.
		named( "Human 3").GetComponent<HumanAI>().enabled = false;
		GameObject zombie = Object.Instantiate( find<InfectHumans>().zombiePrefab);
		zombie.transform.position = new Vector3( 11, 0, -5);
		run( 1);
		Assert.Equal( named( "Human 3").transform.position, zombie.GetComponent<NavMeshAgent>().destination);
		Assert.Equal( 6 - zombie.GetComponent<NavMeshAgent>().speed, Vector3.Distance( zombie.transform.position, named( "Human 3").transform.position), 0.1);

		zombie.GetComponent<ZombieAI>().health = 0;
		// The destroy lands at the end of this frame, after which the overloaded == makes the
		// zombie equal null.
		Scene.frame( Level.step);
		Assert.True( zombie == null);
	}

	[Fact]
	public void idleHumansWanderToPointsInRoomsThatAreNotThePoliceStation( ) {
		play( "Grid");
		// With no player nobody is infected or alarmed, so for 2500 frames, 50 seconds, Human 1
		// only wanders.
		Object.Destroy( named( "Player"));
		named( "Human 1").GetComponent<HumanAI>().newRoomOdds = 1;	// always another room
		NavMeshAgent nav = named( "Human 1").GetComponent<NavMeshAgent>();
		List<NavRoom> rooms = new List<NavRoom>();
		for( int i = 0; i < 2500; i++) {
			Scene.frame( Level.step);
			// A room is added each time the destination leaves the last one recorded; Skip(1) with
			// index i compares each room with the one before it.
			if( rooms.Count == 0 || !rooms.Last().isInRoom( nav.destination)) {
				rooms.Add( roomOf( nav.destination));
			}
		}
		Assert.True( rooms.Count >= 3);
		Assert.All( rooms, room => Assert.False( room.isPoliceStation));
		Assert.All( rooms.Skip( 1), ( room, i) => Assert.NotEqual( rooms[i], room));
	}

	[Fact]
	public void humansWhoSeeAZombieAlertAndRunAwayFromWhereTheyStand( ) {
		play( "Grid");
		// Human 1 is put at x 30, beyond the default edge of 20; the wider area lets a flee point
		// past x 30 be accepted.
		Scene.walkableMax = new Vector3( 100, 0, 100);
		Transform human = place( "Human 1", 30, 0);
		place( "Player", 25, 0);
		// a wall on the vision mask hides a zombie
		Transform hidden = place( "Human 2", 3, 11);
		// The zombie is 6 from Human 2, within visionDistance 8, but the wall at x 0 spanning z 4
		// to 18 lies on the line between them.
		Object.Instantiate( find<InfectHumans>().zombiePrefab).transform.position = new Vector3( -3, 0, 11);
		Scene.frame( Level.step);
		Assert.NotNull( find<Alert>());
		Assert.Equal( human.GetComponent<HumanAI>().runSpeed, human.GetComponent<NavMeshAgent>().speed);
		Assert.True( human.GetComponent<NavMeshAgent>().destination.x > 30);
		Assert.Equal( hidden.GetComponent<HumanAI>().idleSpeed, hidden.GetComponent<NavMeshAgent>().speed);
	}

	[Fact]
	public void fleeingTurnsWhenTheStraightPointIsOffTheWalkableArea( ) {
		play( "Grid");
		place( "Human 1", 15, 0);
		place( "Player", 10, 0);
		Scene.frame( Level.step);
		Vector3 target = named( "Human 1").GetComponent<NavMeshAgent>().destination;
		Assert.InRange( target.x, 15, 20);
		Assert.True( Mathf.Abs( target.z) > 1);
	}

	[Fact]
	public void humansReportTheLastSightingOnReachingThePhoneOrStation( ) {
		play( "Grid");
		keepOnly( "Human 1", "Officer");
		Transform human = place( "Human 1", 8, 14);
		// The player 4 away is seen in one frame; moved to (-15,0,15) it is more than 8 away, so
		// the officer's task must be where it was last seen.
		place( "Player", 4, 14);
		Scene.frame( Level.step);
		place( "Player", -15, 15);	// out of sight
		PoliceAI officer = find<PoliceAI>();
		for( int i = 0; i < 2500 && !officer.isTasked; i++) {
			Scene.frame( Level.step);
		}
		Assert.True( officer.isTasked);
		Assert.Equal( new Vector3( 4, 0, 14), officer.task);
		Assert.True( Vector3.Distance( human.position, human.GetComponent<NavMeshAgent>().destination) <= 0.5f);
	}

	[Fact]
	public void dispatcherAssignsReportsInOrderAndDropsNearDuplicates( ) {
		play( "Grid");
		PoliceDispatcher dispatcher = find<PoliceDispatcher>();
		PoliceAI officer = find<PoliceAI>();
		// With similarReportDistance 5, nearFirst lies 3 from first and is dropped, while far lies
		// 15 away and is kept; clearing isTasked lets the officer take the next report on the next
		// frame.
		Vector3 first = new Vector3( -5, 0, -15), nearFirst = new Vector3( -2, 0, -15), far = new Vector3( 10, 0, -15);
		dispatcher.reportZombie( first);
		dispatcher.reportZombie( nearFirst);
		dispatcher.reportZombie( far);
		Scene.frame( Level.step);
		Assert.Equal( first, officer.task);
		officer.isTasked = false;
		Scene.frame( Level.step);
		Assert.Equal( far, officer.task);

		officer.isTasked = false;
		dispatcher.reportZombie( nearFirst);	// first is still assigned
		Scene.frame( Level.step);
		Assert.False( officer.isTasked);
		dispatcher.taskDone( first);
		dispatcher.reportZombie( nearFirst);
		Scene.frame( Level.step);
		Assert.Equal( nearFirst, officer.task);
	}

	[Fact]
	public void officersStopAndShootZombiesInSight( ) {
		play( "Grid");
		keepOnly( "Officer");
		PoliceAI officer = find<PoliceAI>();
		PlayerController player = find<PlayerController>();
		// 5 from the officer, inside its vision of 12; the first hit is expected after
		// reloadDuration 1 s, about 50 frames, and takes bulletDamage 10.
		place( "Player", -6, -11);
		int frames = 0;
		while( player.health == 100 && frames++ < 200) {
			Scene.frame( Level.step);
		}
		Assert.InRange( frames, 50, 52);	// reloadDuration
		Assert.Equal( 90, player.health);
		LineRenderer bullet = officer.GetComponent<LineRenderer>();
		Assert.True( bullet.enabled);
		Assert.Equal( officer.transform.position, bullet.GetPosition( 0));
		Assert.Equal( player.transform.position, bullet.GetPosition( 1));
		Assert.Equal( officer.transform.position, officer.GetComponent<NavMeshAgent>().destination);

		Object.Destroy( player.gameObject);
		GameObject zombie = Object.Instantiate( find<InfectHumans>().zombiePrefab);
		// The zombie is 10 from the officer; in the 55 frames of run(1.1f) the test expects one
		// hit, taking health from 30 to 20.
		zombie.transform.position = new Vector3( -1, 0, -11);
		run( 1.1f);
		Assert.Equal( 20, zombie.GetComponent<ZombieAI>().health);
	}

	[Fact]
	public void taskedOfficersClearTheReportThereThenHeadBackToTheStation( ) {
		play( "Grid");
		Object.Destroy( named( "Player"));
		PoliceAI officer = find<PoliceAI>();
		Vector3 report = new Vector3( -5, 0, -15);
		find<PoliceDispatcher>().reportZombie( report);
		Scene.frame( Level.step);
		for( int i = 0; i < 500 && officer.isTasked; i++) {
			Scene.frame( Level.step);
		}
		Assert.False( officer.isTasked);
		Assert.True( Vector3.Distance( report, officer.transform.position) <= 0.5f);
		Scene.frame( Level.step);
		Assert.True( roomOf( officer.GetComponent<NavMeshAgent>().destination).isPoliceStation);
		find<PoliceDispatcher>().reportZombie( report);	// released: no longer a duplicate
		Scene.frame( Level.step);
		Assert.True( officer.isTasked);
	}

	[Fact]
	public void anInfectedOfficerReleasesItsReport( ) {
		play( "Grid");
		PoliceAI officer = find<PoliceAI>();
		// The copy gets its own PoliceAI with started cleared; while inactive it is neither found
		// nor updated, until SetActive(true).
		GameObject spare = Object.Instantiate( officer.gameObject);
		spare.SetActive( false);
		spare.transform.position = new Vector3( -15, 0, -15);
		Vector3 report = new Vector3( 10, 0, -15);
		find<PoliceDispatcher>().reportZombie( report);
		Scene.frame( Level.step);
		Assert.True( officer.isTasked);
		// The officer is not a trigger, but the player's trigger still fires OnTriggerEnter on
		// both.
		place( "Player", officer.transform.position.x, officer.transform.position.z);
		Scene.frame( Level.step);
		Assert.True( officer == null);

		place( "Player", 0, 0);
		find<PoliceDispatcher>().reportZombie( report);
		spare.SetActive( true);
		Scene.frame( Level.step);
		Assert.Equal( report, spare.GetComponent<PoliceAI>().task);
	}

	[Fact]
	public void alertsRiseAndVanish( ) {
		play( "Grid");
		// The template sits at the origin, so the copy starts at y 0 and should rise 1 a second;
		// after 1.1 s in all, its vanishTimer of 1 has run out.
		GameObject alert = Object.Instantiate( find<HumanAI>().alertPrefab);
		run( 0.5f);
		Assert.Equal( 0.5, alert.transform.position.y, 0.05);
		run( 0.6f);
		Assert.True( alert == null);
	}

	[Fact]
	public void hudShowsHealthSprintAndHumansRemaining( ) {
		play( "Grid");
		Scene.frame( Level.step);
		StatusIndicators hud = find<StatusIndicators>();
		// Five humans includes the officer; sprint 1.5 of maxSprint 3 shows as 50%.
		Assert.Equal( new[] { "Health: 100", "Sprint: 100%", "Humans Remaining: 5" }, new[] { hud.healthIndicator.text, hud.sprintIndicator.text, hud.humanCounter.text });
		Object.Destroy( named( "Human 4"));
		Scene.frame( Level.step);
		find<PlayerController>().health = 70;
		find<PlayerController>().sprint = 1.5f;
		Scene.frame( Level.step);
		Assert.Equal( new[] { "Health: 70", "Sprint: 50%", "Humans Remaining: 4" }, new[] { hud.healthIndicator.text, hud.sprintIndicator.text, hud.humanCounter.text });
	}

	[Fact]
	public void cameraFollowsThePlayerThenMovesToNoTargetPos( ) {
		play( "Grid");
		CameraController follow = find<CameraController>();
		place( "Player", 10, 0);
		Scene.frame( Level.step);
		Assert.Equal( new Vector3( 1, 15, -10), follow.transform.position);	// a tenth of the way

		// The player goes at the end of this frame, so from is read once it is gone, and the next
		// frame moves a tenth of the way toward noTargetPos.
		Object.Destroy( named( "Player"));
		Scene.frame( Level.step);
		Vector3 from = follow.transform.position;
		Scene.frame( Level.step);
		Assert.Equal( Vector3.Lerp( from, follow.noTargetPos, 0.1f), follow.transform.position);
	}

	[Fact]
	public void gameEndsWhenNoHumansAreLeftOrThePlayerDies( ) {
		play( "Grid");
		keepOnly( "Human 1");
		run( 2.5f);
		// Placing Human 1 on the player infects it in the first frame, and the panel is checked
		// after a second one; the text gives whole seconds, so about 2.5 s reads 2.
		place( "Human 1", 0, 0);
		Scene.frame( Level.step);
		Scene.frame( Level.step);
		GameController game = find<GameController>();
		Assert.True( game.gameOverPanel.activeSelf);
		Assert.Equal( "All 1 humans were infected, 1 by you. It took you 2 seconds.", game.statsText.text);

		play( "Grid");
		run( 2.5f);
		find<PlayerController>().health = 0;
		Scene.frame( Level.step);
		Assert.Null( find<PlayerController>());
		Assert.Equal( "0 humans were infected, 0 by you. You survived for 2 seconds.", find<GameController>().statsText.text);
	}

	[Fact]
	public void gameOverButtonsRestartTheLevelOrGoToTheMenu( ) {
		// Office is index 3; restart must reload that level with a fresh, hidden panel, and the
		// 1.5 s that follow read as 1 second, so the clock starts again.
		play( "Office");
		place( "Human 1", 0, 0);
		Scene.frame( Level.step);
		find<PlayerController>().health = 0;
		Scene.frame( Level.step);
		Assert.StartsWith( "1 humans were infected, 1 by you.", find<GameController>().statsText.text);

		find<GameOverController>().restart();
		Scene.frame( Level.step);
		Assert.Equal( 3, Application.loadedLevel);
		Assert.False( find<GameController>().gameOverPanel.activeSelf);
		run( 1.5f);
		find<PlayerController>().health = 0;
		Scene.frame( Level.step);
		Assert.Equal( "0 humans were infected, 0 by you. You survived for 1 seconds.", find<GameController>().statsText.text);

		find<GameOverController>().menu();
		Scene.frame( Level.step);
		Assert.NotNull( find<MenuController>());
	}
}
