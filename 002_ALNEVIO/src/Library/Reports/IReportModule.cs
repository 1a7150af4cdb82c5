/*
 * A report module: its container, and Initialize, which registers into it.
 */
namespace Library.Reports
{
    public interface IReportModule
    {
        IUnityContainer Container { get; }

        void Initialize();
    }
}
