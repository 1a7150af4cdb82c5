using System;
using System.Security.Cryptography;
using System.Text;

namespace Library.DataProxy.Helpers
{
    public static class DataTypeConverter
    {
        /// <summary>
        /// The MD5 hash of the UTF-8 text, so the same text always gives the same Guid.
        /// </summary>
        public static Guid ConvertStringToGuid(string value, object context)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(value)));
            }
        }
    }
}
