using System;

namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    public interface IComponent
    {
    }
}
