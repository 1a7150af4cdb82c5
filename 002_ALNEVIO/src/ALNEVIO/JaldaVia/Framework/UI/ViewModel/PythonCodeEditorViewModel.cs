/*
 * Backs a Python script editor: it holds the script text and lets the user browse the members of
 * an entity type while writing the script. Entity types come from the data model, sorted by
 * caption. Setting SelectedEntityType raises a change for Properties, and Properties and Methods
 * rebuild their lists on every read by walking the chosen type and its base types. For two
 * built-in item types the members come from .NET reflection; for every other type they come from
 * the repository's field, reference and method definitions. Commands add a block of import lines
 * to the script, open the selected member's item in an edit popup, or copy its ID.
 */
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Data.Client.Model;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class PythonCodeEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept so the window controller can be resolved on first use rather than at construction.
        /// </summary>
        private IUnityContainer _container;
        private IDataModel _dataModel;

        private string _python = "";
        public string Python
        {
            get => _python;
            set
            {
                // The equality check stops bindings from being told of a change when the same text
                // is assigned again.
                if (_python != value)
                {
                    _python = value;
                    NotifyPropertyChanged(() => Python);
                }
            }
        }

        public RelayCommand Refresh { get; set; }
        public RelayCommand AddCommonImports { get; set; }

        public RelayCommand<object> OpenCommand { get; set; }
        public RelayCommand<object> CopyGuidCommand { get; set; }

        private IWindowController _windowController;

        /// <summary>
        /// Resolves IWindowController from the container on first access and caches it, so
        /// resolution only happens when OpenCommand actually runs.
        /// </summary>
        private IWindowController windowController
        {
            get
            {
                if (_windowController == null)
                    _windowController = _container.Resolve<IWindowController>();

                return _windowController;
            }
        }

        public PythonCodeEditorViewModel(string python, IUnityContainer container, IDataModel dataModel)
            : base(container)
        {
            _container = container;
            _dataModel = dataModel;

            // Assigns the backing field directly, so no change notification fires during
            // construction.
            _python = python;

            // Raises the notification without changing the text, which makes bindings read Python
            // again.
            Refresh = new RelayCommand(() => NotifyPropertyChanged(() => Python));
            AddCommonImports = new RelayCommand(() =>
            {
                // Puts the import header in front of the current script, with a blank line
                // between. Every header line ends in CRLF. Running the command again adds a second
                // copy, because nothing checks whether the header is already there.
                Python = 
          @"import System" + "\r\n" +
          @"from System import *" + "\r\n" +
          @"import clr" + "\r\n" +
          @"clr.ImportExtensions(System.Linq)" + "\r\n" +
          "from DataRepositoryShared import * \t\t\t\t\t\t        #RSEntityTypes" + "\r\n" +
          "from System.Collections.Generic import *\t\t\t\t        #List etc" + "\r\n" +
          "from System.Windows.Media import Color\t\t\t\t\t        #Color" + "\r\n" +
          "#from ALNEVIO.JaldaVia.Framework.UI.GSColors import GSColors    #GSColors" + "\r\n" +
          "from ALNEVIO.JaldaVia.Data.Client.Model import * \t\t        #OEEDataItem etc" + "\r\n" +
          "from ALNEVIO.JaldaVia.Framework.Data.Model import *\t        #ReportDataItem etc" + "\r\n" +
          "\r\n"
          + Python;
                NotifyPropertyChanged(() => Python);
            });

            OpenCommand = new RelayCommand<object>(parameter =>
            {
                // Only a member with an item can be opened; a reflection-based member, a synthetic
                // ID entry or no selection has none.
                if (SelectedProperty?.Item != null)
                    windowController.ShowEditViewPopup(SelectedProperty.Item);
            });
            CopyGuidCommand = new RelayCommand<object>(parameter =>
            {
                // Item is dynamic, so ID is resolved at runtime. The copied text is the ID's
                // ToString form; without an item nothing is copied.
                if (SelectedProperty?.Item != null)
                    System.Windows.Clipboard.SetText((SelectedProperty.Item).ID.ToString());
            });
        }

        /// <summary>
        /// Plain auto-property with no change notification. The commands read it only when they
        /// execute.
        /// </summary>
        public PropertyItem SelectedProperty { get; set; }

        /// <summary>
        /// Queries the data model on every read and returns a new list, sorted by Caption.
        /// </summary>
        public List<IRSProxyItem> EntityTypes
        {
            get
            {
                return _dataModel.GetItems(DataRepositoryShared.RSEntityTypes.RSEntityDefinition, true)
                    .OrderBy(x => x.Caption).ToList();
            }
        }

        private IRSProxyItem _selectedEntityType;
        public IRSProxyItem SelectedEntityType
        {
            get
            {
                return _selectedEntityType;
            }
            set
            {
                // Has no equality check and notifies Properties rather than itself, so any
                // assignment makes the member list rebuild.
                _selectedEntityType = value;
                NotifyPropertyChanged(() => Properties);
            }
        }

        /// <summary>
        /// Returns the fields sorted by name, followed by the Methods list. PropertyItem does not
        /// override equality, so Union removes only identical instances; the freshly built method
        /// entries are therefore all appended. With no selected type, both parts are empty.
        /// </summary>
        public List<PropertyItem> Properties
        {
            get
            {
                var fields = new List<PropertyItem>();

                if (SelectedEntityType != null)
                {
                    fields = GetFields(SelectedEntityType);

                    // A synthetic entry with no Item. Its DataType column shows the type's ID as
                    // text, so Open and Copy do nothing for it.
                    fields.Add(new PropertyItem() { PropertyName = "_EntityTypeID", DataType = SelectedEntityType.ID.ToString() });

                    // Only the direct base ID is listed, even though GetFields also adds the
                    // fields of deeper ancestors. The inequality check skips a type that names
                    // itself as its base.
                    if (SelectedEntityType.BaseType != null && SelectedEntityType.BaseType != SelectedEntityType)
                        fields.Add(new PropertyItem() { PropertyName = "_BaseTypeID", DataType = SelectedEntityType.BaseType.ID.ToString() });
                }

                return fields.OrderBy(x => x.PropertyName).Union(Methods).ToList();
            }
        }

        public List<PropertyItem> Methods
        {
            get
            {
                var methods = new List<PropertyItem>();

                if (SelectedEntityType != null)
                {
                    methods = GetMethods(SelectedEntityType);
                }

                // Removes property accessor methods, which reflection reports for the two built-in
                // types as get_X and set_X.
                return methods.OrderBy(x => x.PropertyName).Where(x => (!x.PropertyName.StartsWith("get_") && !x.PropertyName.StartsWith("set_"))).ToList();
            }
        }

        /// <summary>
        /// For the two built-in IDs, creates an instance of the concrete class and lists its public
        /// methods through reflection. This includes inherited ones such as ToString, and these
        /// entries get no Item. All other types use the repository's method definitions, with each
        /// definition stored as Item. Names are formatted as "Name(Type param, ...)" with
        /// parameters in Position order. For example, a reflected method Add(int count) returning
        /// void becomes "Add(System.Int32 count)" with DataType "System.Void".
        /// </summary>
        private List<PropertyItem> GetMethods(IRSProxyItem EntityType)
        {
            var methods = new List<PropertyItem>();

            if (EntityType.ID == DataRepositoryShared.RSEntityTypes.RSOEEDataItem)
            {
                var item = new RSOEEDataItem();
                foreach (MethodInfo mi in item.GetType().GetMethods().Where(x => x.IsPublic).ToList())
                {
                    methods.Add(new PropertyItem()
                    {
                        PropertyName = mi.Name
                            + "(" + string.Join(", ", mi.GetParameters().OrderBy(x => x.Position).Select(x => x.ParameterType.ToString() + " " + x.Name).ToList()) + ")"
                        ,
                        DataType = mi.ReturnType.ToString()
                    });
                }
            }
            else if (EntityType.ID == DataRepositoryShared.RSEntityTypes.RSStopItem)
            {
                var item = new RSStopItem();
                foreach (MethodInfo mi in item.GetType().GetMethods().Where(x => x.IsPublic).ToList())
                {
                    methods.Add(new PropertyItem()
                    {
                        PropertyName = mi.Name
                            + "(" + string.Join(", ", mi.GetParameters().OrderBy(x => x.Position).Select(x => x.ParameterType.ToString() + " " + x.Name).ToList()) + ")"
                        ,
                        DataType = mi.ReturnType.ToString()
                    });
                }
            }
            else
            {
                foreach (var method in EntityType.Methods)
                {
                    var propertyItem = new PropertyItem();
                    propertyItem.PropertyName = (method.Caption) + "("
                        + string.Join(", ", ((RSReferenceCollectionBase)method.Parameters).OrderBy(x => x.Position).Select(x => x.DataType.ToString() + " " + x.Caption).ToList()) + ")";
                    // The return type may be absent, in which case DataType stays null.
                    propertyItem.DataType = method.ReturnDataType?.ToString();
                    propertyItem.Item = method;

                    methods.Add(propertyItem);
                }
            }

            // Appends the base type's methods after the type's own, recursing up the chain. The
            // check only stops a type that names itself as its base.
            if (EntityType.BaseType != null && EntityType.BaseType != EntityType)
            {
                methods.AddRange(GetMethods(EntityType.BaseType));
            }

            return methods;
        }

        /// <summary>
        /// Builds the field list in the same way as GetMethods. The two built-in types contribute
        /// their reflected public properties with full .NET type names. Other types contribute
        /// their field definitions and then their incoming references. The base type's fields are
        /// appended by recursion.
        /// </summary>
        private List<PropertyItem> GetFields(IRSProxyItem EntityType)
        {
            var fields = new List<PropertyItem>();

            if (EntityType.ID == DataRepositoryShared.RSEntityTypes.RSOEEDataItem)
            {
                var x = new RSOEEDataItem();
                foreach (PropertyInfo pi in x.GetType().GetProperties())
                {
                    fields.Add(new PropertyItem() { PropertyName = pi.Name, DataType = pi.PropertyType.ToString() });
                }
            }
            else if (EntityType.ID == DataRepositoryShared.RSEntityTypes.RSStopItem)
            {
                var x = new RSStopItem();
                foreach (PropertyInfo pi in x.GetType().GetProperties())
                {
                    fields.Add(new PropertyItem() { PropertyName = pi.Name, DataType = pi.PropertyType.ToString() });
                }
            }
            else
            {
                foreach (var field in EntityType.FieldDefinitions)
                {
                    var propertyItem = new PropertyItem();
                    propertyItem.PropertyName = field.Caption;
                    // A field with no data type is listed as "(unknown)". A reference field is
                    // shown as its target caption plus its kind; for example, a many-reference to
                    // a type captioned "Order" shows "Order (ManyReference)".
                    if (field.DataType != null)
                    {
                        if (field.IsReference)
                        {
                            if (field.IsManyReference)
                                propertyItem.DataType = (field.DataType.Caption) + " (ManyReference)";
                            else
                                propertyItem.DataType = (field.DataType.Caption) + " (SingleReference)";
                        }
                        else
                        {
                            propertyItem.DataType = (field.DataType.Caption);
                        }
                    }
                    else
                    {
                        propertyItem.DataType = ("(unknown)");
                    }
                    propertyItem.Item = field;
                    fields.Add(propertyItem);
                }

                // Only reference entries from DataTypeChilds are listed. Each is named by its
                // DestinationCaption and typed by the caption of the entity type on the other end.
                foreach (var field in EntityType.DataTypeChilds)
                {
                    if (field.IsReference)
                    {
                        var propertyItem = new PropertyItem();
                        propertyItem.PropertyName = (field.DestinationCaption);
                        propertyItem.Item = field;

                        // The null check is on DataType, but the caption shown comes from
                        // EntityType.
                        if (field.DataType != null)
                        {
                            if (field.IsReference)
                            {
                                // Whether this is many or single depends on
                                // IsManyReferenceEndPoint, not on IsManyReference.
                                if (field.IsManyReferenceEndPoint)
                                    propertyItem.DataType = (field.EntityType.Caption) + " (ManyReference)";
                                else
                                    propertyItem.DataType = (field.EntityType.Caption) + " (SingleReference)";
                            }
                            else
                            {
                                propertyItem.DataType = (field.EntityType.Caption);
                            }
                        }
                        else
                        {
                            propertyItem.DataType = ("(unknown)");
                        }
                        fields.Add(propertyItem);
                    }
                }

            }

            if (EntityType.BaseType != null && EntityType.BaseType != EntityType)
            {
                fields.AddRange(GetFields(EntityType.BaseType));
            }

            return fields;
        }

        /// <summary>
        /// One row of the member list. Its Display attributes order the generated columns as
        /// PropertyName then DataType, and keep Item out of generated columns.
        /// </summary>
        public class PropertyItem
        {
            [Display(Order = 10, AutoGenerateField = true)]
            public string PropertyName { get; set; }

            [Display(Order = 20, AutoGenerateField = true)]
            public string DataType { get; set; }

            /// <summary>
            /// Holds the repository field, reference or method definition behind the row. It is
            /// null for reflected members and for the synthetic ID rows, which is what OpenCommand
            /// and CopyGuidCommand check for.
            /// </summary>
            [Display(AutoGenerateField = false)]
            public dynamic Item { get; set; }
        }
    }
}
