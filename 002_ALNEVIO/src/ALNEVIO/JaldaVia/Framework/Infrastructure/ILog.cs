/*
 * Declares the logging calls: errors with or without an exception, information, warnings and
 * unhandled exceptions, each tagged with a source string.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    public interface ILog
    {
        void Error(string message, Exception ex, string source);

        void Error(string message, string source);

        void Information(string message, string source);

        void Warning(string message, string source);

        void UnhandledException(Exception ex, string source = null);

        void UnhandledException(string message, Exception ex, string source);
    }
}
