// Stand-in for the Unity engine's objects and components (not Unity itself): only what the scripts and
// example/ call. Objects live in Scene.objects; a destroyed one compares equal to null, as in Unity.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool alive( Object o) => !(o is null) && !o.destroyed;

		public static bool operator ==( Object a, Object b) => a is null || b is null ? !alive( a) && !alive( b) : ReferenceEquals( a, b);
		public static bool operator !=( Object a, Object b) => !(a == b);

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy( Object obj) {
			Scene.destroying.Add( obj);
		}

		/// <summary>Copies a prefab, or any object, with its components and their field values into the scene.</summary>
		public static GameObject Instantiate( GameObject original) {
			GameObject copy = new GameObject( original.name) { tag = original.tag, layer = original.layer };
			copy.SetActive( original.activeSelf);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach( Component c in original.components.Where( c => !(c is Transform))) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				clone.started = false;
				copy.components.Add( clone);
			}
			return copy;
		}

		public static T[] FindObjectsOfType<T>( ) where T : Component => Scene.active().SelectMany( g => g.components.OfType<T>()).ToArray();

		public static T FindObjectOfType<T>( ) where T : Component => FindObjectsOfType<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject( string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Scene.objects.Add( this);
		}

		public bool activeSelf => active;

		public void SetActive( bool value) {
			active = value;
		}

		public T AddComponent<T>( ) where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add( component);
			return component;
		}

		public T GetComponent<T>( ) where T : Component => components.OfType<T>().FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag( string tag) => Scene.active().Where( g => g.tag == tag).ToArray();

		public static GameObject FindGameObjectWithTag( string tag) => FindGameObjectsWithTag( tag).FirstOrDefault();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public bool enabled = true;
		internal bool started;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>( ) where T : Component => gameObject.GetComponent<T>();

		/// <summary>The stand-in has no child objects, so this looks on the object itself.</summary>
		public T GetComponentInChildren<T>( ) where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	/// <summary>Start, Update and OnTriggerEnter are found by name, as Unity does.</summary>
	public class MonoBehaviour : Component {
		internal void call( string method, params object[] args) {
			GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke( this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	/// <summary>A box of size, centred on its object.</summary>
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = new Vector3( 1, 1, 1);

		internal bool overlaps( Collider other) {
			Vector3 d = other.transform.position - transform.position;
			return Mathf.Abs( d.x) < (size.x + other.size.x) / 2 & Mathf.Abs( d.y) < (size.y + other.size.y) / 2 & Mathf.Abs( d.z) < (size.z + other.size.z) / 2;
		}
	}

	public class Renderer : Component {
	}

	public class LineRenderer : Renderer {
		readonly Vector3[] positions = new Vector3[2];

		public void SetPosition( int index, Vector3 position) {
			positions[index] = position;
		}

		public Vector3 GetPosition( int index) => positions[index];
	}

	/// <summary>
	/// Moves straight to its destination at speed each frame (no path finding), or by velocity when it
	/// has none; it stays on the walkable area that Scene sets.
	/// </summary>
	public class NavMeshAgent : Component {
		public Vector3 destination;
		public float speed;
		public Vector3 velocity;
		bool hasDestination;

		/// <summary>False for a point off the walkable area, which keeps the old destination.</summary>
		public bool SetDestination( Vector3 target) {
			if( !Scene.walkable( target)) {
				return false;
			}
			destination = target;
			hasDestination = true;
			return true;
		}

		internal void move( float deltaTime) {
			if( !hasDestination) {
				Vector3 next = transform.position + velocity * deltaTime;
				next.x = Mathf.Clamp( next.x, Scene.walkableMin.x, Scene.walkableMax.x);
				next.z = Mathf.Clamp( next.z, Scene.walkableMin.z, Scene.walkableMax.z);
				transform.position = next;
				return;
			}
			Vector3 toGo = destination - transform.position;
			float step = speed * deltaTime;
			transform.position = toGo.magnitude <= step ? destination : transform.position + Vector3.Normalize( toGo) * step;
		}
	}
}
