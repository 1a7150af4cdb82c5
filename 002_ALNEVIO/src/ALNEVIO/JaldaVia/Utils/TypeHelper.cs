using System;

namespace ALNEVIO.JaldaVia.Utils
{
    public static class TypeHelper
    {
        public static object GetPropertyValueFromPath(object obj, string path)
        {
            throw new NotImplementedException();
        }

        public static object CopyProperties(object from, object to)
        {
            throw new NotImplementedException();
        }

        public static bool PropertyExists(object obj, string propertyName)
        {
            throw new NotImplementedException();
        }

        public static void SetProperty(object obj, string propertyName, object value)
        {
            throw new NotImplementedException();
        }

        public static T GetProperty<T>(this object obj, string propertyName)
        {
            throw new NotImplementedException();
        }
    }
}
