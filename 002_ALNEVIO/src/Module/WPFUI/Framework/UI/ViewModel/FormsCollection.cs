using System;
using System.Collections.Generic;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public class FormsCollection
    {
        public double FormsDisplayTime { get; set; }

        public List<FormUI> FormsUIs { get; set; }

        public FormUI SelectedFormUI { get; set; }
    }
}
