/*
 * Base for components that tag a widget of type T with an integer groupId so a controller can find
 * and change it. The widget is looked up once and cached. The target getter, OnEnable and Start
 * can each trigger the lookup, so a controller can read target before this object's own callbacks
 * have run.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public abstract class UIWidgetPropertyGroup<T> : MonoBehaviour where T : UIWidget
    {
        public int groupId;

        /// <summary>
        /// Not serialized, so every new instance starts uninitialized.
        /// </summary>
        [System.NonSerialized]
        protected bool mIsInitialized;

        private T _target;

        public T target
        {
            get
            {
                if (!mIsInitialized)
                    Initialize();

                return _target;
            }
        }

        protected virtual void OnInitialize()
        {

        }

        protected void Initialize()
        {
            _target = GetComponent<T>();
            if (!_target)
            {
                Debug.Log("UISpriteColorGroup Target is null");
            }

            OnInitialize();

            mIsInitialized = true;
        }

        protected virtual void Start()
        {
            // Runs even when already initialized, so OnInitialize may run a second time.
            Initialize();
        }

        protected virtual void OnEnable()
        {
            if (!mIsInitialized)
                Initialize();
        }
    }
}
