// Stand-in for the Unity engine's scene objects: GameObject and its components, with only the members
// that the game's scripts call. There is no physics simulation: what a physics engine would report
// (a WheelCollider's rpm and sideways slip, the ground under a ray) is state that the host sets, and
// what the scripts write (torque, brake, steer, mass, velocity) is kept as it is.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		// An object tests true when it is there.
		public static implicit operator bool(Object o) => (object)o != null;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		// This object's components of that type, then its children's, all the way down.
		public Component[] GetComponentsInChildren(Type type) =>
			components.Where(type.IsInstanceOfType).Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren(type))).ToArray();

		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public GUIText guiText => GetComponent<GUIText>();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public AudioSource audio => gameObject.audio;
		public Rigidbody rigidbody => gameObject.rigidbody;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) => Console.Error.WriteLine(message);
		public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(routine);
		public void StartCoroutine_Auto(System.Collections.IEnumerator routine) => Engine.StartCoroutine(routine);
	}

	// World position and rotation; a parent only groups its children.
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform padre;

		public Transform parent
		{
			get => padre;
			set { padre?.children.Remove(this); padre = value; padre?.children.Add(this); }
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformPoint(Vector3 p) => position + rotation * p;

		// Faces the target with no roll: yaw and pitch of the direction towards it.
		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			double yaw = Math.Atan2(d.x, d.z), pitch = Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
		}
	}

	public class Camera : Behaviour
	{
		// The active camera tagged MainCamera.
		public static Camera main => Engine.objects.Where(o => o.active && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass, velocity, angularVelocity;
		public bool isKinematic;
		public float mass = 1;
		// Nothing simulates the body, so there is nothing to put to sleep.
		public void Sleep() { }
	}

	public class Collider : Component { }

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle, rpm, sidewaysSlip;
		public Vector3 center;
		public float suspensionDistance = 0.2f, radius = 0.35f;

		// Grounded when a ray from the wheel's centre reaches the ground within suspension and radius.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit { sidewaysSlip = sidewaysSlip };
			return Physics.Raycast(transform.TransformPoint(center), -transform.up, out _, suspensionDistance + radius);
		}
	}

	public struct WheelHit
	{
		public float sidewaysSlip;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	// The world's only solid is the ground that the host lays: a level plane at groundHeight, or none.
	public static class Physics
	{
		public static Collider ground;
		public static float groundHeight;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default;
			float t = (groundHeight - origin.y) / direction.y;
			if (!ground || direction.y == 0 || t < 0 || t > distance) return false;
			hitInfo = new RaycastHit { collider = ground, point = origin + direction * t };
			return true;
		}
	}

	public class Texture2D : Object { }
	public class GUISkin : Object { }
	public class GUIStyle { }
}
