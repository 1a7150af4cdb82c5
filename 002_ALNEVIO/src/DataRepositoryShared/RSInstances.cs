using System;

namespace DataRepositoryShared
{
    public static class RSInstances
    {
        /// <summary>
        /// The user the integration server works as; the server-side LocalDataStore stores the
        /// same id as its user.
        /// </summary>
        public static readonly Guid RSSystemServicesUser = new Guid("0b413a15-1dce-4e48-8cbb-108102c632d5");

        public static readonly Guid RSSupportMenuItem = new Guid("9b4063df-f757-44ac-8c2d-b57cb44c8bd8");
    }
}
