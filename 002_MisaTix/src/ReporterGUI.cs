/*
 * Forwards every OnGUI call to the sibling Reporter component's OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
	private Reporter reporter;

	void Awake()
	{
		reporter = this.gameObject.GetComponent<Reporter>();
	}

	void OnGUI()
	{
		reporter.OnGUIDraw();
	}
}
