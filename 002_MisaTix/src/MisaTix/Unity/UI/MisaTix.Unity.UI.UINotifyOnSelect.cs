/*
 * Forwards NGUI's OnSelect message to delegate lists wired in the Inspector: onSelect when the
 * object gains selection, onDeSelect when it loses it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UINotifyOnSelect : MonoBehaviour
    {
        [HideInInspector]
        public List<EventDelegate> onSelect;
        [HideInInspector]
        public List<EventDelegate> onDeSelect;

        public void OnSelect(bool selected)
        {
            EventDelegate.Execute(!selected ? onDeSelect : onSelect);
        }
    }
}
