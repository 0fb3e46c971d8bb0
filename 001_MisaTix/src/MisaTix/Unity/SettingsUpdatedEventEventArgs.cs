/*
 * Event data that carries nothing beyond EventArgs, so only its type tells handlers which event
 * was raised.
 */
using System;

namespace MisaTix.Unity
{
    public class SettingsUpdatedEventEventArgs
        : EventArgs
    {
        #region Public Constructors
        public SettingsUpdatedEventEventArgs()
        { }
        #endregion
    }
}
