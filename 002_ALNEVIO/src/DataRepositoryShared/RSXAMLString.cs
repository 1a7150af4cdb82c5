using System;

namespace DataRepositoryShared
{
    public class RSXAMLString
    {
        public string Value { get; set; }
    }
}
