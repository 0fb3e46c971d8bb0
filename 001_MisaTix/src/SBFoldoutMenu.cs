/*
 * Holds a heading label and declares a Closed/Open state enum; Start and Update do nothing.
 */
using Spellbook.Unity.SBUI;
using UnityEngine;

[RequireComponent(typeof (SBUIButton))]
public class SBFoldoutMenu : MonoBehaviour
{
    public UILabel headingText;

    public enum MenuState
    {
        Closed,
        Open
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
