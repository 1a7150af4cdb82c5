namespace DataRepositoryShared
{
    /// <summary>
    /// A field value holding XAML.
    /// </summary>
    public class RSXAMLString
    {
        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
