namespace DataRepositoryShared.DataStructures
{
    /// <summary>
    /// Maps string keys to string values. ContainsKey lets a caller test for a key before using the
    /// indexer.
    /// </summary>
    public interface IKeyValueStore
    {
        bool ContainsKey(string key);

        string this[string key] { get; set; }
    }
}
