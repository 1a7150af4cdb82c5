using System.Collections.ObjectModel;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Model;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    /// <summary>
    /// A node of the feature browser tree; selection and expansion raise change notifications for
    /// two-way binding.
    /// </summary>
    public class FeatureElementUI : PropertyChangedBase
    {
        /// <summary>
        /// ID, Name, Icon, Context and Children raise no change notifications, so the view does not
        /// see reassignments after binding.
        /// </summary>
        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public object Icon { get; set; }
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (value != isSelected)
                {
                    isSelected = value;
                    this.NotifyPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (value != isExpanded)
                {
                    isExpanded = value;
                    this.NotifyPropertyChanged("IsExpanded");
                }
            }
        }

        public IRSProxyItem Context { get; set; }

        /// <summary>
        /// Add and Remove only touch this collection; they do not set or clear any parent link.
        /// </summary>
        public ObservableCollection<FeatureElementUI> Children { get; set; } = new ObservableCollection<FeatureElementUI>();


        public void Add(FeatureElementUI element)
        {
            Children.Add(element);
        }

        public void Remove(FeatureElementUI element)
        {
            // Removing an element that is not a child is a no-op.
            Children.Remove(element);
        }

        private bool isSelected;
        private bool isExpanded;
    }
}
