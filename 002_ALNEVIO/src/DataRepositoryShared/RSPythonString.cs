namespace DataRepositoryShared
{
    /// <summary>
    /// A field value holding Python code.
    /// </summary>
    public class RSPythonString
    {
        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
