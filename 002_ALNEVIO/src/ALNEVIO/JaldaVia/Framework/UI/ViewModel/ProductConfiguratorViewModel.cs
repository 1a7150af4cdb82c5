/*
 * Backs a WPF screen for editing which product features each license enables and which entity
 * elements each feature includes. InitUI creates the commands and loads licenses and features from
 * the environment's LicenseHandler and ProductFeatureHandler. Selecting a license fills the
 * included and available feature lists, and selecting a feature rebuilds two element trees grouped
 * by entity type. The include and exclude commands first update the handler with the selected leaf
 * elements, then move those same nodes between the trees without a full rebuild. Other commands
 * copy a feature, export all elements as XML to the clipboard, run a stored Python script and set
 * a preview license on the handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using ALNEVIO.JaldaVia.Framework.Infrastructure.License;

using ALNEVIO.JaldaVia.Framework.Messages;
using Microsoft.Practices.Unity;
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Utils;
using Library.DataRepositoryShared.Xml;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Data;
using Library.DataProxy;
using Library.DataProxy.Helpers;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.Scripting;
using Library.DataRepositoryShared;
using DataRepositoryShared;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
	public class ProductConfiguratorViewModel : ViewModelBase
	{
		private readonly Model.IEnvironment environment;
		private readonly IUnityContainer container;
		private readonly ILog log;
		private readonly IMessenger messenger;
		private readonly IDispatcherHelper dispatcher;

		public ObservableCollection<ILicenseBase> Licenses{ get; } = new ObservableCollection<ILicenseBase>();
		public ObservableCollection<IProductFeature> AvailableFeatures{ get; } = new ObservableCollection<IProductFeature>();
		public ObservableCollection<IProductFeature> IncludedFeatures{ get; } = new ObservableCollection<IProductFeature>();
		public ObservableCollection<IProductFeature> AllFeatures{ get; } = new ObservableCollection<IProductFeature>();

		public ObservableCollection<FeatureElementUI> AvailableElements{ get; } = new ObservableCollection<FeatureElementUI>();
		public ObservableCollection<FeatureElementUI> SelectedElementsToInclude{ get; } = new ObservableCollection<FeatureElementUI>();
		public ObservableCollection<FeatureElementUI> IncludedElements{ get; } = new ObservableCollection<FeatureElementUI>();
		public ObservableCollection<FeatureElementUI> SelectedElementsToExclude{ get; } = new ObservableCollection<FeatureElementUI>();

		
		#region Properties (18) 

		ILicenseBase currentLicense;
		public Guid NoLicense{ get { return Guid.Empty;} }
		public Guid TrackLicense{ get { return new Guid("4d8da7d1-f422-4ab4-9178-b378b9fabb8e");} }
		public Guid PulseLicense{ get { return new Guid("1fa7583e-0ff2-428e-ae71-57f5fbf79fc5");} }
		public Guid TeamLicense{ get { return new Guid("b1d4197d-0d96-4f91-8183-8529d2787c8c");} }
		/// <summary>
		/// Sets FeaturePreviewTest through dynamic, so a handler without that property fails only
		/// at run time.
		/// </summary>
		private void TestLicenseAction(Guid license)
		{
		    ((dynamic)environment.ProductFeatureHandler).FeaturePreviewTest = license;
            
		}

		/// <summary>
		/// Converts every element known to the handler with a DataConverter, built from the
		/// container's entity definitions and serialize helper, and puts the resulting XML, rooted
		/// at RSEntities, on the clipboard as text.
		/// </summary>
		private void ExportFeaturesAction()
        {
            var elements = environment.ProductFeatureHandler.GetAllElements().ToList();
            var serializer = new XmlSerializer();
            var dataConverter = new DataConverter(environment.Container.Resolve<DataManager>().EntityDefinitions, environment.Container.Resolve<ISerializeHelper>());
            var elementsToExport = dataConverter.UnBoxItems(elements);


            Clipboard.SetText(serializer.ToXml(
                rootTag: "RSEntities",
                serializables: elementsToExport));
        }

        /// <summary>
        /// Loads a fixed script item by ID and runs its code in a fresh console scope. The current
        /// environment is exposed to the script as _environment. All member access is dynamic, so a
        /// missing item or member throws at run time.
        /// </summary>
        private void UpdateConfluenceAction()
		{
		    dynamic scriptItem = environment.Model.GetItem(new Guid("6365be5f-a5b2-4a01-9580-e86ebb54a36c"));

            var pythonHost = container.Resolve<IPythonHost>();
		    var scope = pythonHost.CreateConsoleScope();

            scope.SetVariable("_environment", environment);
            scriptItem.Python.ExecuteExpression(scriptItem.Code.Value, scope);
		}


		public ILicenseBase CurrentLicense {
			get => currentLicense;
			// Setting this does not refresh the feature lists; LicenseSelectedAction calls
			// UpdateLicenseUI after it.
			set
			{
				
				if (value != currentLicense)
				{
					currentLicense = value;
					NotifyPropertyChanged("CurrentLicense");
				}
			}
		}
		
		IProductFeature currentFeature;

		#endregion Properties 
		public ProductConfiguratorViewModel(IUnityContainer container, Model.IEnvironment environment, ILog log)
			: base(container)
		{
			// Fields are assigned before InitUI because InitUI reads environment and log.
			this.container = container;
			this.environment = environment;
			this.log = log;
            
            InitUI();
		}
        public string FilterString{
            get => filterString;
            // Every assignment rebuilds the element trees, even when the value has not changed.
            set{
                filterString = value;
                UpdateFeatureUI();
            }
        }

        private string filterString = "";

        #region UI Actions

        #region Commands (8) 

        public RelayCommand<ILicenseBase> LicenseSelectedCommand { get; private set; }
		
		/// <summary>
		/// Gets the FeatureSelectedCommand.
		/// </summary>
		public RelayCommand<IProductFeature> FeatureSelectedCommand { get; private set; }
		/// <summary>
		/// Gets the CopyFeatureCommand.
		/// </summary>
		public RelayCommand CopyFeatureCommand { get; private set; }
        /// <summary>
        /// Gets the ExportFeaturesCommand.
        /// </summary>
        public RelayCommand ExportFeaturesCommand { get; private set; }
		/// <summary>
		/// Gets the TestLicenseCommand.
		/// </summary>
		public RelayCommand<Guid> TestLicenseCommand { get; private set; }
		
		/// <summary>
		/// Gets the UpdateConfluenceCommand.
		/// </summary>
		public RelayCommand UpdateConfluenceCommand { get; private set; }
		/// <summary>
		/// Gets the IncludeElementCommand.
		/// </summary>
		public RelayCommand IncludeElementCommand { get; private set; }

		/// <summary>
		/// Gets the ExcludeElementCommand.
		/// </summary>
		public RelayCommand ExcludeElementCommand { get; private set; }

		#endregion Commands 

		void LicenseSelectedAction(ILicenseBase license)
		{
			CurrentLicense = license;
			UpdateLicenseUI();
		}
		
		/// <summary>
		/// The commands are created before any data is loaded, so they exist even if loading
		/// throws. Exceptions are logged and swallowed, and IsBusy is reset in finally whether or
		/// not loading succeeded. The backing field of FilterPackagedElements is set directly, so
		/// no notification or rebuild runs while no feature is selected yet.
		/// </summary>
		void InitUI()
		{
			IsBusy = true;
			
			filterPackagedElements = true;
			
			try
			{

				
				LicenseSelectedCommand = new RelayCommand<ILicenseBase>(LicenseSelectedAction);
				FeatureSelectedCommand = new RelayCommand<IProductFeature>(FeatureSelectedAction);
				CopyFeatureCommand = new RelayCommand(CopyFeatureAction);
				UpdateConfluenceCommand = new RelayCommand(UpdateConfluenceAction);
				IncludeElementCommand = new RelayCommand(IncludeElement);
				ExcludeElementCommand = new RelayCommand(ExcludeElement);
			    ExportFeaturesCommand = new RelayCommand(ExportFeaturesAction);
				TestLicenseCommand = new RelayCommand<Guid>(TestLicenseAction);

				// something went wrong during construction. Refresh caches.
				if (environment.ProductFeatureHandler.GetAllFeatures().Count() == 0)
					environment.ProductFeatureHandler.RefreshCaches();
				
				Licenses.Clear();
				foreach(var l in environment.LicenseHandler.AllLicenses.OrderBy(x => x.Name))
					Licenses.Add(l);
				
				// Assigning the property only sets the license; the feature lists stay empty until
				// LicenseSelectedCommand runs UpdateLicenseUI.
				CurrentLicense = Licenses.FirstOrDefault();
				
				
				foreach(var l in environment.ProductFeatureHandler.GetAllFeatures().OrderBy(x => x.Name))
					AllFeatures.Add(l);
				
				CurrentFeature = AllFeatures.FirstOrDefault();
				
				
			}
			catch (Exception e) {
				log.UnhandledException(e, "InitUI");
				
			}
			finally {
				IsBusy = false;
			}
			
		}


		/// <summary>
		/// Deselects the element, removes it from its entity-type group in the source tree, and
		/// appends it to the matching group in the target tree. If the target has no such group, a
		/// new one is created and named after the caption of the entity-type item. The appended
		/// node is not re-sorted; the next UpdateFeatureUI restores caption order.
		/// </summary>
		void MoveElement(FeatureElementUI element,
            ObservableCollection<FeatureElementUI> from,
            ObservableCollection<FeatureElementUI> to)
		{
		    element.IsSelected = false;

            var fromRoot = from.FirstOrDefault(x => x.ID == element.Context.EntityTypeID);
            var toRoot = to.FirstOrDefault(x => x.ID == element.Context.EntityTypeID);

		    if (fromRoot != null)
		    {
		        fromRoot.Remove(element);
		    }

		    if (toRoot != null)
		    {
		        toRoot.Add(element);
		    }
		    else
		    {
		        toRoot = new FeatureElementUI()
		        {
		            ID = element.Context.EntityTypeID,
                    Name = environment.Model.GetItem(element.Context.EntityTypeID).Caption


                };
		        toRoot.Children.Add(element);
		        
		        to.Add(toRoot);
		    }
        }


        /// <summary>
        /// Group nodes have no Context, so selected groups are only deselected and never moved.
        /// </summary>
        void MoveElements(ObservableCollection<FeatureElementUI> from, ObservableCollection<FeatureElementUI> to){
            
			if (currentFeature != null){

                foreach(var item in GetSelectedElements(from))
                {
                    if (item.Context != null)
                        MoveElement(item, from, to);
					else
                        item.IsSelected = false;
                }
			}
		}

		/// <summary>
		/// The handler is updated before MoveElements runs, because MoveElement clears IsSelected.
		/// Calling them in the other order would leave GetSelectedElements with nothing to find.
		/// </summary>
		void ExcludeElement()
		{
			var elementsToUpdate = GetSelectedElements(IncludedElements).Where(x => x.Context != null);
			foreach(var item in elementsToUpdate)
				environment.ProductFeatureHandler.RemoveElementFromFeature(currentFeature, item.Context);
			
			MoveElements(IncludedElements, AvailableElements);
		}
		
		void IncludeElement()
		{
			var elementsToUpdate = GetSelectedElements(AvailableElements).Where(x => x.Context != null);
			foreach(var item in elementsToUpdate)
				environment.ProductFeatureHandler.AddElementToFeature(currentFeature, item.Context);
			
			MoveElements(AvailableElements, IncludedElements);
		}

		/// <summary>
		/// Walks the tree depth first and returns selected nodes at any level, each parent before
		/// its children.
		/// </summary>
		List<FeatureElementUI> GetSelectedElements(IEnumerable<FeatureElementUI> elements){
			
			var result = new List<FeatureElementUI>();
			
			foreach(var item in elements)
			{
				if (item.IsSelected)
					result.Add(item);
				
				result.AddRange(GetSelectedElements(item.Children));
			}
			return result;
		}
		
		/// <summary>
		/// Copies all properties of the selected feature into a new entity. Name, ID and IsNew are
		/// set after the copy, so they overwrite whatever it put there. For example, "Base" is
		/// saved as "Base Copy" with a fresh Guid.
		/// </summary>
		void CopyFeatureAction()
		{
			dynamic feature =  environment.Model.CreateNew(RSEntityTypes.ProductFeature);
			dynamic selected = environment.Model.GetItem(CurrentFeature.ID);
			
			feature = ALNEVIO.JaldaVia.Utils.TypeHelper.CopyProperties(selected, feature);
			
			feature.Name = selected.Name + " Copy";
			
			feature.ID = Guid.NewGuid();
			feature.IsNew = true;
			environment.Model.Save(feature);
		}

		void FeatureSelectedAction(IProductFeature feature)
		{
			CurrentFeature = feature;
			UpdateFeatureUI();
		}

        /// <summary>
        /// Top-level group expansion is saved by group ID before clearing and restored after the
        /// rebuild. The dictionaries persist across calls, so a group that a filter hides and later
        /// shows again gets its old state back.
        /// </summary>
        void UpdateFeatureUI()
        {

            foreach (FeatureElementUI item in AvailableElements)
                isExpandedAvailable[item.ID] = item.IsExpanded;

            foreach (FeatureElementUI item in IncludedElements)
                isExpandedIncluded[item.ID] = item.IsExpanded;


            AvailableElements.Clear();
			
			IncludedElements.Clear();
			
			if (currentFeature != null)
			{
			    // The filter is a case-insensitive substring match on Caption, so "menu" matches
			    // "Main Menu".
			    var allElements = environment.ProductFeatureHandler.GetAllElements().
			        Where(x => x.Caption.ToLower().Contains(filterString.ToLower()));

				var includedElements = environment.ProductFeatureHandler.GetAllElements(currentFeature).
                    Where(x => x.Caption.ToLower().Contains(filterString.ToLower()));
            
			    // Only the available tree is filtered: it keeps elements whose Features collection
			    // is empty. Included elements are shown regardless.
			    if (FilterPackagedElements)
			    {
			        allElements = allElements.Cast<object>().Where(x => 
			            ((dynamic)x).Features.Count == 0).Cast<IRSProxyItem>();
			    }

				IncludedElements.AddRange(BuildElementTree(includedElements));
				// Except drops elements already in the current feature, so no element appears in
				// both trees.
				AvailableElements.AddRange(BuildElementTree(allElements.Except(includedElements)));


                foreach(var item in AvailableElements.Where(x => isExpandedAvailable.ContainsKey(x.ID)))
                    item.IsExpanded = isExpandedAvailable[item.ID];

                foreach(var item in IncludedElements.Where(x => isExpandedIncluded.ContainsKey(x.ID)))
                    item.IsExpanded = isExpandedIncluded[item.ID];
            }
		}


        Dictionary<Guid, bool> isExpandedAvailable = new Dictionary<Guid, bool>();
        Dictionary<Guid,bool> isExpandedIncluded = new Dictionary<Guid, bool>();

        /// <summary>
        /// Items are sorted by caption and then grouped by EntityTypeID. GroupBy keeps
        /// first-appearance order, so groups are ordered by their alphabetically first item.
        /// Children are re-sorted by their computed Name, which can carry a path prefix.
        /// </summary>
        List<FeatureElementUI> BuildElementTree(IEnumerable<IRSProxyItem> elements)
		{
			var result = new List<FeatureElementUI>();
			FeatureElementUI elementType;

			foreach( var typeGroup in elements.Cast<dynamic>().OrderBy(x => x.Caption).GroupBy(x => x.EntityTypeID))
			{
				elementType = new FeatureElementUI()
				{
				    ID = typeGroup.Key,
				    Name = environment.Model.GetItem(typeGroup.Key).Caption
				};

				typeGroup.Select(x => new FeatureElementUI
					{
					    ID = x.ID,
						Name = GetElementCaption(x),
					    Context  = x,
					    Icon = GetElementIcon(x)
                        
					}).
					OrderBy(x => x.Name).
					ToList().
					ForEach(x => elementType.Children.Add(x));
				
				result.Add(elementType);
			}
			
			return result;
		}

		/// <summary>
		/// Appends the captions of the features holding the item, joined by " | ". For example,
		/// Report in features A and B becomes "Report      - A | B"; an item in no feature keeps
		/// its bare caption.
		/// </summary>
		string GetElementCaption(dynamic item)
		{
			var separator = " | ";

			var features = ((IEnumerable<IRSProxyItem>)item.Features).Select( x => x.Caption);
			var featuresCaption = String.Join(separator, features);
			
			if (!String.IsNullOrWhiteSpace(featuresCaption))
		  		featuresCaption = "      - " + featuresCaption;
		  		
			return $"{GetElementDetailCaption(item)}{featuresCaption}";
			
		}
		
		/// <summary>
		/// Checks are made in order. For a menu item, operator tools take precedence over a parent
		/// menu: "Operator tools \ Open" wins over "File \ Open". A script with namespace tools.io
		/// and caption run becomes "tools.io.run". Everything else returns its caption.
		/// </summary>
		static string GetElementDetailCaption(dynamic item)
		{
		    if (item.EntityTypeID == RSEntityTypes.RSMenuItem)
		    {
		        if (item.OperatorToolsEnabled)
		        {
		            return $@"Operator tools \ {item.Caption}";
		        }

		        if (item.ParentMenu != null)
		        {
		            return $@"{item.ParentMenu.Caption} \ {item.Caption}";
		        }
		    }


		    if (item.EntityTypeID == RSEntityTypes.RSPythonScript &&
		        !String.IsNullOrWhiteSpace(item.Namespace))
		    {
		        return $"{item.Namespace}.{item.Caption}";
            }


            return $"{item.Caption}";

		}
		/// <summary>
		/// Returns either a BitmapImage decoded from a script's base64 CustomImage or a pack
		/// resource path string. That is why the return type is object. Scripts without a usable
		/// custom image get the shared Python icon.
		/// </summary>
		private object GetElementIcon(dynamic item)
		{
		    if (item.EntityTypeID == RSEntityTypes.RSPythonScript)
		    {
		        var result = ALNEVIO.JaldaVia.Utils.TypeHelper.PropertyExists(item, "CustomImage");

                if(result && item.CustomImage != null && !String.IsNullOrWhiteSpace(item.CustomImage.Base64))
                {
                    byte[] array = Convert.FromBase64String(item.CustomImage.Base64);

                    var img = new BitmapImage();
                    img.BeginInit();
                    img.StreamSource = new MemoryStream(array);
                    img.EndInit();
                    return img;
                }
                else
                {
		            return $"/RSPResource;component/Images/Icons/Workflow/Python.png";

		        }
		    }

		    // For every other entity type, the resource path ends with the entity type ID itself.
		    return $"/RSPResource;component/Images/EntityIcons/{item.EntityTypeID}";
		}
		
		/// <summary>
		/// Included features are those whose IDs appear in the license's EnablesProductFeatures.
		/// Available features are all remaining features, found by Except against IncludedFeatures.
		/// A null license leaves both lists empty.
		/// </summary>
		void UpdateLicenseUI()
		{
			AvailableFeatures.Clear();
			IncludedFeatures.Clear();
			
			if (currentLicense != null)
			{
				
				foreach(var feature in environment.ProductFeatureHandler.GetAllFeatures().Where(x => currentLicense.EnablesProductFeatures.Contains(x.ID)))
					IncludedFeatures.Add(feature);
				
				
				foreach(var feature in environment.ProductFeatureHandler.GetAllFeatures().Except(IncludedFeatures))
					AvailableFeatures.Add(feature);
				
			}
			
			
			
			
		}
		#endregion  
		
		#region IDisposable
		
		protected override void Dispose(bool disposing)
		{
			
			base.Dispose(disposing);
		}
		#endregion
		#region Properties

		public IProductFeature CurrentFeature
		{
			get => currentFeature; 
			set
			{
				// Setting this alone does not rebuild the element trees; FeatureSelectedAction
				// calls UpdateFeatureUI after it.
				if (value != currentFeature)
				{
					currentFeature = value;
					NotifyPropertyChanged("CurrentFeature");
				}
			}
		}

		public bool FilterPackagedElements
		{
			get => filterPackagedElements; 
			set
			{
				// A change notifies the view and rebuilds the trees at once, so the available list
				// reflects the new flag.
				if (filterPackagedElements != value)
				{
					filterPackagedElements = value;
					NotifyPropertyChanged("FilterPackagedElements");
					UpdateFeatureUI();
				}
			}
		}
		#endregion
		#region Data

		bool filterPackagedElements;

		#endregion Data
	}
}
