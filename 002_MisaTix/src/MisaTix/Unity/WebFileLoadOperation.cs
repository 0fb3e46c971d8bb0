/*
 * Downloads one WebFileDefinition's file as a polled state machine: WebFileManager calls Update
 * each frame until it returns false, and the object also serves as a coroutine yield because
 * MoveNext is true until the load is done. A successful download is trimmed and, for cached
 * definitions, written under persistentDataPath; a failed one falls back to that local copy. Reset
 * readies the same object for a refresh.
 */
using System;
using System.Collections;
using System.IO;
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using UnityEngine;

namespace MisaTix.Unity
{
	public class WebFileLoadOperation : IEnumerator, IWebFileLoadOperation
	{
		private readonly WebFileDefinition _fileDef;
		private WWW _www;
		private bool _isDone;

		public string fileAlias
		{
			get
			{
				return _fileDef.fileAlias;
			}
		}

		public string fileText
		{
			get;
			private set;
		}

		public string fileName
		{
			get;
			private set;
		}

		public string localPath
		{
			get;
			private set;
		}

		public string url
		{
			get
			{
				return _fileDef.fileUrl;
			}
		}

		public bool wwwLoadSuccess
		{
			get;
			private set;
		}

		public string wwwError
		{
			get;
			private set;
		}

		public float nextRefreshTime
		{
			get;
			private set;
		}

		public object Current
		{
			get
			{
				return null;
			}
		}
		
		public WebFileLoadOperation(WebFileDefinition fileDef)
		{
			_fileDef = fileDef;
			fileName = _fileDef.fileName;
			// Fixed at construction, so the cache path follows the URL's file name at that time.
			localPath = Path.Combine(Application.persistentDataPath, fileName);
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
			_www = null;
			// fileText is kept, so a refresh that fails and finds no local file leaves the
			// previous text in place.
			_isDone = false;
			wwwError = string.Empty;
			wwwLoadSuccess = false;
		}

		public bool Update()
		{
			if (_isDone)
			{
				return false;
			}

			if (_www == null)
			{
				// The first call only starts the request; completion is checked on later calls.
				_www = new WWW(url);
				return true;
			}

			if (!_www.isDone)
			{
				return true;
			}

			if (string.IsNullOrEmpty(_www.error))
			{
				fileText = _www.text.Trim();
				wwwLoadSuccess = true;

				if (_fileDef.isCached)
				{
					TrySaveLocal();
				}
			}

			if (!string.IsNullOrEmpty(_www.error))
			{
				wwwLoadSuccess = false;
				wwwError = _www.error;
				// On failure the local copy is read even when the definition isn't cached, if such
				// a file exists.
				TryLoadLocal();
			}

			_isDone = true;
			// Stamped on failure too, e.g. a 60-second interval finishing at time 100 allows a
			// refresh from 160.
			nextRefreshTime = Time.unscaledTime + _fileDef.refreshInterval;
			_www.Dispose();
			_www = null;

			return false;
		}

		public bool IsDone()
		{
			return _isDone;
		}


		private bool TryLoadLocal()
		{
			try
			{
				ClientLog.Instance.D(this, "TryLoadLocal", "Attempting to load local file: " + localPath);

				if (!File.Exists(localPath))
				{
					var eventArgs = new PopupWindowEventArgs(null,
						"Unable to load server IP file or find cached IP address.  check your network connection", true);
					TibProxy.Instance.Show(eventArgs);

					return false;
				}

				fileText = File.ReadAllText(localPath);
				ClientLog.Instance.D(this, "TryLoadLocal", "Successfully loaded local file: " + localPath);

				return true;
			}
			catch (Exception ex)
			{
				ClientLog.Instance.E(this, "TryLoadLocal", ex);

				return false;
			}
		}

		private bool TrySaveLocal()
		{
			try
			{
				ClientLog.Instance.D(this, "TrySaveLocal", "Attempting to save local file: " + localPath);

				using (FileStream fs = new FileStream(localPath, FileMode.Create))
				{
					using (StreamWriter streamer = new StreamWriter(fs))
					{
						streamer.Write(fileText);
					}
				}

				ClientLog.Instance.D(this, "TrySaveLocal", "Successfully saved local file: " + localPath);

				return true;
			}
			catch (Exception ex)
			{
				ClientLog.Instance.E(this, "TrySaveLocal", ex);

				return false;
			}
		}
	}
}
