/*
 * Destroys its own object on Awake when NGUI already reports a UI camera for this layer on a
 * different object, so a second UI camera for the same layer removes itself.
 */
using System;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [RequireComponent(typeof(UICamera))]
    public class DisableIfUICameraExists : MonoBehaviour
    {
        void Awake()
        {
            var cam = GetComponent<UICamera>();
            var found = NGUITools.FindCameraForLayer(gameObject.layer);
            if (found != null && !found.gameObject.Equals(gameObject))
            {
                NGUITools.Destroy(gameObject);
            }
        }
    }
}
