/*
 * Logging contract where each call takes a sender and a caller name, then a message or, for E, an
 * exception; Debug is settable.
 */
using System;

namespace MisaTix.Library
{
    public interface ILogger
    {
        bool Debug { get; set; }
        void I(object sender, string callerName, string log);
        void D(object sender, string callerName, string log);
        void W(object sender, string callerName, string log);
        void E(object sender, string callerName, Exception e);
    }
}
