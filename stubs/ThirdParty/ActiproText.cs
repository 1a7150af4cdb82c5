// Stand-in for Actipro SyntaxEditor (text and parsing parts), which NuGet does not serve here.
using System;
using System.IO;

namespace ActiproSoftware.Text
{
    /// <summary>A syntax language, known by its name.</summary>
    public interface ISyntaxLanguage
    {
        string Key { get; }
    }
}

namespace ActiproSoftware.Text.Implementation
{
    /// <summary>A language known only by its name.</summary>
    public class SyntaxLanguage : ISyntaxLanguage
    {
        public SyntaxLanguage(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    /// <summary>
    /// Reads a language definition in its plainest form: the first non-empty line is the
    /// language name.
    /// </summary>
    public class SyntaxLanguageDefinitionSerializer
    {
        public ISyntaxLanguage LoadFromStream(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, leaveOpen: true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length > 0) return new SyntaxLanguage(line);
                }
            }
            throw new InvalidDataException("The language definition has no language name.");
        }
    }
}

namespace ActiproSoftware.Text.Parsing
{
    public interface IParseRequestDispatcher
    {
    }

    public static class AmbientParseRequestDispatcherProvider
    {
        public static IParseRequestDispatcher Dispatcher { get; set; }
    }
}

namespace ActiproSoftware.Text.Parsing.Implementation
{
    public class ThreadedParseRequestDispatcher : IParseRequestDispatcher
    {
    }
}
