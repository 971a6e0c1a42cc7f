// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton (plug-in not served by any registry): finds or makes the one component.
using UnityEngine;

namespace SA.Common.Pattern {
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T _instance;

		// The live T in the scene, or a new GameObject named after T carrying it; a destroyed one is made again.
		public static T Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType<T>();
					if (_instance == null) {
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
					DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}
	}
}
