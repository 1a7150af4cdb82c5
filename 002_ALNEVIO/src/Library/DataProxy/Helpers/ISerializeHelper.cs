namespace Library.DataProxy.Helpers
{
    public interface ISerializeHelper
    {
    }
}
