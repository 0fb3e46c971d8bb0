/*
 * Destroys its own GameObject on Awake when NGUI already has a different camera for this object's
 * layer, so only one UI camera serves that layer.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UICamera))]
    public class DisableIfUICameraExists : MonoBehaviour {

        void Awake()
        {
            UICamera cam = this.GetComponent<UICamera>();
            Camera foundCam = NGUITools.FindCameraForLayer(this.gameObject.layer);
            if( foundCam != null && !foundCam.gameObject.Equals(this.gameObject))
            {
                NGUITools.Destroy(this.gameObject);
            }
        }

    }
}
