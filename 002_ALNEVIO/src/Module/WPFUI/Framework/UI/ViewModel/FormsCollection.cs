using System.Collections.Generic;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    /// <summary>
    /// The open forms of one producing unit and the one selected among them.
    /// </summary>
    public class FormsCollection
    {
        /// <summary>
        /// How many days back a form's creation may lie for it to be listed; the unit's own
        /// FormsDisplayTime replaces this default.
        /// </summary>
        public double FormsDisplayTime { get; set; } = 1;

        public List<FormUI> FormsUIs { get; } = new List<FormUI>();

        public FormUI SelectedFormUI { get; set; }
    }
}
