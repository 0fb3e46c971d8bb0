/*
 * An EventArgs subclass with no members of its own; it carries no data.
 */
using System;

namespace MisaTix.Unity
{
    public class SettingsUpdatedEventEventArgs : EventArgs
    {
    }
}
