/*
 * Empty MonoBehaviour component whose explicit constructor does nothing.
 */
using UnityEngine;


public class SBFoldoutMenuItem : MonoBehaviour
{

	public SBFoldoutMenuItem()
	{
		//	nothing
	}

}
