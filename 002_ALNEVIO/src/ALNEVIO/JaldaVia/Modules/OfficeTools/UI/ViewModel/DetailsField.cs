using System;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Utils;
using DataRepositoryShared;
using GalaSoft.MvvmLight.Command;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    /// <summary>
    /// One field of an item as the details view shows it: its name and its value, read from and
    /// written to the item.
    /// </summary>
    public class DetailsField
    {
        private readonly IRSProxyItem item;

        public DetailsField(IRSProxyItem item, string name, bool isReference)
        {
            this.item = item;
            Name = name;
            IsReadOnly = isReference;
        }

        public string Name { get; }

        /// <summary>
        /// References are shown, not typed in.
        /// </summary>
        public bool IsReadOnly { get; }

        /// <summary>
        /// Opens a Python or XAML field in its editor; null for the fields that are typed in.
        /// </summary>
        public RelayCommand Edit { get; set; }

        public object Value
        {
            get { return TypeHelper.GetProperty<object>(item, Name); }
            set
            {
                // Text typed in is converted to the type of the value the field holds.
                object current = Value;
                if (current is RSPythonString)
                    value = new RSPythonString() { Value = value?.ToString() };
                else if (current is RSXAMLString)
                    value = new RSXAMLString() { Value = value?.ToString() };
                TypeHelper.SetProperty(item, Name, current == null || value == null || !(current is IConvertible) ? value : Convert.ChangeType(value, current.GetType()));
            }
        }
    }
}
