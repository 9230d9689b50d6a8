// Stand-in for the Flurry analytics plugin (namespace Analytics): MonoSingleton<T> and Flurry, which prints sessions, user ids and events.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics {
	/// <summary>One component of type T, on a GameObject named after T, made when first asked for.</summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
		private static T instance;

		public static T Instance {
			get {
				// A destroyed instance compares equal to null, so a new one is made.
				if (instance == null)
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				return instance;
			}
		}
	}

	public class Flurry : MonoSingleton<Flurry> {
		public void StartSession (string iosKey, string androidKey) {
			Debug.Log("Flurry: session started with key " + androidKey);
		}

		public void LogUserID (string userId) {
			Debug.Log("Flurry: user id " + userId);
		}

		public void LogEvent (string eventName, Dictionary<string, string> parameters) {
			List<string> pairs = new List<string>();
			if (parameters != null) {
				foreach (KeyValuePair<string, string> pair in parameters)
					pairs.Add(pair.Key + " = " + pair.Value);
			}
			Debug.Log("Flurry: event " + eventName + " {" + string.Join(", ", pairs) + "}");
		}
	}
}
