/*
 * Gives each subclass one persistent instance: the first to Awake becomes Instance and survives
 * scene loads, and later copies destroy their own GameObject. Subclasses overriding Awake must
 * call this base.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
	public abstract class PreInstantiatedSingleton<T>  : MonoBehaviour
		where T : PreInstantiatedSingleton<T>
	{
		
        private static T _instance;
		
        public static T Instance 
        {
            get { return _instance; }
        }
		
        protected virtual void Awake()
		{
			if (_instance != null && _instance != this)
			{
				Destroy(this.gameObject);
				return;
			}
			if (_instance == null)
			{
				_instance = this.gameObject.GetComponent<T>();
			}
			DontDestroyOnLoad(this.gameObject);
		}
	}
}
