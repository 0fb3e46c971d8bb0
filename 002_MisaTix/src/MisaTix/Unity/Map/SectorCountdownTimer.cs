/*
 * Pooled label that shows a sector's countdown; it is blanked on creation and on return to the
 * pool.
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
            get { return this._label.text; }
            set { this._label.text = value; }
        }

        private void Awake()
        {
            this._label = base.GetComponent<UILabel>();
            this._label.text = System.String.Empty;
        }

        private void OnSpawn()
        {
        }
        
        /// <summary>
        /// Cleared so that a reused label never shows an old countdown.
        /// </summary>
        private void OnDespawn()
        {
            this._label.text = System.String.Empty;
        }
    }
}
