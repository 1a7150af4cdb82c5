using System;

namespace DataRepositoryShared
{
    public static class RSInstances
    {
        public static readonly Guid RSSystemServicesUser = new Guid("e913b04e-c467-4e54-9616-7fb0fbb2e3ee");

        public static readonly Guid RSSupportMenuItem = new Guid("9b4063df-f757-44ac-8c2d-b57cb44c8bd8");
    }
}
