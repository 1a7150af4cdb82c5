/*
 * Builds a fresh NLog configuration with two all-level rules, one for a file target and one for
 * the custom console target, and installs it globally.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    /// <summary>
    /// Configures NLog at start: every level goes to the log file and to every open interactive
    /// console.
    /// </summary>
    public static class LogConfiguration
    {
        public static void Configure(string logFile)
        {
            // Registers the custom target type with NLog under the InteractiveConsole alias.
            LogManager.Setup().SetupExtensions(extensions => extensions.RegisterTarget<InteractiveConsoleNLogTarget>("InteractiveConsole"));

            var config = new LoggingConfiguration();
            // The file layout keeps the full date and the exception text; the console layout below
            // shows only the time and drops the exception.
            config.AddRuleForAllLevels(new FileTarget("file")
            {
                FileName = logFile,
                Layout = "${longdate} ${level:uppercase=true} ${logger}: ${message} ${exception:format=ToString}"
            });
            config.AddRuleForAllLevels(new InteractiveConsoleNLogTarget
            {
                Name = "InteractiveConsole",
                Layout = "${time} ${level:uppercase=true} ${logger}: ${message}"
            });
            // Assigning the configuration replaces any earlier one and reconfigures existing
            // loggers.
            LogManager.Configuration = config;
        }
    }
}
