/*
 * Quits the player application when Exit is called, for example from a button.
 */
using UnityEngine;

public class ExitApplication : MonoBehaviour
{

    public void Exit()
    {
        Application.Quit();
    }
}
