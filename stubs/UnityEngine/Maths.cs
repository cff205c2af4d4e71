// Stand-in for the Unity engine's maths types (not Unity itself): only what the scripts and example/ call.
namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 up = new Vector3( 0, 1, 0);

		public Vector3( float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +( Vector3 a, Vector3 b) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -( Vector3 a, Vector3 b) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *( Vector3 a, float f) => new Vector3( a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *( float f, Vector3 a) => a * f;

		/// <summary>
		/// Internal in this stub; in Unity magnitude is a public property of Vector3.
		/// </summary>
		internal float magnitude => (float)System.Math.Sqrt( x * x + y * y + z * z);

		public static float Distance( Vector3 a, Vector3 b) => (a - b).magnitude;

		static float dot( Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 Normalize( Vector3 v) {
			float length = v.magnitude;
			return length > 1e-5f ? v * (1 / length) : default(Vector3);
		}

		public static Vector3 Lerp( Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp( t, 0, 1);

		/// <summary>Angle in degrees between two vectors.</summary>
		public static float Angle( Vector3 a, Vector3 b) {
			float lengths = a.magnitude * b.magnitude;
			if( lengths < 1e-10f) {
				return 0;
			}
			return (float)System.Math.Acos( Mathf.Clamp( dot( a, b) / lengths, -1, 1)) * Mathf.Rad2Deg;
		}

		public override string ToString( ) => "(" + x.ToString( "F1") + ", " + y.ToString( "F1") + ", " + z.ToString( "F1") + ")";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion { w = 1 };

		public static Quaternion AngleAxis( float angle, Vector3 axis) {
			Vector3 n = Vector3.Normalize( axis) * (float)System.Math.Sin( angle * Mathf.Deg2Rad / 2);
			return new Quaternion { x = n.x, y = n.y, z = n.z, w = (float)System.Math.Cos( angle * Mathf.Deg2Rad / 2) };
		}

		// rotates v by q: v + 2w(u x v) + 2u x (u x v), with u the vector part of q
		public static Vector3 operator *( Quaternion q, Vector3 v) {
			Vector3 u = new Vector3( q.x, q.y, q.z);
			Vector3 t = cross( u, v) * 2;
			return v + t * q.w + cross( u, t);
		}

		static Vector3 cross( Vector3 a, Vector3 b) => new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public static class Mathf {
		public const float Deg2Rad = (float)System.Math.PI / 180;
		public const float Rad2Deg = 180 / (float)System.Math.PI;

		public static float Clamp( float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Floor( float f) => (float)System.Math.Floor( f);
		public static float Round( float f) => (float)System.Math.Round( f);
		public static float Abs( float f) => System.Math.Abs( f);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>An int from min up to, not including, max (min when max is not above it).</summary>
		public static int Range( int min, int max) => max > min ? random.Next( min, max) : min;

		/// <summary>
		/// Never returns max in this stub, since NextDouble stays below 1; Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range( float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public struct LayerMask {
		public int value;

		public static implicit operator LayerMask( int value) => new LayerMask { value = value };
	}
}
