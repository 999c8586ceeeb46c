// Stand-in for the game engine's own loop, for the start program that plays its part: scenes are
// built by registered builders, and each frame calls Start, Update, the coroutines and OnGUI.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Builders of the scenes that LoadScene can open, by name.
		/// </summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene = "";
		public static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>
		/// The texts of the labels drawn in the last frame's OnGUI.
		/// </summary>
		public static readonly List<string> labels = new List<string>();
		/// <summary>
		/// A click for this frame's OnGUI buttons, in GUI coordinates (from the top left).
		/// </summary>
		public static Vector2? click;

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static string next;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// An object outside the scene, to be copied with Instantiate.
		/// </summary>
		public static GameObject prefab(string name) {
			return new GameObject(name, false);
		}

		internal static void awake(Component component) {
			if (component is MonoBehaviour behaviour) {
				behaviours.Add(behaviour);
				call(behaviour, "Awake");
			}
		}

		/// <summary>
		/// One frame at the Time.time and input that the caller has set.
		/// </summary>
		public static void frame() {
			for (int i = 0; i < behaviours.Count; i++) {
				MonoBehaviour behaviour = behaviours[i];
				if (!behaviour.started && !behaviour.destroyed) {
					behaviour.started = true;
					call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (behaviour.started && !behaviour.destroyed) {
					call(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray()) {
				if (coroutine.owner.destroyed) {
					coroutines.Remove(coroutine);
				} else if (coroutines.Contains(coroutine) && coroutine.ready()) {
					coroutine.step();
					if (coroutine.done) {
						coroutines.Remove(coroutine);
					}
				}
			}
			labels.Clear();
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (!behaviour.destroyed) {
					call(behaviour, "OnGUI");
				}
			}
			click = null;

			foreach (GameObject gameObject in doomed) {
				gameObject.destroy();
			}
			doomed.Clear();
			if (next != null) {
				foreach (GameObject gameObject in objects) {
					gameObject.destroy();
				}
				coroutines.Clear();
				scene = next;
				next = null;
				if (scenes.TryGetValue(scene, out Action build)) {
					build();
				}
			}
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// The engine calls these messages by name, private or not, the class's own before its base's.
		static void call(MonoBehaviour behaviour, string message) {
			Type type = behaviour.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(type, message)] = method;
			}
			method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
