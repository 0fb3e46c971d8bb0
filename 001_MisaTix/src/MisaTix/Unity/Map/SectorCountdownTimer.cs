/*
 * Wraps a UILabel that shows a sector's remaining seconds; the label is fetched once in Awake and
 * blanked both then and when the pool despawns the object.
 */
using UnityEngine;

namespace MisaTix.Unity.Map
{
    [RequireComponent(typeof(UILabel))]
    public class SectorCountdownTimer : MonoBehaviour
    {
        private UILabel _label;

        public string text
        {
            get { return _label.text;  }
            set { _label.text = value; }
        }
        
        private void Awake()
        {
            _label = GetComponent<UILabel>();
            _label.text = string.Empty;
        }

        private void OnSpawn()
        {
           // Nothing to do
        }

        private void OnDespawn()
        {
            _label.text = string.Empty;
        }
    }
}
