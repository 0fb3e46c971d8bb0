using UnityEngine;
using Spellbook.Unity.SBUI;

/// <summary>
/// Adding this in Unity also adds an SBUIButton, which cannot be removed while this remains.
/// </summary>
[RequireComponent(typeof(SBUIButton))]
public class SBFoldoutMenu : MonoBehaviour {

    public enum MenuState
    {
        Closed,
        Open
    }

    public UILabel headingText;


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
