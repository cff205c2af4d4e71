// Stand-in for the Unity engine's frame loop and static services (not Unity itself): only what the
// scripts and example/ call. Scene is the stand-in's own: the host builds levels and runs frames with it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Scene {
		public static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>The build settings: level names by index.</summary>
		public static readonly List<string> levels = new List<string>();
		/// <summary>Builds the named level in code, as loading its scene would.</summary>
		public static Action<string> build;
		/// <summary>The walkable area, tested on x and z: everywhere until the host sets it.</summary>
		public static Vector3 walkableMin = new Vector3( float.NegativeInfinity, 0, float.NegativeInfinity);
		public static Vector3 walkableMax = new Vector3( float.PositiveInfinity, 0, float.PositiveInfinity);

		internal static readonly List<Object> destroying = new List<Object>();
		internal static int levelToLoad = -1;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static IEnumerable<GameObject> active( ) => objects.Where( g => g.activeSelf && !g.destroyed);

		internal static bool walkable( Vector3 p) => p.x >= walkableMin.x && p.x <= walkableMax.x && p.z >= walkableMin.z && p.z <= walkableMax.z;

		internal static List<T> all<T>( ) where T : Component => Object.FindObjectsOfType<T>().Where( c => c.enabled).ToList();

		/// <summary>One frame: Start where due, Update, nav agents, triggers, then the frame's destroys and level load.</summary>
		public static void frame( float deltaTime) {
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> behaviours = all<MonoBehaviour>();
			foreach( MonoBehaviour b in behaviours.Where( b => !b.started)) {
				b.started = true;
				b.call( "Start");
			}
			foreach( MonoBehaviour b in behaviours) {
				b.call( "Update");
			}
			all<NavMeshAgent>().ForEach( agent => agent.move( deltaTime));
			triggers();
			if( levelToLoad >= 0) {	// loading a level destroys every scene object
				destroying.AddRange( objects);
			}
			foreach( Object obj in destroying) {
				obj.destroyed = true;
				if( obj is GameObject g) {
					g.components.ForEach( c => c.destroyed = true);
					objects.Remove( g);
				}
			}
			destroying.Clear();
			if( levelToLoad >= 0) {
				Application.loadedLevel = levelToLoad;
				levelToLoad = -1;
				build( levels[Application.loadedLevel]);
			}
		}

		static void triggers( ) {
			List<Collider> colliders = all<Collider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for( int i = 0; i < colliders.Count; i++) {
				for( int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if( (a.isTrigger | b.isTrigger) && a.overlaps( b)) {
						now.Add( (a, b));
						if( !touching.Contains( (a, b))) {
							a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach( m => m.call( "OnTriggerEnter", b));
							b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach( m => m.call( "OnTriggerEnter", a));
						}
					}
				}
			}
			touching = now;
		}
	}

	public static class Application {
		public static int loadedLevel = -1;

		/// <summary>Loads at the end of the frame; a level not in the build settings logs an error and loads nothing.</summary>
		public static void LoadLevel( int index) {
			if( index < 0 || index >= Scene.levels.Count) {
				Debug.Log( "Error: level " + index + " is not in the build settings.");
			} else {
				Scene.levelToLoad = index;
			}
		}

		public static void LoadLevel( string name) {
			if( Scene.levels.Contains( name)) {
				LoadLevel( Scene.levels.IndexOf( name));
			} else {
				Debug.Log( "Error: level '" + name + "' is not in the build settings.");
			}
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Input {
		/// <summary>The value the host holds for each axis.</summary>
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis( string axisName) => axes.TryGetValue( axisName, out float value) ? value : 0;
	}

	public static class Physics {
		/// <summary>True when the ray meets, within maxDistance, the box of an enabled collider on a layer in the mask.</summary>
		public static bool Raycast( Vector3 origin, Vector3 direction, float maxDistance, LayerMask layerMask) =>
			Scene.all<Collider>().Any( c => (layerMask.value & 1 << c.gameObject.layer) != 0 && hits( origin, direction, maxDistance, c));

		// slab test of the ray against the collider's box
		static bool hits( Vector3 origin, Vector3 direction, float maxDistance, Collider c) {
			float near = 0, far = maxDistance;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] centre = { c.transform.position.x, c.transform.position.y, c.transform.position.z }, half = { c.size.x / 2, c.size.y / 2, c.size.z / 2 };
			for( int i = 0; i < 3; i++) {
				if( Math.Abs( d[i]) < 1e-8f) {
					if( Math.Abs( o[i] - centre[i]) > half[i]) {
						return false;
					}
					continue;
				}
				float t1 = (centre[i] - half[i] - o[i]) / d[i], t2 = (centre[i] + half[i] - o[i]) / d[i];
				near = Math.Max( near, Math.Min( t1, t2));
				far = Math.Min( far, Math.Max( t1, t2));
			}
			return near <= far;
		}
	}

	public static class Debug {
		public static void Log( object message) {
			Console.WriteLine( message);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
