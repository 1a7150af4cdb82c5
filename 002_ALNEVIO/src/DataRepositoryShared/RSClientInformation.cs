using System;

namespace DataRepositoryShared
{
    public static class RSClientInformation
    {
        public static Guid GetClientType()
        {
            throw new NotImplementedException();
        }
    }
}
