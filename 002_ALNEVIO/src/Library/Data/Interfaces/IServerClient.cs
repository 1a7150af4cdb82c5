using System;

namespace Library.Data.Interfaces
{
    public interface IServerClient
    {
    }
}
