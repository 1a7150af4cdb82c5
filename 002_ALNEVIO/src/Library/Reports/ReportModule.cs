namespace Library.Reports
{
    /// <summary>
    /// Works in the container it is given (on the server a child container), so what it registers
    /// stays out of the framework's own container.
    /// </summary>
    public class ReportModule : IReportModule
    {
        public ReportModule(IUnityContainer container)
        {
            Container = container;
        }

        public void Initialize()
        {
            Container.RegisterSingleton<IReportModel, ReportModel>();
        }

        public IUnityContainer Container { get; }
    }
}
