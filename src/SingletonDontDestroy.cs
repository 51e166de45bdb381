/*
 * Keeps one MonoBehaviour of type T alive across scene loads. Instance returns the recorded
 * component, else finds one in the scene, else adds one to a new hidden GameObject. Awake records
 * the first component and marks it DontDestroyOnLoad; any later one destroys its whole GameObject
 * at once, so subclasses check Instance after base.Awake.
 */
using UnityEngine;

namespace ZenbeVik {
	public class SingletonDontDestroy<T> : MonoBehaviour where T : Component {
		public SingletonDontDestroy() {
		}
		
		private static volatile T m_instance = null;
		private static object syncRoot = new System.Object();

		public static T Instance {
			get {
				if(m_instance == null) {
					lock(syncRoot) {
						if(m_instance == null)
							m_instance = FindObjectOfType<T>();
						if(m_instance == null) {
							GameObject s = new GameObject();
							s.hideFlags = HideFlags.HideAndDontSave;
							m_instance = s.AddComponent<T>();
						}
					}
				}

				return m_instance;
			}
		}

		public virtual void Awake () {
			if(m_instance == null || m_instance == this as T) {
				lock(syncRoot) {
					if(m_instance == null || m_instance == this as T) {
						m_instance = this as T;

						// DontDestroy
						DontDestroyOnLoad(this);
					}
				}
			}
			else{
				DestroyImmediate(gameObject);				
			}
		}
	}
}
