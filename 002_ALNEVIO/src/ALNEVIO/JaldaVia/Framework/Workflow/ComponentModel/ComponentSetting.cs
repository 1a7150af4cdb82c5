/*
 * One named string setting, tied to a component by ComponentID and identified by its own Id.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    public class ComponentSetting
    {
        public Guid ComponentID { get; set; }

        public Guid Id { get; set; }

        public string SettingName { get; set; }

        public string Value { get; set; }
    }
}
