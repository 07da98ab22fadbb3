/*
 * Lazily finds one scene object of type T and caches it in a static field shared by every use of
 * that T, then returns it through Instance.
 */
using UnityEngine;

namespace FenleZo {
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		
		protected static T instance = null;

		public static T Instance {
			get {
				InitSingleton();
				return instance;
			}
		}

		public static void InitSingleton() {
			if(instance == null) {
				instance = ((T) FindObjectOfType(typeof(T)));

				// When the scene has no such object, Instance returns null after this log, and the
				// next call searches the scene again.
				if(instance == null) {
					Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
				}
			}
		}
	}
}
