using System;

namespace ServerClientHost
{
    /// <summary>
    /// Does the integration server's part for the ServerClient component.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("ServerClient host");
            return 0;
        }
    }
}
