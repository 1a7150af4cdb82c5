/*
 * Declares turning a type name string into a Type.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    public interface ITypeResolver
    {
        Type Resolve(string typeName);
    }
}
