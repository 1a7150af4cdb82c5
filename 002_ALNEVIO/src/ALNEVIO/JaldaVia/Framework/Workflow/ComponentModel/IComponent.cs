using System;
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    /// <summary>
    /// A component the integration server loads as a plug-in: it offers its default settings, is
    /// initialised with the saved ones, and can be cloned for another run.
    /// </summary>
    public interface IComponent
    {
        Guid ComponentId { get; }

        string ComponentCaption { get; }

        string ComponentDescription { get; }

        List<ComponentSetting> GetDefaultComponentSettings();

        void InitializeComponent(ISystemManager system, List<ComponentSetting> settings, long InstallationID);

        IComponent Clone();
    }
}
