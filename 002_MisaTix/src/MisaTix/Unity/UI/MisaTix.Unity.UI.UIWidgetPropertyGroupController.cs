/*
 * Base for controllers that collect the T components under them, inactive ones and this object
 * included, that share groupId, and pass them to ApplyChange. UpdateGroupNow rescans and applies
 * at once. Setting updateGroup instead defers the apply to the next Update, which reuses the
 * cached list unless groupId has changed since the last scan.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public abstract class UIWidgetPropertyGroupController<T, V> : MonoBehaviour where T : UIWidgetPropertyGroup<V> where V : UIWidget
    {
        public int groupId;

        [System.NonSerialized]
        public bool updateGroup;

        private int _loadedGroupId;

        /// <summary>
        /// RefreshGroupList rebuilds this list on Start, OnEnable and UpdateGroupNow. Members added
        /// later are only seen after one of these runs.
        /// </summary>
        private readonly List<T> _groupObjects = new List<T>(10);

        protected abstract void ApplyChange(IEnumerable<T> group);

        [ContextMenu("Execute")]
        public void UpdateGroupNow()
        {
            RefreshGroupList();
            ApplyChange(_groupObjects);
            updateGroup = false;
        }

        private void RefreshGroupList()
        {
            _groupObjects.Clear();
            var groupObjects = GetComponentsInChildren<T>(true);
            if (groupObjects != null)
            {
                _groupObjects.AddRange(groupObjects.Where(c => c.groupId == groupId));
                _loadedGroupId = groupId;
            }
        }

        private void Start()
        {
            RefreshGroupList();
        }

        protected virtual void OnEnable()
        {
            RefreshGroupList();
        }

        private void Update()
        {
            if (updateGroup)
            {
                // Cleared before applying, so a flag set again inside ApplyChange takes effect on
                // the next frame.
                updateGroup = false;
                if (_groupObjects == null || groupId != _loadedGroupId)
                    RefreshGroupList();

                ApplyChange(_groupObjects);
            }
        }
    }
}
