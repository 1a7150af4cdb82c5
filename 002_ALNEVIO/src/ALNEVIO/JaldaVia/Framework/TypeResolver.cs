using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;

namespace ALNEVIO.JaldaVia.Framework
{
    /// <summary>
    /// Finds a type by its full name in the assemblies loaded into the application domain.
    /// </summary>
    public class TypeResolver : ITypeResolver
    {
        /// <summary>
        /// Returns null when no loaded assembly holds a type of that name.
        /// </summary>
        public Type Resolve(string typeName)
        {
            var type = Type.GetType(typeName);
            if (type != null)
                return type;

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                    return type;
            }
            return null;
        }
    }
}
