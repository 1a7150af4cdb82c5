/*
 * Implements ISerializeHelper with no members of its own.
 */
using Library.DataProxy.Helpers;

namespace ALNEVIO.JaldaVia.Framework
{
    public class SerializeHelper : ISerializeHelper
    {
    }
}
