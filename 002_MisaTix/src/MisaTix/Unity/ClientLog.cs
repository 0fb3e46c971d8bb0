/*
 * A static holder installs one logger as both the client's IUnityLogger and the library's
 * Log.Instance, copying its Debug flag across. ClientLogger writes timestamped lines to the Unity
 * console and to an optional on-screen view, filtered by clientLogLevel. Each level has one
 * overload that takes a Unity object, whose name fills the line and which becomes the console
 * context, and one that takes any sender plus a caller name.
 */
using System;
using MisaTix.Library;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace MisaTix.Unity
{
	public static class ClientLog
	{
		private static IUnityLogger _instance;

		public static IUnityLogger Instance
		{
			get
			{
				return _instance;
			}
			set
			{
				_instance = value;
				// The library's Log then routes through this same object, so library and client
				// code share one logger.
				Log.Instance = _instance;
				Log.Instance.Debug = _instance.Debug;
			}
		}
	}

	public class ClientLogger : MisaTix.Library.ILogger, IUnityLogger
	{
		#region Fields
		/// <summary>
		/// The arguments are timestamp, type name, object or caller name, and message; for example,
		/// CharacterCell's OnSpawned call produces "&lt;now&gt; D-- CharacterCell.OnSpawned: ".
		/// </summary>
		private const string _iFormat = "{0} I-- {1}.{2}: {3}";
		private const string _dFormat = "{0} D-- {1}.{2}: {3}";
		private const string _wFormat = "{0} W-- {1}.{2}: {3}";
		private const string _eFormat = "{0} E-- {1}.{2}: {3}";
		#endregion

		#region IUnityLogger Implementation
		private ILoggerView _loggerView;
		/// <summary>
		/// Caches whether a view is set, so each log call can skip AddLine without comparing to
		/// null.
		/// </summary>
		private bool _hasView;
		public ILoggerView loggerView
		{
			get
			{
				return _loggerView;
			}
			set
			{
				_hasView = value != null;
				_loggerView = value;
			}
		}

		/// <summary>
		/// Each method logs only when this value compares greater than or equal to its own level,
		/// so the enum's order decides which levels a setting lets through.
		/// </summary>
		public ClientLogLevel clientLogLevel { get; set; }
		#endregion

		#region ILogger Implementation
		public bool Debug { get; set; }

		public void I(UnityEngine.Object context, string log)
		{
			if (clientLogLevel >= ClientLogLevel.INFO)
			{
				string now = Util.Now;
				var type = context.GetType().Name;
				var name = context.name;
				string fmt = string.Format(_iFormat, now, type, name, log);
				UnityEngine.Debug.Log(fmt, context);
				if (_hasView)
				{
					loggerView.AddLine(fmt);
				}
			}
		}

		public void D(UnityEngine.Object context, string log, params object[] args)
		{
			if (clientLogLevel >= ClientLogLevel.DEBUG)
			{
				// The level is checked before formatting, so skipped messages pay no formatting
				// cost.
				D(context, string.Format(log, args));
			}
		}

		public void D(UnityEngine.Object context, string log)
		{
			if (clientLogLevel >= ClientLogLevel.DEBUG)
			{
				string now = Util.Now;
				var type = context.GetType().Name;
				var name = context.name;
				string fmt = string.Format(_dFormat, now, type, name, log);
				UnityEngine.Debug.Log(fmt, context);
				if (_hasView)
				{
					loggerView.AddLine(fmt);
				}
			}
		}

		public void W(UnityEngine.Object context, string log)
		{
			if (clientLogLevel >= ClientLogLevel.WARN)
			{
				string now = Util.Now;
				var type = context.GetType().Name;
				var name = context.name;
				string fmt = string.Format(_wFormat, new object[] { now, type, name, log });
				// Warnings go to the console through Debug.Log, the same call used for info.
				UnityEngine.Debug.Log(fmt, context);
				if (_hasView)
				{
					loggerView.AddLine(fmt);
				}
			}
		}

		public void E(UnityEngine.Object context, Exception e)
		{
			// The exception always reaches the console; clientLogLevel gates only the formatted
			// line and the view.
			UnityEngine.Debug.LogException(e, context);
			if (clientLogLevel >= ClientLogLevel.ERROR)
			{
				string now = Util.Now;
				var type = context.GetType().Name;
				var name = context.name;
				string fmt = string.Format(_eFormat, now, type, name, e);
				UnityEngine.Debug.Log(fmt);
				if (_hasView)
				{
					loggerView.AddLine(fmt);
				}
			}
		}

		/// <summary>
		/// Here the sender contributes only its type name, and callerName takes the place of the
		/// object name.
		/// </summary>
		public void I(object sender, string callerName, string log)
		{
			if (clientLogLevel >= ClientLogLevel.INFO)
			{
				string now = Util.Now;
				var type = sender.GetType().Name;
				var name = callerName;
				string fmt = string.Format(_iFormat, now, type, name, log);
				UnityEngine.Debug.Log(fmt);
				if (_hasView)
				{
					loggerView.AddLine(fmt);
				}
			}
		}

		public void D(object sender, string callerName, string log)
		{
			if (clientLogLevel >= ClientLogLevel.DEBUG)
			{
				string now = Util.Now;
				var type = sender.GetType().Name;
				var name = callerName;
				string fmt = string.Format(_dFormat, now, type, name, log);
				UnityEngine.Debug.Log(fmt);
				if (_hasView)
				{
					loggerView.AddLine(fmt);
				}
			}
		}

		public void W(object sender, string callerName, string log)
		{
			if (clientLogLevel >= ClientLogLevel.WARN)
			{
				string now = Util.Now;
				var type = sender.GetType().Name;
				var name = callerName;
				string fmt = string.Format(_wFormat, new object[] { now, type, name, log });
				UnityEngine.Debug.Log(fmt);
				if (_hasView)
				{
					loggerView.AddLine(fmt);
				}
			}
		}

		public void E(object sender, string callerName, Exception e)
		{
			UnityEngine.Debug.LogException(e);
			if (clientLogLevel >= ClientLogLevel.ERROR)
			{
				string now = Util.Now;
				var type = sender.GetType().Name;
				var name = callerName;
				string fmt = string.Format(_eFormat, now, type, name, e);
				UnityEngine.Debug.Log(fmt);
				if (_hasView)
				{
					loggerView.AddLine(fmt);
				}
			}
		}
		#endregion
	}
}
