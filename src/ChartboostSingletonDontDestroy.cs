/*
 * A generic singleton base that derives from Chartboost. Instance returns the T found in the
 * scene, or a new one on a hidden GameObject, using double-checked locking. Awake keeps the first
 * instance across scene loads and destroys any later duplicate's GameObject.
 */
using UnityEngine;
using ChartboostSDK;



namespace ZenbeVik
{
	public class ChartboostSingletonDontDestroy<T> : Chartboost where  T : Component
	{
		private static volatile T m_instance = null; 
		private static object syncRoot = new System.Object();
		
		public static T Instance 
		{ 
			get
			{
				if (m_instance == null){ 
					lock(syncRoot){
						if (m_instance == null){ 
							m_instance = FindObjectOfType<T>();
							
							if (m_instance == null){
								GameObject g = new GameObject();
								// HideAndDontSave keeps the created object out of the hierarchy
								// and out of saved scenes.
								g.hideFlags = HideFlags.HideAndDontSave;
								
								m_instance = g.AddComponent<T>();
							}
						}
					}
				}
				
				return m_instance;
			}
		}
		
		public virtual void Awake()
		{
			if (m_instance == null || m_instance == this as T) { 
				lock(syncRoot){
					if(m_instance == null || m_instance == this as T) {
						m_instance = this as T;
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
