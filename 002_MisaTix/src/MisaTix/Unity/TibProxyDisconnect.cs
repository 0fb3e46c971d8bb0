/*
 * Ends the session: quits a built player when closeApplication is set, otherwise logs off through
 * TibProxy; does nothing when no TibProxy instance exists.
 */
using UnityEngine;

namespace MisaTix.Unity
{
	public class TibProxyDisconnect : MonoBehaviour
	{
		public bool closeApplication;
		public bool runOnClick;

		public void Disconnect()
		{
			if (TibProxy.Instance != null)
			{
				if (closeApplication && !Application.isEditor)
				{
					Application.Quit();
					return;
				}
				
				TibProxy.Instance.Disconnect("User Logoff", true);
			}
		}

		void OnClick()
		{
			Disconnect();
		}
	}
}
