using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;

namespace ALNEVIO.JaldaVia.Framework
{
    public class TypeResolver : ITypeResolver
    {
        public Type Resolve(string typeName)
        {
            throw new NotImplementedException();
        }
    }
}
