/*
 * Lets any Unity object log at four levels in one call; each method checks ClientLog.Instance on
 * every call, so lines logged before it exists are lost, not queued.
 */
using System;

namespace MisaTix.Unity
{
    /// <summary>
    /// this.LogD/LogI/LogW/LogE on any Unity object: forwards to the client logger, and is dropped
    /// while none is installed.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The context is the Unity object the logger names as the source of the line.
        /// </summary>
        public static void LogD(this UnityEngine.Object context, string log)
        {
            if (ClientLog.Instance != null)
            {
                ClientLog.Instance.D(context, log);
            }
        }

        /// <summary>
        /// Passes args on to the logger's formatting overload; only the debug level has one.
        /// </summary>
        public static void LogD(this UnityEngine.Object context, string log, params object[] args)
        {
            if (ClientLog.Instance != null)
            {
                ClientLog.Instance.D(context, log, args);
            }
        }

        public static void LogI(this UnityEngine.Object context, string log)
        {
            if (ClientLog.Instance != null)
            {
                ClientLog.Instance.I(context, log);
            }
        }

        public static void LogW(this UnityEngine.Object context, string log)
        {
            if (ClientLog.Instance != null)
            {
                ClientLog.Instance.W(context, log);
            }
        }

        /// <summary>
        /// The error level takes an exception rather than a message text.
        /// </summary>
        public static void LogE(this UnityEngine.Object context, Exception e)
        {
            if (ClientLog.Instance != null)
            {
                ClientLog.Instance.E(context, e);
            }
        }
    }
}
