using UnityEngine;
/// <summary>
/// Also runs in edit mode, so the component removes itself on its first Start.
/// </summary>
[ExecuteInEditMode]
public class BreakPreafabConnection : MonoBehaviour {

	// Use this for initialization
	void Start () {
        DestroyImmediate(this);
	}
}
