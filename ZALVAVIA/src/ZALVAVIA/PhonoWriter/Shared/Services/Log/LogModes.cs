/*
 * Log verbosity levels marked Flags, with STANDARD and ALL sharing the value 7.
 */
using System;

namespace ZALVAVIA.PhonoWriter.Shared.Services.Log
{
    [Flags]
    public enum LogModes
    {
        NONE = 0,
        DEBUG = 1,
        INFO = 2,
        WARN = 3,
        ERROR = 4,
        FATAL = 5,
        STANDARD = 7,
        ALL = 7
    }
}
