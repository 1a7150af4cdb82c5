using System;

namespace Library.DataProxy.Model
{
    public interface IRSItemDataProxy
    {
    }
}
