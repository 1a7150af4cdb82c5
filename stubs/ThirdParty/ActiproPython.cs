// Stand-in for Actipro's Python language add-on, which NuGet does not serve here.
namespace ActiproSoftware.Text.Languages.Python
{
    public enum PythonVersion
    {
        Version2,
        Version3
    }
}

namespace ActiproSoftware.Text.Languages.Python.Implementation
{
    using ActiproSoftware.Text;

    public class PythonSyntaxLanguage : ISyntaxLanguage
    {
        public PythonSyntaxLanguage(PythonVersion version)
        {
            Version = version;
        }

        public PythonVersion Version { get; }

        public string Key => "Python";
    }
}

namespace ActiproSoftware.Text.Languages.Python.Reflection
{
    public interface IPackageRepository
    {
    }

    public static class AmbientPackageRepositoryProvider
    {
        public static IPackageRepository Repository { get; set; }
    }
}

namespace ActiproSoftware.Text.Languages.Python.Reflection.Implementation
{
    using ActiproSoftware.Text.Languages.Python.Reflection;

    public class FileBasedPackageRepository : IPackageRepository
    {
        public FileBasedPackageRepository(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
