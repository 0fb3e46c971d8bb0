using UnityEngine;

/// <summary>
/// Audio listeners must always stay persistent. Only one listener is kept alive across
/// scene loads, and it follows the main camera.
/// </summary>

[RequireComponent(typeof(AudioListener))]
public class GameAudio : MonoBehaviour
{
	static GameAudio mInst;

	Transform mTrans;
	Transform mTarget;

	void Awake()
	{
		// The first instance survives scene loads; any later one destroys its own object, so a
		// single AudioListener remains.
		if (mInst == null)
		{
			mInst = this;
			mTrans = transform;
			DontDestroyOnLoad(gameObject);
		}
		else Destroy(gameObject);
	}

	void LateUpdate()
	{
		// Camera.main is looked up again whenever the target is gone, as after a scene change.
		if (mTarget == null)
		{
			Camera cam = Camera.main;
			if (cam != null) mTarget = cam.transform;
		}
		// Keep the listener at the camera's position so sounds are heard from there
		if (mTarget != null && mTrans.position != mTarget.position) mTrans.position = mTarget.position;
	}
}
