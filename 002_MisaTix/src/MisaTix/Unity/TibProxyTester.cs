/*
 * Inspector-driven test harness for TibProxy: ticking execute makes the next Update run the chosen
 * command once, connecting with the configured credentials or disconnecting.
 */
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
	public class TibProxyTester : MonoBehaviour
	{
		public enum Server
		{
			Red,
			Blue,
			Green,
			Grey,
		}
		
		public enum TestCommand
		{
			Connect,
			Disconnect,
		}

		public TibProxy proxy;

		public Server server;
		public TestCommand command;
		public bool execute = false;
		
		public string userName = "test_user";
		public string userPassword = "<password>";

		public void Connect()
		{
			// The enum value becomes the server id, so Red sends 0 and Grey sends 3.
			TibProxy.Instance.Login((sbyte)server, userName, userPassword);
			TibProxy.Instance.onLoginSuccessEvent += proxy_onLoginSuccessEvent;
		}

		void proxy_onLoginSuccessEvent(object sender, LoginSuccessEventArgs e)
		{
			DialogManager.CloseAllDialogs();
			// Unsubscribing here makes the handler one-shot, so repeated Connect calls don't stack
			// dialog-closing handlers.
			TibProxy.Instance.onLoginSuccessEvent -= proxy_onLoginSuccessEvent;
		}

		public void Disconnect()
		{
			TibProxy.Instance.Disconnect("User Disconnect", true);
		}
		
		void Update()
		{
			if (execute)
			{
				execute = false;
				switch (command)
				{
					case TestCommand.Connect:
						Connect();
						break;
					case TestCommand.Disconnect:
						Disconnect();
						break;
				}
			}
		}
	}
}
