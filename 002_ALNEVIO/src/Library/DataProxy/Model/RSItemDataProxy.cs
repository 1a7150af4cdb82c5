using System;

namespace Library.DataProxy.Model
{
    public class RSItemDataProxy : IRSItemDataProxy
    {
    }
}
