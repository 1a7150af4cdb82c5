using System;

namespace Library.Reports
{
    public class ReportModule : IReportModule
    {
        public ReportModule(IUnityContainer container)
        {
            Container = container;
        }

        public void Initialize()
        {
            throw new NotImplementedException();
        }

        public IUnityContainer Container { get; set; }
    }
}
