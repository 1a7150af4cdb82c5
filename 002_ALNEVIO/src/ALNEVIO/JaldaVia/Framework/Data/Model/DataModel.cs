using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Scripting;
using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using DataRepositoryShared.Syncronization.RSClient;
using Library.DataProxy.Model;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    /// <summary>
    /// The model the environment hands out: its public GetItems yields the items as dynamic, so
    /// callers reach their fields by name; through IDataModel the same items are IRSProxyItem.
    /// It holds the items of the container's IDataStore. Each type is described by a definition
    /// item (type RSEntityDefinition, ID the type's Guid) whose field items give each field's
    /// data type; stored values are typed by them. Saves go to the store at once; a save the
    /// store refuses stays pending, is tried again with the next save, and is reported through
    /// SyncStatusMessage.
    /// </summary>
    public class DataModel : IDataModel
    {
        private static readonly TimeSpan OverdueAfter = TimeSpan.FromMinutes(1);

        private readonly IUnityContainer container;
        private readonly Dictionary<Guid, RSProxyItem> items = new Dictionary<Guid, RSProxyItem>();
        private readonly List<PendingChange> pendingChanges = new List<PendingChange>();
        private bool connectionActive = true;

        public DataModel(IUnityContainer container)
        {
            this.container = container;
        }

        internal IPythonHost PythonHost
        {
            get { return container.Resolve<IPythonHost>(); }
        }

        internal IEnumerable<RSProxyItem> AllItems
        {
            get { lock (items) { return items.Values.ToList(); } }
        }

        /// <summary>
        /// Reads every item of the registered IDataStore, replacing what the model held.
        /// </summary>
        public void Load()
        {
            var data = container.Resolve<IDataStore>().GetItems().ToList();
            // The definitions are not filled in yet, so base types are read from the data.
            var byID = data.ToDictionary(x => x.ID);
            lock (items)
            {
                items.Clear();
                foreach (var d in data)
                    items[d.ID] = NewItem(d.ID, d.EntityTypeID, type => byID.TryGetValue(type, out var t) && t.References.TryGetValue("BaseType", out var baseType) ? baseType : Guid.Empty);
            }
            Fill(data);
        }

        public dynamic GetItem(Guid id)
        {
            return Find(id);
        }

        /// <summary>
        /// The item with that id; with a type given, only when it is of that type (or, with
        /// includeDerivedTypes, of a type derived from it).
        /// </summary>
        public dynamic GetItem(Guid entityTypeID, Guid id, bool includeDerivedTypes = true)
        {
            var item = Find(id);
            if (item == null || entityTypeID == Guid.Empty || IsOfType(item.EntityTypeID, entityTypeID, includeDerivedTypes))
                return item;
            return null;
        }

        /// <summary>
        /// The items of that type that are not disabled (a disabled item counts as deleted), with
        /// includeDerivedTypes also those of the types derived from it.
        /// </summary>
        public IEnumerable<dynamic> GetItems(Guid entityTypeID, bool includeDerivedTypes)
        {
            return AllItems.Where(x => !x.Disabled && IsOfType(x.EntityTypeID, entityTypeID, includeDerivedTypes)).ToList();
        }

        IEnumerable<IRSProxyItem> IDataModel.GetItems(Guid entityTypeID, bool includeDerivedTypes)
        {
            return GetItems(entityTypeID, includeDerivedTypes).Cast<IRSProxyItem>();
        }

        /// <summary>
        /// A new item of that type, marked new, with every field its type declares at its
        /// default. The model holds it from its first save.
        /// </summary>
        public dynamic CreateNew(Guid entityTypeID, object viewModel = null)
        {
            var item = NewItem(Guid.NewGuid(), entityTypeID, BaseTypeOf);
            item.IsNew = true;
            var values = new Dictionary<string, object>();
            foreach (var field in GetFieldDefinitions(entityTypeID))
                values[field.Caption] = GetDefaultValue(field);
            item.SetFields(values);
            return item;
        }

        public void Save(IRSProxyItem item)
        {
            var proxyItem = item as RSProxyItem;
            if (proxyItem == null)
                throw new ArgumentException("Only model items can be saved.", nameof(item));

            lock (items)
            {
                items[proxyItem.ID] = proxyItem;
            }
            proxyItem.Model = this;
            lock (pendingChanges)
            {
                // An item saved again while pending keeps its place, its age and its failure.
                var pending = pendingChanges.FirstOrDefault(x => x.Item.ID == proxyItem.ID);
                if (pending == null)
                    pendingChanges.Add(new PendingChange { Item = proxyItem, Queued = DateTime.Now });
                else
                    pending.Item = proxyItem;
            }
            SendSyncStatus();
            SendPendingChanges();
        }

        /// <summary>
        /// Reads the items of XML that the export writes (the clipboard export or a model file),
        /// replaces or adds them and saves them. Imported items whose type has a Parts field get
        /// the given parts added to it.
        /// </summary>
        public void ImportEntitiesFromXML(string xml, List<IRSProxyItem> parts)
        {
            var data = XDocument.Parse(xml).Descendants(nameof(RSItemDataProxy)).Select(ReadItemData).ToList();
            lock (items)
            {
                foreach (var d in data.Where(x => !items.ContainsKey(x.ID)))
                    items[d.ID] = NewItem(d.ID, d.EntityTypeID, BaseTypeOf);
            }
            var imported = Fill(data);

            foreach (var item in imported)
            {
                if (parts != null && parts.Count > 0 && GetFieldDefinition(item.EntityTypeID, "Parts") != null)
                {
                    var itemParts = (RSReferenceCollectionBase)((dynamic)item).Parts;
                    foreach (var part in parts.Where(p => !itemParts.Contains(p)))
                        itemParts.Add(part);
                }
                Save(item);
            }
        }

        internal Guid GetRootTypeID(Guid entityTypeID)
        {
            return GetTypeChain(entityTypeID).Select(x => x.ID).DefaultIfEmpty(entityTypeID).Last();
        }

        /// <summary>
        /// The fields the type and its base types declare.
        /// </summary>
        public List<RSProxyItem> GetFieldDefinitions(Guid entityTypeID)
        {
            return GetTypeChain(entityTypeID).SelectMany(x => x.FieldDefinitions).OfType<RSProxyItem>().ToList();
        }

        internal RSProxyItem GetFieldDefinition(Guid entityTypeID, string name)
        {
            return GetFieldDefinitions(entityTypeID).FirstOrDefault(x => x.Caption == name);
        }

        internal RSProxyItem GetMethod(Guid entityTypeID, string name)
        {
            return GetTypeChain(entityTypeID).SelectMany(x => x.Methods).OfType<RSProxyItem>().FirstOrDefault(x => x.Caption == name);
        }

        internal IEnumerable<dynamic> GetFieldsOfDataType(RSProxyItem definition)
        {
            return AllItems.Where(x => x.EntityTypeID == RSEntityTypes.RSEntityDefinition && x != definition)
                .SelectMany(x => x.FieldDefinitions).OfType<RSProxyItem>()
                .Where(x => x.GetField("DataType") == definition).ToList();
        }

        /// <summary>
        /// Runs a method item's Python code with self and each parameter (by its caption, in
        /// position order) in scope, and returns the value of its last line.
        /// </summary>
        internal object RunMethod(RSProxyItem item, RSProxyItem method, object[] args)
        {
            var host = PythonHost;
            var scope = host.CreateEmptyScopeWithEnvironment();
            scope.SetVariable("self", item);
            var parameters = ((IEnumerable<object>)method.GetField("Parameters") ?? new object[0]).OfType<RSProxyItem>()
                .OrderBy(x => Convert.ToInt64(x.GetField("Position") ?? 0L)).ToList();
            for (int i = 0; i < parameters.Count; i++)
                scope.SetVariable(parameters[i].Caption, i < args.Length ? args[i] : null);
            return host.ExecuteExpression(method.GetField("Code")?.ToString() ?? "", scope);
        }

        internal static object GetDefaultValue(RSProxyItem field)
        {
            if (field.GetField("IsManyReference") as bool? == true)
                return new RSReferenceCollection();
            if (field.GetField("IsReference") as bool? == true)
                return null;
            switch ((field.GetField("DataType") as RSProxyItem)?.Caption)
            {
                case "Integer": return 0;
                case "Double": return 0.0;
                case "Boolean": return false;
                case "DateTime": return default(DateTime);
                case "Guid": return Guid.Empty;
                default: return null;
            }
        }

        /// <summary>
        /// An item of a type derived from RSViewModel is a view model as well.
        /// </summary>
        private RSProxyItem NewItem(Guid id, Guid entityTypeID, Func<Guid, Guid> baseTypeOf)
        {
            var seen = new HashSet<Guid>();
            for (var type = entityTypeID; type != Guid.Empty && seen.Add(type); type = baseTypeOf(type))
            {
                if (type == RSEntityTypes.RSViewModel)
                    return new RSViewModelProxyItem(this, id, entityTypeID);
            }
            return new RSProxyItem(this, id, entityTypeID);
        }

        private Guid BaseTypeOf(Guid entityTypeID)
        {
            return Find(entityTypeID)?.BaseType?.ID ?? Guid.Empty;
        }

        private RSProxyItem Find(Guid id)
        {
            lock (items)
            {
                RSProxyItem item;
                return items.TryGetValue(id, out item) ? item : null;
            }
        }

        /// <summary>
        /// The definitions of the type and of its base types, the type's own first.
        /// </summary>
        private List<RSProxyItem> GetTypeChain(Guid entityTypeID)
        {
            var chain = new List<RSProxyItem>();
            var definition = Find(entityTypeID);
            while (definition != null && definition.EntityTypeID == RSEntityTypes.RSEntityDefinition && !chain.Contains(definition))
            {
                chain.Add(definition);
                definition = definition.BaseType as RSProxyItem;
            }
            return chain;
        }

        private bool IsOfType(Guid itemTypeID, Guid entityTypeID, bool includeDerivedTypes)
        {
            if (itemTypeID == entityTypeID)
                return true;
            return includeDerivedTypes && GetTypeChain(itemTypeID).Any(x => x.ID == entityTypeID);
        }

        /// <summary>
        /// Sets the items' fields from their data: references become the items they name (those
        /// the model lacks are left out), each field item's EntityType the definition declaring it,
        /// then values are typed by the items' field definitions, which are only complete once
        /// every reference is in place.
        /// </summary>
        private List<RSProxyItem> Fill(List<IRSItemDataProxy> data)
        {
            var filled = new List<RSProxyItem>();
            foreach (var d in data)
            {
                var values = new Dictionary<string, object>(d.Values);
                foreach (var reference in d.References)
                    values[reference.Key] = Find(reference.Value);
                foreach (var reference in d.ManyReferences)
                    values[reference.Key] = new RSReferenceCollection(reference.Value.Select(Find).Where(x => x != null));
                var item = Find(d.ID);
                item.EntityTypeID = d.EntityTypeID;
                item.SetFields(values);
                filled.Add(item);
            }
            foreach (var definition in filled.Where(x => x.EntityTypeID == RSEntityTypes.RSEntityDefinition))
            {
                foreach (var field in definition.FieldDefinitions.OfType<RSProxyItem>())
                    field.SetField("EntityType", definition);
            }
            foreach (var item in filled)
            {
                foreach (var field in GetFieldDefinitions(item.EntityTypeID).Where(x => x.GetField("IsReference") as bool? != true))
                {
                    var value = item.GetField(field.Caption);
                    if (value != null)
                        item.SetField(field.Caption, ConvertValue(value, (field.GetField("DataType") as RSProxyItem)?.Caption));
                }
            }
            return filled;
        }

        /// <summary>
        /// A stored value (as the store or the XML gives it) as the value of a field of that data
        /// type.
        /// </summary>
        private static object ConvertValue(object value, string dataType)
        {
            switch (dataType)
            {
                case "String": return Convert.ToString(value, CultureInfo.InvariantCulture);
                case "Integer": return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case "Double": return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case "Boolean": return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                case "DateTime": return value is DateTime ? value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case "Guid": return value is Guid ? value : Guid.Parse(value.ToString());
                case "PythonString": return value as RSPythonString ?? new RSPythonString { Value = value.ToString() };
                case "XAMLString": return value as RSXAMLString ?? new RSXAMLString { Value = value.ToString() };
                default: return value;
            }
        }

        /// <summary>
        /// One item of the XML that XmlSerializer writes of RSItemDataProxy: ID, EntityTypeID,
        /// and its dictionaries as Entry elements with Key and Type (a list as Item elements).
        /// </summary>
        private static IRSItemDataProxy ReadItemData(XElement element)
        {
            var data = new RSItemDataProxy
            {
                ID = Guid.Parse(element.Element("ID").Value),
                EntityTypeID = Guid.Parse(element.Element("EntityTypeID").Value)
            };
            foreach (var entry in Entries(element, "Values"))
                data.Values[entry.Attribute("Key").Value] = ReadValue(entry);
            foreach (var entry in Entries(element, "References"))
                data.References[entry.Attribute("Key").Value] = Guid.Parse(entry.Value);
            foreach (var entry in Entries(element, "ManyReferences"))
                data.ManyReferences[entry.Attribute("Key").Value] = entry.Elements("Item").Select(x => Guid.Parse(x.Value)).ToList();
            return data;
        }

        private static IEnumerable<XElement> Entries(XElement element, string dictionary)
        {
            return element.Element(dictionary)?.Elements("Entry") ?? Enumerable.Empty<XElement>();
        }

        private static object ReadValue(XElement entry)
        {
            var text = entry.Value;
            var typeName = entry.Attribute("Type")?.Value;
            if (typeName == typeof(RSPythonString).FullName)
                return new RSPythonString { Value = text };
            if (typeName == typeof(RSXAMLString).FullName)
                return new RSXAMLString { Value = text };
            if (typeName == typeof(Guid).FullName)
                return Guid.Parse(text);
            if (typeName == typeof(DateTime).FullName)
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            var type = typeName != null ? Type.GetType(typeName) : null;
            if (type != null && typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return text;
        }

        /// <summary>
        /// Sends every pending change to the store; one the store refuses stays pending and
        /// counts as failed. Only an exception other than the store's refusal
        /// (InvalidOperationException) marks the connection as down.
        /// </summary>
        private void SendPendingChanges()
        {
            var store = container.Resolve<IDataStore>();
            List<PendingChange> changes;
            lock (pendingChanges)
            {
                changes = pendingChanges.ToList();
            }
            foreach (var change in changes)
            {
                try
                {
                    store.SaveItem(change.Item.ToDataProxy());
                    change.Item.IsNew = false;
                    connectionActive = true;
                    lock (pendingChanges)
                    {
                        pendingChanges.Remove(change);
                    }
                }
                catch (Exception ex)
                {
                    change.Failed = true;
                    connectionActive = ex is InvalidOperationException;
                    if (container.IsRegistered<ILog>())
                        container.Resolve<ILog>().Error("Could not save item " + change.Item.ID, ex, "DataModel.Save");
                }
            }
            SendSyncStatus();
        }

        private void SendSyncStatus()
        {
            if (!container.IsRegistered<IMessenger>())
                return;
            SyncStatusMessage message;
            lock (pendingChanges)
            {
                var now = DateTime.Now;
                message = new SyncStatusMessage
                {
                    NumberOfPendingChanges = pendingChanges.Count,
                    NumberOfErrorChanges = pendingChanges.Count(x => x.Failed),
                    NumberOfOverdueChanges = pendingChanges.Count(x => now - x.Queued > OverdueAfter),
                    LongestChangeDelaySeconds = (long)pendingChanges.Select(x => (now - x.Queued).TotalSeconds).DefaultIfEmpty(0).Max(),
                    ConnectionActive = connectionActive
                };
            }
            container.Resolve<IMessenger>().Send(message);
        }

        private class PendingChange
        {
            public RSProxyItem Item;
            public DateTime Queued;
            public bool Failed;
        }
    }
}
