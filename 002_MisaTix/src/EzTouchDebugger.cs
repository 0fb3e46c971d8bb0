/*
 * Holds a UITextList output reference that can be assigned in the Unity inspector.
 */
using UnityEngine;

public class EzTouchDebugger : MonoBehaviour
{
    public UITextList   output;

    #region Unity methods

    void Start()
    {
    }


    void Update()
    {
    }

    #endregion
}
