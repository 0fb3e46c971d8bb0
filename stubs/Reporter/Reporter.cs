// Stand-in for the Reporter in-game log viewer: a plain stand-in; with no screen there is no log window to draw.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>
    /// Called by ReporterGUI on each GUI pass; this host draws nothing.
    /// </summary>
    public void OnGUIDraw()
    {
    }
}
