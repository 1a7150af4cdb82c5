/*
 * Shows every entity definition as a tree node that loads its instances only when expanded, and
 * lets the user tick instances to copy them as XML to the clipboard or to disable them. It can
 * also import pasted XML through a popup, save the whole model to an .rsp file, and save all data
 * as JSON when a definition file is found. Ticking or unticking a checkbox updates
 * selectedEntities, which the export and delete commands read. RebuildGuiModel empties that
 * selection and replaces the tree. The checkbox handlers find their tree node, and the node its
 * entity, through the Tag properties that CreateInstanceTreeItem links.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Data.Client.Model;
using ALNEVIO.JaldaVia.Framework.Data;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers;
using Library.DataProxy;
using Library.DataProxy.Helpers;
using DataRepositoryShared.Syncronization;
using Library.DataRepositoryShared.Xml;
using Library.SLLocalStorage;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;

namespace ALNEVIO.JaldaVia.Framework
{
    public class ExportDataViewModel : ViewModelBase
    {
        /// <summary>
        /// When true, a successful clipboard export rebuilds the tree, which also empties the
        /// selection.
        /// </summary>
        private bool clearSelection;
        private IUnityContainer container;
        private DataManager dataManager;
        /// <summary>
        /// When true, the entities just copied to the clipboard are disabled straight after the
        /// copy.
        /// </summary>
        private bool deleteSelectionAfterExport;

        private List<IRSProxyItem> entities = new List<IRSProxyItem>();

        private IEnvironment environment;
        private IMessenger messenger;
        private IDataModel model;
        /// <summary>
        /// Entities currently ticked in the tree, kept unique by ID even when one entity is ticked
        /// at several places; the export and delete commands read it.
        /// </summary>
        private ObservableCollection<IRSProxyItem> selectedEntities = new ObservableCollection<IRSProxyItem>();
        private ILocalDataStore settings;
        private IWindowController windowController;
        /// <summary>
        /// Shared with XMLImportEditorClosed, which reads the editor most recently located by
        /// ImportEntityXml.
        /// </summary>
        private XMLImportViewModel xmlImportEditor;
        /// <summary>
        /// First file in the local models folder whose name starts with "Definition", or null; it
        /// decides whether JSON export is offered.
        /// </summary>
        private string masterFile;
        private Visibility exportJsonVisibility;

        public ExportDataViewModel(IUnityContainer container, IDataModel model, IEnvironment environment, IMessenger messenger,ILocalDataStore settings)
            : base(container)
        {
            
            this.container = container;
            this.model = model;
            this.environment = environment;
            this.messenger = messenger;
            this.settings = settings;
            dataManager = container.Resolve<DataManager>();
            // The window controller lives in the office tools module's child container; if it
            // can't be resolved it stays null and ImportEntityXml shows an alert instead of the
            // popup.
            try
            {
                windowController = container.Resolve<IOfficeToolsModule>().Container.Resolve<IWindowController>();
            }
            catch
            {
                this.environment.Log.Warning("Can't resolve officetools window controller in operatortools", ".ctor");
            }

            xmlImportEditor = this.container.Resolve<ViewModelLocator>().Locate<XMLImportViewModel>();
            // Default for the flag stored in the metadata of every model export.
            CompensateTime = true;
            try
            {
                // An exception here, for example when the folder does not exist, leaves masterFile
                // null and hides JSON export.
                masterFile = Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\Contoso Software\RS Production\Data\Local models", "Definition*").FirstOrDefault();
            }
            catch (Exception)
            {
            }
            if (masterFile != null) ExportJsonVisibility =  Visibility.Visible; else ExportJsonVisibility = Visibility.Hidden;
            BuildTreeView();

            DeleteSelectedEntites =
                new RelayCommand(() =>
                {
                    // Disables and saves each selected entity instead of removing it, then
                    // rebuilds so the tree reloads and the selection is emptied.
                    foreach (IRSProxyItem i in selectedEntities)
                    {
                        i.Disabled = true;
                        this.model.Save(i);
                    }
                    RebuildGuiModel();
                });

            ImportEntityXml = new RelayCommand(() =>
            {

                // Locates the editor again and clears its text, so closing the popup cannot import
                // text from an earlier import.
                xmlImportEditor = this.container.Resolve<ViewModelLocator>().Locate<XMLImportViewModel>();
                xmlImportEditor.StringValue = "";
                if (windowController == null) Telerik.Windows.Controls.RadWindow.Alert("Can't import in operatortools"); else
                windowController.ShowViewPopup(xmlImportEditor, false, "Import Xml", XMLImportEditorClosed, null, null, 798, 598, true, null, false);
            });

            ExportSelectedEntities =
                new RelayCommand(
                    () =>
                    {
                        // Converts the selected proxies using the entity definitions and writes
                        // them as XML under the root element "RSEntities".
                        var s = new XmlSerializer();
                        var converter = new DataConverter(this.container.Resolve<DataManager>().EntityDefinitions,this.container.Resolve<ISerializeHelper>());
                        Clipboard.SetText(s.ToXml("RSEntities", converter.UnBoxItems(selectedEntities),2));

                        // Deletion runs only after the clipboard is filled, so the copied XML
                        // holds the entities as they were before Disabled was set.
                        if (deleteSelectionAfterExport)
                        {
                            DeleteSelectedEntites.Execute(null);
                        }
                        // Deleting already rebuilds the tree, so when both flags are set the
                        // rebuild happens twice.
                        if (clearSelection)
                        {
                            RebuildGuiModel();
                        }
                    });

            ExportModel =
                new RelayCommand(
                    () =>
                    {
                        var dlg = new SaveFileDialog();
                        dlg.Filter = "Local models | *.rsp";
                        dlg.DefaultExt = "rsp";
                        var dataPath = this.settings.GetLocalDataDirectory();

                        // Creates the data folder first so the dialog can open in it.
                        if (!Directory.Exists(dataPath)) Directory.CreateDirectory(dataPath);

                        dlg.InitialDirectory = dataPath;
                        
                        // With installation ID 7 the name reads "Installation-7-" plus a 14-digit
                        // yyyyMMddHHmmss stamp, then "-" and the installation caption when one is
                        // known.
                        dlg.FileName = "Installation-" + this.settings.StoredInstallationID.ToString() + "-" +
                                       DateTime.Now.ToString("yyyyMMddHHmmss");
                        if (this.environment.Installation != null)
                        {
                            dlg.FileName += "-" + this.environment.Installation.Caption;
                        }
                        bool? r = dlg.ShowDialog();
                        // ShowDialog returns false or null on cancel; only an explicit true starts
                        // the export.
                        if (r.HasValue && r.Value)
                        {
                            // Runs off the UI thread and isn't awaited; an exception from the
                            // export is logged and shown back on the UI thread.
                            Task.Factory.StartNew(() => dataManager.ExportModelToFile(dlg.FileName, new LocalDbMetaData { CreateDate = RSDateTime.Now, CompensateTime = CompensateTime }))
                                .ContinueWith(t =>
                                {
                                    // t.Exception is an AggregateException, so its InnerException
                                    // carries the first error the export threw.
                                    this.environment.Log.Error("Could not export the model to " + dlg.FileName, t.Exception.InnerException, "ExportModel");
                                    Telerik.Windows.Controls.RadWindow.Alert("Could not export the model: " + t.Exception.InnerException.Message);
                                }, System.Threading.CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    });

            ExportAllJson = new RelayCommand(ExportJson);
        }

        /// <summary>
        /// Runs synchronously on the calling thread and saves all file data through a MasterStorage
        /// built over masterFile.
        /// </summary>
        private void ExportJson()
        {
            var sl = new MasterStorage(new Log(), container, masterFile,false,false);
            sl.SaveAllFileData(environment);
        }

        public bool ClearSelection
        {
            get { return clearSelection; }
            set
            {
                clearSelection = value;
                NotifyPropertyChanged(() => ClearSelection);
            }
        }

        /// <summary>
        /// Read each time ExportModel runs, so a change made before saving applies to that export.
        /// </summary>
        public bool CompensateTime { get; set; }

        public RelayCommand DeleteSelectedEntites { get; set; }

        public bool DeleteSelectionAfterExport
        {
            get { return deleteSelectionAfterExport; }
            set
            {
                deleteSelectionAfterExport = value;
                NotifyPropertyChanged(() => DeleteSelectionAfterExport);
            }
        }

        public List<IRSProxyItem> Entities
        {
            get { return entities; }
            set { entities = value; }
        }

        public RelayCommand ExportAllJson { get; set; }

        public Visibility ExportJsonVisibility { get { return exportJsonVisibility; } set { exportJsonVisibility = value; } }

        public RelayCommand ExportModel { get; set; }

        public RelayCommand ExportSelectedDefinitions { get; set; }

        public RelayCommand ExportSelectedEntities { get; set; }

        public RelayCommand ImportEntityXml { get; set; }

        public RelayCommand RefreshServerCache { get; set; }

        public RelayCommand SelectionChanged { get; set; }

        public List<TreeViewItem> TreeItems { get; set; }

        /// <summary>
        /// Empties the current list and the selection; BuildTreeView then assigns a new list, so
        /// every expanded node and tick is discarded.
        /// </summary>
        private void RebuildGuiModel()
        {
            TreeItems.Clear();
            SelectedEntities.Clear();
            BuildTreeView();
        }

        public ObservableCollection<IRSProxyItem> SelectedEntities
        {
            get { return selectedEntities; }
            set { selectedEntities = value; }
        }

        /// <summary>
        /// Creates one top-level node per definition, ordered by caption, with the definition in
        /// Tag; its instances load only when treeItem_DefinitionExpanded runs.
        /// </summary>
        private void BuildTreeView()
        {
            TreeItems = new List<TreeViewItem>();
            foreach (RSMetaEntity d in container.Resolve<DataManager>().EntityDefinitions.Values.OrderBy(i => i.Caption).ToList())
            {
                var item = new TreeViewItem();
                item.Header = d.Caption;
                item.Tag = d;
                item.Expanded += treeItem_DefinitionExpanded;
                TreeItems.Add(item);
            }

            NotifyPropertyChanged(() => TreeItems);
        }

        /// <summary>
        /// The same entity can appear under several definitions or references, so it is added only
        /// if no selected entity has its ID.
        /// </summary>
        private void chk_InstanceChecked(object sender, RoutedEventArgs e)
        {
            var box = sender as CheckBox;
            var treeItem = box.Tag as TreeViewItem;
            IRSProxyItem instance = treeItem.Tag as IRSProxyItem;

            if (selectedEntities.FirstOrDefault(i => i.ID == instance.ID) == null) selectedEntities.Add(instance);

            // References are loaded once, on the first tick; a node that already has children
            // keeps them.
            if (treeItem.Items.Count == 0)
            {
                IOrderedEnumerable<RSReferenceInfo> references = instance.GetReferences().OrderBy(r => r.Caption);
                foreach (RSReferenceInfo reference in references)
                {
                    treeItem.Items.Add(CreateReferenceTreeItem(reference));
                }
            }
        }

        private void chk_InstanceUnchecked(object sender, RoutedEventArgs e)
        {
            var box = sender as CheckBox;
            var treeItem = box.Tag as TreeViewItem;
            // Deselects the instance and everything ticked beneath it before the children are
            // dropped, because once removed they can no longer be unticked. An entity still ticked
            // at another place in the tree is then selected again.
            DeselectItems(treeItem);
            treeItem.Items.Clear();
            foreach (TreeViewItem definition in TreeItems)
                SelectTickedItems(definition);
        }

        /// <summary>
        /// Links the pieces through Tag: the checkbox points to its tree item and the item points
        /// to the instance, as the check handlers expect.
        /// </summary>
        private TreeViewItem CreateInstanceTreeItem(IRSProxyItem instance)
        {
            var chk = new CheckBox { Content = instance.Caption };

            var item = new TreeViewItem { Header = chk, Tag = instance };
            chk.Checked += chk_InstanceChecked;
            chk.Unchecked += chk_InstanceUnchecked;
            chk.Tag = item;
            return item;
        }

        /// <summary>
        /// The group node has no Tag, so DeselectItems and SelectTickedItems pass through it to its
        /// instances; an empty many-reference or a null single reference leaves it with no
        /// children.
        /// </summary>
        private TreeViewItem CreateReferenceTreeItem(RSReferenceInfo reference)
        {
            var referenceItem = new TreeViewItem();
            referenceItem.Header = reference.Caption;
            if (reference.IsManyReference && reference.Items != null && reference.Items.Count > 0)
            {
                foreach (IRSProxyItem instance in reference.Items)
                {
                    referenceItem.Items.Add(CreateInstanceTreeItem(instance));
                }
            }
            else if (!reference.IsManyReference && reference.Item != null)
            {
                referenceItem.Items.Add(CreateInstanceTreeItem(reference.Item));
            }

            return referenceItem;
        }

        /// <summary>
        /// Walks the subtree depth-first and removes each instance it meets through the
        /// collection's own equality, whereas additions compare IDs.
        /// </summary>
        private void DeselectItems(TreeViewItem item)
        {
            var i = item.Tag as IRSProxyItem;
            if (i != null)
            {
                if (selectedEntities.Contains(i)) selectedEntities.Remove(i);
            }

            if (item.Items.Count > 0)
            {
                foreach (TreeViewItem child in item.Items)
                {
                    DeselectItems(child);
                }
            }
        }

        /// <summary>
        /// Depth-first walk that adds each ticked instance not yet selected by ID; an unticked
        /// instance has had its children cleared, so nothing below it gets added.
        /// </summary>
        private void SelectTickedItems(TreeViewItem item)
        {
            foreach (TreeViewItem child in item.Items)
            {
                var i = child.Tag as IRSProxyItem;
                if (i != null && (child.Header as CheckBox)?.IsChecked == true && selectedEntities.FirstOrDefault(s => s.ID == i.ID) == null)
                    selectedEntities.Add(i);
                SelectTickedItems(child);
            }
        }

        /// <summary>
        /// Loads the definition's instances, ordered by caption, on the first expansion only; a
        /// definition with no instances is queried again each time it is expanded.
        /// </summary>
        private void treeItem_DefinitionExpanded(object sender, RoutedEventArgs e)
        {
            var treeItem = sender as TreeViewItem;
            RSMetaEntity d = treeItem.Tag as RSMetaEntity;
            if (treeItem.Items.Count == 0)
            {
                List<IRSProxyItem> items = model.GetItems(d.ID, true).OrderBy(i => i.Caption).ToList();
                foreach (IRSProxyItem instance in items)
                {
                    treeItem.Items.Add(CreateInstanceTreeItem(instance));
                }
            }
        }

        private void XMLImportEditorClosed()
        {
            // Empty text means nothing to import; otherwise only the parts ticked in the editor
            // are passed along with the XML.
            if (!string.IsNullOrEmpty(xmlImportEditor.StringValue))
            {
                IEnumerable<IRSProxyItem> selection = xmlImportEditor.Parts.Where(p => p.IsSelected).Select(p => p.Part);

                container.Resolve<IDataModel>().ImportEntitiesFromXML(xmlImportEditor.StringValue, selection.ToList());
            }
        }
    }
}
