/*
 * Makes the first instance of T to run Awake the global Instance and keeps its object across scene
 * loads; any later copy destroys its whole object. Instance is null until that Awake has run, so
 * code running in other Awake methods may see null.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public abstract class PreInstantiatedSingleton<T> : MonoBehaviour where T: PreInstantiatedSingleton<T>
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
                Destroy(gameObject);
                return;
            }
            if (_instance == null)
            {
                _instance = gameObject.GetComponent<T>();
            }
            DontDestroyOnLoad(gameObject);
        }
    }
}
