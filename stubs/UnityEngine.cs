// Stand-in for the Unity engine (its 4.x API), which is a whole host program and can't be had here.
// It holds the members that src/ calls, plus the few calls the host needs to build a scene and drive
// the frame loop (GameObject.all, Application.levels, Load, Frame, SendToAll, hasQuit, Input.SetMouseButton,
// PlayerPrefs.path). A frame is 0.02 s; the physics is the plain one that ../shared/DESIGN.md describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver }

	public struct Vector3
	{
		public float x, y, z;

		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 one = new Vector3(1, 1, 1);
		public static readonly Vector3 up = new Vector3(0, 1, 0);
		public static readonly Vector3 right = new Vector3(1, 0, 0);
		public static readonly Vector3 back = new Vector3(0, 0, -1);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color operator +(Color c, Color d) { return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 s here, where Unity measures each frame; fixedDeltaTime is the same value,
		/// so one FixedUpdate runs per frame.
		/// </summary>
		public static readonly float deltaTime = 0.02f;
		public static readonly float fixedDeltaTime = deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Gyroscope
	{
		public bool enabled;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static readonly Gyroscope gyro = new Gyroscope();
		static bool held, down, up;

		/// <summary>
		/// The button number is ignored, so every button reads the one touch state, unlike Unity,
		/// which keeps each button apart.
		/// </summary>
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButtonUp(int button) { return up; }

		// Host: the finger goes down (true) or lifts (false); Down and Up hold for the next frame.
		public static void SetMouseButton(bool pressed)
		{
			if (pressed != held)
			{
				held = pressed;
				down |= pressed;
				up |= !pressed;
			}
		}

		internal static void EndFrame() { down = up = false; }
	}

	/// <summary>
	/// Keeps its strings in a plain file, one "key&lt;tab&gt;value" a line, written on every SetString.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
			return values;
		}

		public static string GetString(string key)
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> values = Read();
			values[key] = value;
			File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Field values are copied as they are, so a reference to an object inside the original
		/// still points at the original; Unity redirects such references to the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject copy = Copy((GameObject)original, null);
			copy.name += "(Clone)";
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				MonoBehaviour behaviour = clone as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.awoken = behaviour.started = false;
				}
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// Takes effect at once: the object leaves GameObject.all and its components are marked
		/// destroyed immediately, where Unity destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			obj.destroyed = true;
			Component component = obj as Component;
			if (component != null)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject gameObject = (GameObject)obj;
			foreach (Transform child in gameObject.transform.children.ToList())
			{
				Destroy(child.gameObject);
			}
			gameObject.transform.parent = null;
			foreach (Component c in gameObject.components)
			{
				c.destroyed = true;
			}
			GameObject.all.Remove(gameObject);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return GameObject.Active<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		// Host: every object that is not destroyed, in the order they were made.
		public static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag; no OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Call(methodName, value);
			}
		}

		internal static List<T> Active<T>()
		{
			return all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, null, options);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		// Rotation and scale are not inherited: the world position is the parent's plus the local one.
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = world;
			}
		}

		// Turns the rotation by angle degrees about the unit axis, and the position with it about point.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			float radians = angle * Mathf.PI / 180f;
			float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
			Vector3 v = position - point;
			Vector3 cross = new Vector3(axis.y * v.z - axis.z * v.y, axis.z * v.x - axis.x * v.z, axis.x * v.y - axis.y * v.x);
			position = point + v * cos + cross * sin + axis * (Vector3.Dot(axis, v) * (1 - cos));
			// The angles simply add axis times angle, where Unity composes the turn into the
			// rotation.
			eulerAngles = eulerAngles + axis * angle;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Runs the routine to its first yield at once; the frame loop takes one step a frame after that.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Application.coroutines.Add((this, routine, Application.frame));
			}
		}

		// A message by name, whatever the method's visibility; a method without parameters ignores the value.
		// As in the engine, an exception in a script is logged and the frame goes on.
		internal void Call(string method, object value)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (destroyed || info == null)
			{
				return;
			}
			try
			{
				info.Invoke(this, info.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		internal List<Collider> touching = new List<Collider>();

		// Mass 1: the force acts for one fixed step.
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
	}

	public abstract class Collider : Behaviour
	{
		// How far the point lies outside the collider (0 inside).
		internal abstract float Distance(Vector3 point);

		internal abstract bool Raycast(Ray ray, out float distance);
	}

	/// <summary>
	/// An axis-aligned box of size world units, centred on its object.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override float Distance(Vector3 point)
		{
			Vector3 d = point - transform.position;
			return new Vector3(Math.Max(Math.Abs(d.x) - size.x / 2, 0), Math.Max(Math.Abs(d.y) - size.y / 2, 0), Math.Max(Math.Abs(d.z) - size.z / 2, 0)).magnitude;
		}

		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 origin = ray.origin - transform.position;
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float half = size[i] / 2, d = ray.direction[i];
				if (d == 0)
				{
					far = Math.Abs(origin[i]) > half ? -1 : far;
					continue;
				}
				float t1 = (-half - origin[i]) / d, t2 = (half - origin[i]) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Distance(Vector3 point)
		{
			return Math.Max((point - transform.position).magnitude - radius, 0);
		}

		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 origin = ray.origin - transform.position;
			float b = Vector3.Dot(origin, ray.direction);
			float discriminant = b * b - Vector3.Dot(origin, origin) + radius * radius;
			distance = -b - (float)Math.Sqrt(discriminant);
			return discriminant >= 0 && distance >= 0;
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		static List<Collider> Colliders()
		{
			return GameObject.Active<Collider>().Where(c => c.enabled).ToList();
		}

		// Queries leave out layer 2 (Ignore Raycast).
		static IEnumerable<Collider> Queried()
		{
			return Colliders().Where(c => c.gameObject.layer != 2);
		}

		public static bool CheckSphere(Vector3 position, float radius)
		{
			return Queried().Any(c => c.Distance(position) < radius);
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Queried())
			{
				float distance;
				if (collider.Raycast(ray, out distance))
				{
					hits.Add(new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = collider });
				}
			}
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = RaycastAll(ray).OrderBy(hit => hit.distance).FirstOrDefault();
			return hitInfo.collider != null;
		}

		// Moves each rigidbody by its velocity, with no gravity and nothing blocking it, then sends
		// OnCollisionEnter for each collider that its own sphere has just begun to touch.
		internal static void Step()
		{
			foreach (Rigidbody body in GameObject.Active<Rigidbody>())
			{
				body.transform.position += body.velocity * Time.fixedDeltaTime;
				SphereCollider own = body.gameObject.GetComponent<SphereCollider>();
				List<Collider> touching = Colliders().Where(c => c.gameObject != body.gameObject && c.Distance(body.transform.position) < own.radius).ToList();
				foreach (Collider collider in touching.Except(body.touching))
				{
					body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = collider }, SendMessageOptions.DontRequireReceiver);
				}
				body.touching = touching;
			}
		}
	}

	/// <summary>
	/// Looks straight down (-y): screen point (x, y) starts its ray at the camera's position + (x, 0, y).
	/// </summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject tagged = GameObject.all.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy);
				return tagged == null ? null : tagged.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position + new Vector3(position.x, 0, position.y), new Vector3(0, -1, 0));
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class Application
	{
		public static string loadedLevelName;
		// Host: the scene builders, by level name, and whether Quit has been called.
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static bool hasQuit;

		internal static int frame;
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
		static string levelToLoad;

		// Runs at the end of the frame.
		public static void LoadLevel(string name) { levelToLoad = name; }

		/// <summary>
		/// Prints the address instead of opening it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			hasQuit = true;
		}

		// Host: destroys every object that DontDestroyOnLoad did not keep and builds the level.
		public static void Load(string name)
		{
			Action build;
			if (!levels.TryGetValue(name, out build))
			{
				Debug.Log("Level '" + name + "' is not registered");
				return;
			}
			foreach (GameObject root in GameObject.all.Where(o => !o.keep && o.transform.parent == null).ToList())
			{
				Object.Destroy(root);
			}
			loadedLevelName = name;
			build();
		}

		// Host: a message to every started component on an active object.
		public static void SendToAll(string method, object value)
		{
			// Enabled is never checked, so a disabled behaviour still gets Update and FixedUpdate,
			// which Unity withholds.
			foreach (MonoBehaviour behaviour in GameObject.Active<MonoBehaviour>())
			{
				if (behaviour.started)
				{
					behaviour.Call(method, value);
				}
			}
		}

		// Host: one frame of 0.02 s.
		public static void Frame()
		{
			frame++;
			List<MonoBehaviour> behaviours = GameObject.Active<MonoBehaviour>();
			// Awake waits for the next Frame and runs just before Start, whereas Unity calls it as
			// soon as the component is added to an active object.
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
			{
				behaviour.awoken = true;
				behaviour.Call("Awake", null);
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start", null);
			}
			SendToAll("FixedUpdate", null);
			Physics.Step();
			SendToAll("Update", null);
			// Each routine takes exactly one step per frame, whatever it yields; Unity honours
			// yielded wait objects.
			foreach (var coroutine in coroutines.Where(c => c.frame < frame).ToList())
			{
				bool running = false;
				try
				{
					running = !coroutine.owner.destroyed && coroutine.routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.Log(e);
				}
				if (!running)
				{
					coroutines.Remove(coroutine);
				}
			}
			Input.EndFrame();
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				Load(name);
			}
		}
	}
}
