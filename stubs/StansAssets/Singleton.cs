// Stand-in for the Android plug-in (Stan's Assets): SA.Common.Pattern.Singleton, one lazily made
// component on its own object that lives across scenes.
using UnityEngine;

namespace SA.Common.Pattern {
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T _instance;

		public static T Instance {
			get {
				if (_instance == null) {
					GameObject obj = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(obj);
					_instance = obj.AddComponent<T>();
				}
				return _instance;
			}
		}

		// True once the single object was made and then destroyed.
		public static bool IsDestroyed {
			get { return !ReferenceEquals(_instance, null) && _instance == null; }
		}
	}
}
