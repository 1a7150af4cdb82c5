using System;

namespace Library.Utils
{
    public static class VersionHelper
    {
        public static string GetCurrentRSPath()
        {
            throw new NotImplementedException();
        }
    }
}
