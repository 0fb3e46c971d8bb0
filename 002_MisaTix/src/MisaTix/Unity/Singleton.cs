using UnityEngine;

namespace MisaTix.Unity
{
	/// <summary>
	/// The first instance to Awake becomes mInstance; unlike PreInstantiatedSingleton it stays with its scene.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		protected static T mInstance;

		public static T Instance
		{
			get { return mInstance; }
		}

		protected virtual void Awake()
		{
			if (mInstance == null)
				mInstance = (T)this;
		}
	}
}
