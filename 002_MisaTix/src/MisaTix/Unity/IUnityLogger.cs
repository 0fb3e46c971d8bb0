using System;

namespace MisaTix.Unity
{
    /// <summary>
    /// The library's logger plus the overloads that name a Unity object, a level filter and an
    /// optional view.
    /// </summary>
    public interface IUnityLogger : MisaTix.Library.ILogger
    {
        ILoggerView loggerView { get; set; }
        ClientLogLevel clientLogLevel { get; set; }

        void I(UnityEngine.Object context, string log);
        void D(UnityEngine.Object context, string log, params object[] args);
        void D(UnityEngine.Object context, string log);
        void W(UnityEngine.Object context, string log);
        void E(UnityEngine.Object context, Exception e);
    }
}
