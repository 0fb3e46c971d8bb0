/*
 * A test component run from the inspector: setting execute downloads a server status text file and
 * parses each line into serverStatus. Update copies the test states into strings that the
 * inspector can show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MisaTix.Library;
using UnityEngine;

public class LoadServerInfoTest : MonoBehaviour
{
	public enum TestStatus
	{
		None,
		Running,
		Complete
	}

	[Serializable]
	public class ServerStatus
	{
		public sbyte ID;

		public string Name;

		public string Launch;

		public string Rules;

		public string Players;

		public bool Open;
	}

	[Serializable]
	public class MotdUrlInfo
	{
		public string name;

		public string url;
	}

	public bool execute;

	public string result;

	public UITextList motd;

	public string serverTest;

	public string motdTest;

	public List<ServerStatus> serverStatus;

	public List<MotdUrlInfo> motdUrls;

	private TestStatus _serverStatusTest;

	private TestStatus _motdTestStatus;

	private void Start()
	{
		_serverStatusTest = TestStatus.None;
		_motdTestStatus = TestStatus.None;
	}

	private void Update()
	{
		serverTest = _serverStatusTest.ToString();
		motdTest = _motdTestStatus.ToString();
		if (execute)
		{
			// Cleared at once, so each tick of execute starts a single download.
			execute = false;
			StartCoroutine(LoadServerInfo());
		}
	}

	protected IEnumerator LoadServerInfo()
	{
		_serverStatusTest = TestStatus.Running;
		WWW www = new WWW("http://www.gameserver.example/status/server_info_unity.txt");
		yield return www;
		result = www.text;
		Log.I(this, "LoadServerInfo", result);
		// Splits on CRLF or LF; blank lines, such as a trailing one, fail the five-field check and
		// are skipped.
		string[] serverInfo = result.Split(new string[2] { "\r\n", "\n" }, StringSplitOptions.None);
		for (int i = 0; i < serverInfo.Length; i++)
		{
			string[] split = serverInfo[i].Split('%');
			// Each line needs exactly five '%'-separated fields, such as "A%x%y%z%true".
			if (split.Length != 5)
			{
				Log.D(this, "LoadServerInfo", $"Format error line {i}. Length is {split.Length}, expected 5.");
				continue;
			}
			bool isOpen;
			// bool.TryParse ignores case and surrounding whitespace, so " True " parses but "1" is
			// rejected.
			if (!bool.TryParse(split[4], out isOpen))
			{
				Log.D(this, "LoadServerInfo", $"Parse error line {i}. Could not convert status string {split[4]} to bool.");
				continue;
			}
			// The list is never cleared, so each run appends to the results of earlier runs.
			serverStatus.Add(new ServerStatus
			{
				ID = (sbyte)i,
				Name = split[0],
				Launch = split[1],
				Rules = split[2],
				Players = split[3],
				Open = isOpen
			});
		}
		Log.I(this, "LoadServerInfo", $"line count: {serverInfo.Length}");
		_serverStatusTest = TestStatus.Complete;
	}
}
