/*
 * Gives lazy, thread-safe access to one instance of T, created on the first read of Instance
 * through double-checked locking.
 */
using System;

namespace ZenbeVik {
	public class Singleton<T> where T : class, new() {
		public Singleton() {
		}
		
		private static volatile T m_instance;
		private static object syncRoot = new System.Object();
		
		public static T Instance {
			get {
				if(m_instance == null) {
					lock(syncRoot) {
						if(m_instance == null)
							m_instance = new T();
					}
				}

				return m_instance;
			}
		}
	}
}
