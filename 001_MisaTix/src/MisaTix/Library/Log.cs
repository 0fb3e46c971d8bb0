/*
 * A static front for logging. A host assigns Instance, and each of the four level methods passes
 * the sender and caller name through to it, along with a message or, for errors, an exception.
 */
using System;

namespace MisaTix.Library
{
    /// <summary>
    /// Library logging; every call goes to the installed logger and is dropped while none is set.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// The property is read on every call, so a logger set or cleared later applies from the
        /// next log call on.
        /// </summary>
        public static ILogger Instance { get; set; }

        public static void I(object sender, string callerName, string log)
        {
            if (Instance != null)
            {
                Instance.I(sender, callerName, log);
            }
        }

        public static void D(object sender, string callerName, string log)
        {
            if (Instance != null)
            {
                Instance.D(sender, callerName, log);
            }
        }

        public static void W(object sender, string callerName, string log)
        {
            if (Instance != null)
            {
                Instance.W(sender, callerName, log);
            }
        }

        /// <summary>
        /// The error level forwards the exception object itself rather than a message string.
        /// </summary>
        public static void E(object sender, string callerName, Exception e)
        {
            if (Instance != null)
            {
                Instance.E(sender, callerName, e);
            }
        }
    }
}
