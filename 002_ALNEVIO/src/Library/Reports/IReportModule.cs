using System;

namespace Library.Reports
{
    public interface IReportModule
    {
    }
}
