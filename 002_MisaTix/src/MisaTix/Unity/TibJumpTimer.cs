/*
 * A label that shows the whole seconds left on EarthJumpTime and is hidden with its text cleared
 * once that timer finishes. Update polls the timer each frame, and the isJumping setter toggles
 * the label only on change.
 */
using UnityEngine;

namespace MisaTix.Unity
{
    [RequireComponent(typeof(UILabel))]
    public class TibJumpTimer : MonoBehaviour
    {
        private UILabel _label;
        private bool _isJumping;

        private bool isJumping
        {
            get { return _isJumping; }
            set
            {
                if (_isJumping == value)
                    return;

                _isJumping = value;
                if (_isJumping)
                {
                    if(!_label.enabled)
                        _label.enabled = true;
                }
                else
                {
                    if(_label.enabled)
                        _label.enabled = false;
                    // Clearing the text means a stale count isn't shown when the label is enabled
                    // again.
                    _label.text = string.Empty;
                }
            }
        }

        void Awake()
        {
            _label = GetComponent<UILabel>();
            _isJumping = true; // we'll turn this off if necessary
            isJumping = false;
        }

        void Update()
        {
            if (TibProxy.gameState == null)
                return;

            isJumping = !TibProxy.gameState.EarthJumpTime.IsFinished;

            if (isJumping)
            {
                // The value is truncated then padded: 12.6 seconds gives "12", and 3.2 gives "03".
                var time = $"{(int)TibProxy.gameState.EarthJumpTime.RemainingSeconds:D2}";
                // The label is written only when the text actually changes.
                if (!_label.text.Equals(time))
                {
                    _label.text = time;
                }
            }
        }
    }
}
