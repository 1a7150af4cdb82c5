using DataRepositoryShared.Syncronization;

namespace Library.Data.Interfaces
{
    /// <summary>
    /// The component that hosts the framework on the integration server: the host hands it the
    /// data store and reads the booted data model from it.
    /// </summary>
    public interface IServerClient
    {
        void Initialize(IDataStore store);

        object GetDataModel();
    }
}
