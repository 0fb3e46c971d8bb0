/*
 * Disables the sibling UIButton on each enable unless the player profile allows internet access.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class UIWifiRequired : MonoBehaviour 
{
	private UIButton mButton;
	
	void Awake()
	{	
		mButton = GetComponent<UIButton>();
	}
	void OnEnable()
	{
        mButton.isEnabled = PlayerProfile.allowedToAccessInternet;
	}

}
