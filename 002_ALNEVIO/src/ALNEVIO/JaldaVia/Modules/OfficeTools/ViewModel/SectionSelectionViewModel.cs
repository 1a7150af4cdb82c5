using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

using Microsoft.Practices.Unity;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel
{
    /// <summary>
    /// View model used in the dialogue box that permits the user to select a specific section
    /// </summary>
    public class SectionSelectionViewModel : ViewModelBase
    {
        #region Internal data

        private object sections;
        private object selectedSection;

        #endregion


        #region Constructor
        /// <summary>
        /// Constructor used to initialize basic parameters
        /// </summary>
        /// <param name="container"></param>
        public SectionSelectionViewModel(IUnityContainer container,IDataModel model) : base(container)
        {
            // Every section item is passed in, but the Sections setter keeps only the top-level
            // ones, so nested sections are reached through their parents.
            Sections = model.GetItems(DataRepositoryShared.RSEntityTypes.RSSection, true).ToList().Cast<object>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Property that returns Sections
        /// </summary>
        public object Sections
        {
            get { return sections; }
            set
            {
                if (value != null)
                {
                    // Items must expose a ParentSection member or the dynamic lookup throws at run
                    // time; a non-null value that is not an IEnumerable<object> makes the cast
                    // yield null and Where throws.
                    sections = (value as IEnumerable<object>).Where(p => ((dynamic)p).ParentSection == null).ToList();
                }
                else
                {
                    sections = null;
                }
                NotifyPropertyChanged(() => Sections);
            }
        }

        /// <summary>
        /// Section that was selected
        /// </summary>
        public object SelectedSection
        {
            get { return selectedSection; }
            set
            {
                // No equality check here, so assigning the same section again still raises both
                // notifications and SectionChanged.
                selectedSection = value;
                NotifyPropertyChanged(() => SelectedSection);
                // The path name is computed from selectedSection, so bindings to it are refreshed
                // whenever the selection changes.
                NotifyPropertyChanged(() => SelectedSectionPathName);
                if (SectionChanged != null)
                {
                    SectionChanged(this, new EventArgs());
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event triggered when Section selection is performed to permit a logic to determine which Sections should appear in the page
        /// </summary>
        public event EventHandler SectionChanged;
        #endregion

        #region Property Methods


        /// <summary>
        /// Property that returns the new Section name
        /// </summary>
        public string SelectedSectionPathName
        {
            get
            {
                if (selectedSection == null) return null;
                string sectionName = ((dynamic)selectedSection).Name;
                dynamic section = ((dynamic)selectedSection).ParentSection;
                // Walks up through ParentSection until a root is reached, prefixing each ancestor,
                // e.g. "Root - Child - Leaf". A cycle in the parent chain would never end.
                while (section != null)
                {
                    sectionName = section.Name + " - " + sectionName;
                    section = section.ParentSection;
                }
                return sectionName;
            }
        }


        #endregion
    }
}
