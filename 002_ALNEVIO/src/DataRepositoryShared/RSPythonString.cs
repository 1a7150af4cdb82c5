using System;

namespace DataRepositoryShared
{
    public class RSPythonString
    {
        public string Value { get; set; }
    }
}
