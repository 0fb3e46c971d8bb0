/*
 * Shows the game type and new game panels on every Start except the first in the running game.
 */
using UnityEngine;

public class UIWindowSelector : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag is shared by every instance; only the first Start to run sees true.
    /// </summary>
    private static bool mFirstTime = true;

    public UIPanel gameType;
    public UIPanel newGame;

    private void Start()
    {
        if (!mFirstTime)
        {
            UIWindow.Show(gameType);
            UIWindow.Show(newGame);
        }
        mFirstTime = false;
    }
}
