using System;

namespace Library.DataProxy.Helpers
{
    public static class DataTypeConverter
    {
        public static Guid ConvertStringToGuid(string value, object context)
        {
            throw new NotImplementedException();
        }
    }
}
