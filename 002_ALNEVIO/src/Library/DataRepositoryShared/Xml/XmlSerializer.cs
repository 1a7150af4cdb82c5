using System;

namespace Library.DataRepositoryShared.Xml
{
    public class XmlSerializer
    {
        public string ToXml(string rootTag, object serializables, int depth = 0)
        {
            throw new NotImplementedException();
        }
    }
}
