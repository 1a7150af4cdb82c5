using System.Reflection;

namespace Library.Utils
{
    public static class VersionHelper
    {
        /// <summary>
        /// The executable of the running client, which the update starts again once installed.
        /// </summary>
        public static string GetCurrentRSPath()
        {
            return Assembly.GetEntryAssembly().Location;
        }
    }
}
