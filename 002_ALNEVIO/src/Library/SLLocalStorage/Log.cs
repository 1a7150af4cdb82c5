/*
 * Implements ILog by passing each call to an NLog logger looked up by source on every call. When
 * an exception is given, its message is appended to the text after a colon, and both
 * UnhandledException overloads log at Fatal level.
 */
using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using NLog;

namespace Library.SLLocalStorage
{
    /// <summary>
    /// Writes through NLog: the level follows the method, the source names the logger.
    /// </summary>
    public class Log : ILog
    {
        public void Error(string message, Exception ex, string source)
        {
            Logger(source).Error(ex, message + ": " + ex?.Message);
        }

        public void Error(string message, string source)
        {
            Logger(source).Error(message);
        }

        public void Information(string message, string source)
        {
            Logger(source).Info(message);
        }

        public void Warning(string message, string source)
        {
            Logger(source).Warn(message);
        }

        public void UnhandledException(Exception ex, string source = null)
        {
            Logger(source).Fatal(ex, ex?.Message);
        }

        public void UnhandledException(string message, Exception ex, string source)
        {
            Logger(source).Fatal(ex, message + ": " + ex?.Message);
        }

        private static Logger Logger(string source)
        {
            // A null or empty source falls back to the logger named JaldaVia.
            return LogManager.GetLogger(string.IsNullOrEmpty(source) ? "JaldaVia" : source);
        }
    }
}
