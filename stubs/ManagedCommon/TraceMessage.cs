// Stand-in for the maker's ManagedCommon assembly, which can't be had: only what WpfQBMailEdit calls.
using System.Diagnostics;

namespace ManagedCommon.Utils.Tracing
{
    /// <summary>
    /// Writes the library's informational and error messages to System.Diagnostics.Trace.
    /// </summary>
    public static class TraceMessage
    {
        public static void Info(string message)
        {
            Trace.TraceInformation(message);
        }

        public static void Error(string message)
        {
            Trace.TraceError(message);
        }
    }
}
