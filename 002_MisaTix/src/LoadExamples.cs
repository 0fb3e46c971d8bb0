/*
 * Loads the scene named by level through Application.LoadLevel.
 */
using UnityEngine;

public class LoadExamples : MonoBehaviour
{
	public void LoadExample(string level)
	{
		Application.LoadLevel(level);
	}
}
