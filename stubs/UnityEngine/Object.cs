// Stand-in for the game engine's object model: objects, components, the scene's lifecycle and
// coroutines. Nothing is drawn and no sound is played; Engine runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
#pragma warning disable CS0660, CS0661
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		// The object goes at the end of the frame.
		public static void Destroy(Object obj) {
			if (obj is GameObject gameObject) {
				Engine.doomed.Add(gameObject);
			}
		}

		public static GameObject Instantiate(GameObject original) {
			return Instantiate(original, original.transform.localPosition, original.transform.localRotation);
		}

		// Copies the object with its children and components, points the references inside the
		// copy at the copy, then wakes it.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = copyObject(original, map);
			copy.name = original.name + "(Clone)";
			foreach (Object made in map.Values) {
				if (made is MonoBehaviour behaviour) {
					foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
						if (field.GetValue(behaviour) is Object value && map.TryGetValue(value, out Object target)) {
							field.SetValue(behaviour, target);
						}
					}
				}
			}
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			copy.activate();
			return copy;
		}

		static GameObject copyObject(GameObject original, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name, false);
			map[original] = copy;
			copy.components.Clear();
			foreach (Component component in original.components) {
				Component made = component.copy();
				made.gameObject = copy;
				map[component] = made;
				copy.components.Add(made);
			}
			copy.transform = copy.GetComponent<Transform>();
			foreach (Transform child in original.transform.children) {
				copyObject(child.gameObject, map).transform.SetParent(copy.transform);
			}
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool live;
		public Transform transform;

		public GameObject(string name) : this(name, true) {
		}

		// An object that is not live is a prefab: it is in no scene and gets no calls.
		internal GameObject(string name, bool live) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (live) {
				activate();
			}
		}

		internal void activate() {
			live = true;
			Engine.objects.Add(this);
			foreach (Component component in components) {
				Engine.awake(component);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.activate();
			}
		}

		internal void destroy() {
			destroyed = true;
			foreach (Component component in components) {
				component.destroyed = true;
			}
			foreach (Transform child in transform.children) {
				child.gameObject.destroy();
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (live) {
				Engine.awake(component);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}

		// Matches the named class or any class it derives from.
		public Component GetComponent(string type) {
			foreach (Component component in components) {
				for (Type t = component.GetType(); t != null; t = t.BaseType) {
					if (t.Name == type) {
						return component;
					}
				}
			}
			return null;
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.name == name && !o.destroyed);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform {
			get { return gameObject.transform; }
		}
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
		public Component GetComponent(string type) {
			return gameObject.GetComponent(type);
		}
		internal virtual Component copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
		}
		public void Translate(Vector3 translation) {
			localPosition = localPosition + translation;
		}
		public Transform GetChild(int index) {
			return children[index];
		}
		public void SetParent(Transform newParent) {
			parent?.children.Remove(this);
			parent = newParent;
			newParent.children.Add(this);
		}
		internal override Component copy() {
			Transform copy = (Transform)base.copy();
			copy.parent = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// A new script instance with the public fields of this one, as the engine's copy keeps only
		// what it saves.
		internal override Component copy() {
			Component copy = (Component)Activator.CreateInstance(GetType());
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				field.SetValue(copy, field.GetValue(this));
			}
			return copy;
		}

		// Runs up to the routine's first yield at once.
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			if (!coroutine.done) {
				Engine.coroutines.Add(coroutine);
			}
			return coroutine;
		}

		// Stops only a routine started with this very enumerator.
		public void StopCoroutine(IEnumerator routine) {
			Engine.coroutines.RemoveAll(c => c.routine == routine);
		}
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		object wait;
		float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			step();
		}

		internal bool ready() {
			if (wait is WaitForSeconds) {
				return Time.time >= until;
			}
			if (wait is Coroutine inner) {
				return inner.done;
			}
			// A download is waited for in the frame that asks, so every run takes the same frames.
			(wait as WWW)?.task.Wait();
			return true;
		}

		internal void step() {
			done = !routine.MoveNext();
			wait = done ? null : routine.Current;
			if (wait is WaitForSeconds seconds) {
				until = Time.time + seconds.seconds;
			}
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material shared = new Material();
		Material own;

		// The first read makes a copy of the material that belongs to this renderer alone.
		public Material material {
			get { return own ?? (own = new Material(shared)); }
			set { shared = value; own = null; }
		}
		internal override Component copy() {
			Renderer copy = (Renderer)base.copy();
			copy.own = null;
			return copy;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material() {
		}
		public Material(Material source) {
			colors = new Dictionary<string, Color>(source.colors);
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
		public Color GetColor(string property) {
			colors.TryGetValue(property, out Color color);
			return color;
		}
		public void SetColor(string property, Color color) {
			colors[property] = color;
		}
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Component {
		public Rect rect = new Rect(0, 0, 1, 1);
		public TransparencySortMode transparencySortMode;
	}

	public class AudioClip : Object {
		public float length;
	}

	// Keeps the clip's clock: time runs from Play while it is shorter than the clip.
	public class AudioSource : Component {
		public AudioClip clip;
		float started = -1;

		public void Play() {
			started = Time.time;
		}
		public bool isPlaying {
			get { return started >= 0 && clip != null && Time.time - started < clip.length; }
		}
		public float time {
			get { return isPlaying ? Time.time - started : 0; }
		}
	}

	public class Texture2D : Object {
	}

	public class Font : Object {
	}
}
