/*
 * Exercises the data model end to end over the sample data. Each test builds a Unity container
 * with a log, a dispatcher helper, a data store, a messenger and a Python host, then loads a
 * DataModel over it. The tests read and change items through dynamic, query items by type, export
 * to XML and import again, read time series values and watch sync status messages. Passing one
 * DataServer to several NewModel calls is how a test checks what was persisted, since each new
 * model runs Load over that store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.Scripting;
using ALNEVIO.JaldaVia.Framework.Services;
using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using DataRepositoryShared.Syncronization.RSClient;
using Library.DataProxy;
using Library.DataProxy.Helpers;
using Library.DataRepositoryShared.Xml;
using Library.SLLocalStorage;
using Servers;
using Unity;
using Xunit;

namespace JaldaVia.Tests
{
    public class DataTests
    {
        // Items and types of stubs/Servers/SampleData.json.
        private static readonly Guid Section = new Guid("0fb761a7-c6c8-4794-bc43-c10ff30a8616");
        private static readonly Guid Line = new Guid("8e1a9383-78e0-4047-a902-fb048b7ff8b2");
        private static readonly Guid Press = new Guid("afff4065-47a1-4c17-bad2-2e38ee3c94f9");
        /// <summary>
        /// Press is of this type, whose base type is the producing unit type, so Press turns up
        /// under producing units only when derived types are included.
        /// </summary>
        private static readonly Guid MachineType = new Guid("eb260c02-3a7c-40b0-a0fd-4ce10115bdee");
        private static readonly Guid Oven = new Guid("db67a3f8-f4d0-4b54-977b-442e36e08dde");

        /// <summary>
        /// The log is registered before the Python host because the host's constructor is handed
        /// container.Resolve&lt;ILog&gt;(). The DataModel is built only after all five services are
        /// in, and it is loaded before it is registered, so Resolve&lt;DataModel&gt; returns that
        /// loaded instance.
        /// </summary>
        private static IUnityContainer NewContainer(IDataStore store = null)
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILog>(new Log());
            container.RegisterInstance<IDispatcherHelper>(new SyncDispatcherHelper());
            // The ?? expression has type IDataStore, so whichever store is used, it is registered
            // under that interface.
            container.RegisterInstance(store ?? new DataServer());
            container.RegisterInstance<IMessenger>(new Messenger());
            container.RegisterInstance<IPythonHost>(new PythonHost(container, container.Resolve<ILog>()));
            var model = new DataModel(container);
            model.Load();
            container.RegisterInstance(model);
            return container;
        }

        /// <summary>
        /// The container is dropped here, so tests that also need other services from it call
        /// NewContainer instead.
        /// </summary>
        private static DataModel NewModel(IDataStore store = null)
        {
            return NewContainer(store).Resolve<DataModel>();
        }

        /// <summary>
        /// The value is cast first to RSReferenceCollectionBase and then to the item sequence; a
        /// value of any other type throws InvalidCastException.
        /// </summary>
        private static IEnumerable<IRSProxyItem> Many(object collection)
        {
            return (IEnumerable<IRSProxyItem>)(RSReferenceCollectionBase)collection;
        }

        [Fact]
        public void ItemFieldsReferencesAndPythonMethodThroughDynamic()
        {
            var model = NewModel();
            dynamic press = model.GetItem(Press);

            Assert.Equal("Press 2", press.Caption);
            Assert.Equal(4.0, press.CycleTime);
            Assert.Equal("Assembly", press.Section.Caption);
            // The (object) cast makes Many bind at compile time; with a dynamic argument the call
            // and its result would be dynamic, and Select could not take a lambda.
            Assert.Equal(new[] { "Line 1", "Press 2" }, Many((object)press.Section.ProducingUnits).Select(x => x.Caption));
            // Single() requires the press to have exactly one reference, Section; a second
            // reference would make it throw.
            var reference = ((IRSProxyItem)press).GetReferences().Single();
            Assert.Equal("Section", reference.Caption);
            Assert.Same(model.GetItem(Section), reference.Item);

            // FullName is declared by the base type's definition, in Python.
            Assert.Equal("Assembly / Press 2", press.FullName(" / "));

            // Exactly one notification is expected, named after the field that was set, so setting
            // a field must raise no extra notifications.
            var changed = new List<string>();
            ((INotifyPropertyChanged)press).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            press.SerialNumber = "P-3003";
            Assert.Equal(new[] { "SerialNumber" }, changed);
            Assert.Equal("P-3003", press.SerialNumber);
        }

        [Fact]
        public void GetItemsOfATypeIncludesItsDerivedTypes()
        {
            IDataModel model = NewModel();

            // With true, the producing unit type also yields Press, whose type derives from it;
            // with false, only items of exactly that type come back, in the asserted order.
            Assert.Equal(new[] { Line, Press, Oven }, model.GetItems(RSEntityTypes.RSProducingUnit, true).Select(x => x.ID));
            Assert.Equal(new[] { Line, Oven }, model.GetItems(RSEntityTypes.RSProducingUnit, false).Select(x => x.ID));
            Assert.Equal(new[] { Press }, model.GetItems(MachineType, true).Select(x => x.ID));
            Assert.Equal(RSEntityTypes.RSProducingUnit, ((IRSProxyItem)model.GetItem(Press)).BaseTypeID);
            // Looked up with a type ID, Press is found under its base type but gives null under an
            // unrelated type.
            Assert.NotNull((object)model.GetItem(RSEntityTypes.RSProducingUnit, Press));
            Assert.Null((object)model.GetItem(RSEntityTypes.RSSection, Press));

            // The definitions as the Python code editor reads them.
            IRSProxyItem machine = model.GetItem(MachineType);
            // MachineType's own field definitions hold only SerialNumber, while FullName is listed
            // among its base type's methods.
            Assert.Equal(RSEntityTypes.RSProducingUnit, machine.BaseType.ID);
            Assert.Equal(new[] { "SerialNumber" }, machine.FieldDefinitions.Select(x => (string)x.Caption));
            Assert.Equal(new[] { "FullName" }, machine.BaseType.Methods.Select(x => (string)x.Caption));
            Assert.Contains("Section", ((IRSProxyItem)model.GetItem(RSEntityTypes.RSSection)).DataTypeChilds.Select(x => (string)x.Caption));
        }

        [Fact]
        public void CreatedItemIsSavedAndFoundAgainAndDisablingHidesIt()
        {
            var store = new DataServer();
            var model = NewModel(store);
            // A new item starts with IsNew set, a zero number field and a null reference, and the
            // model does not return it by ID until it is saved.
            dynamic unit = model.CreateNew(RSEntityTypes.RSProducingUnit);
            Guid id = unit.ID;

            Assert.True(unit.IsNew);
            Assert.Equal(0.0, unit.CycleTime);
            Assert.Null(unit.Section);
            Assert.Null((object)model.GetItem(id));

            unit.Caption = "Line 3";
            unit.CycleTime = 7.5;
            unit.Section = model.GetItem(Section);
            // Save clears IsNew, and afterwards GetItem returns the very object that was created.
            model.Save(unit);
            Assert.False(unit.IsNew);
            Assert.Same(unit, model.GetItem(id));

            // A second model over the same store shows what was persisted, and its reference
            // resolves to that model's own Section object.
            var reloaded = NewModel(store);
            dynamic again = reloaded.GetItem(id);
            Assert.Equal("Line 3", again.Caption);
            Assert.Equal(7.5, again.CycleTime);
            Assert.Same(reloaded.GetItem(Section), again.Section);

            again.Disabled = true;
            reloaded.Save(again);
            // A disabled item is left out of GetItems even with derived types included, yet
            // GetItem by ID still finds it.
            Assert.DoesNotContain(id, ((IDataModel)NewModel(store)).GetItems(RSEntityTypes.RSProducingUnit, true).Select(x => x.ID));
            Assert.NotNull((object)NewModel(store).GetItem(id));
        }

        [Fact]
        public void ExportedXmlAndModelFileAreImportedBack()
        {
            var container = NewContainer();
            var model = container.Resolve<DataModel>();
            dynamic press = model.CreateNew(MachineType);
            press.Caption = "Press 9";
            press.SerialNumber = "P-9";
            press.CycleTime = 2.25;
            press.Section = model.GetItem(Section);
            model.Save(press);
            dynamic section = model.GetItem(Section);
            // The press is also added to the section's ProducingUnits and the section is saved, so
            // the exported section carries the reference as well as the press.
            section.ProducingUnits.Add(press);
            model.Save(section);

            // As ExportDataViewModel copies the selection to the clipboard.
            var dataManager = container.Resolve<DataManager>();
            // UnBoxItems turns the proxies into entities, which XmlSerializer writes under the
            // name RSEntities.
            var converter = new DataConverter(dataManager.EntityDefinitions, null);
            var xml = new XmlSerializer().ToXml("RSEntities", converter.UnBoxItems(new IRSProxyItem[] { section, press }), 2);

            // The target model has its own new DataServer, so all it knows of Press 9 came through
            // the import, including its place in the target's Section.ProducingUnits.
            var target = NewModel();
            target.ImportEntitiesFromXML(xml, new List<IRSProxyItem>());
            dynamic imported = target.GetItem((Guid)press.ID);
            Assert.Equal(MachineType, imported.EntityTypeID);
            Assert.Equal("P-9", imported.SerialNumber);
            Assert.Equal(2.25, imported.CycleTime);
            Assert.Same(target.GetItem(Section), imported.Section);
            Assert.Contains((IRSProxyItem)imported, Many((object)target.GetItem(Section).ProducingUnits));

            var file = Path.GetTempFileName();
            // The whole model is written to a temporary file. The second import passes null where
            // the first passed an empty list, and both are accepted.
            dataManager.ExportModelToFile(file, new LocalDbMetaData { CreateDate = DateTime.Now, CompensateTime = true });
            var fromFile = NewModel();
            fromFile.ImportEntitiesFromXML(File.ReadAllText(file), null);
            File.Delete(file);
            Assert.Equal("Press 9", ((dynamic)fromFile.GetItem((Guid)press.ID)).Caption);
        }

        [Fact]
        public void TimeSeriesValuesInTheWindowCarryingAllTags()
        {
            var container = NewContainer();
            ITimeSeriesService series = new RemoteTimeDataSeriesService(container, container.Resolve<IMessenger>(), container.Resolve<IDispatcherHelper>());
            var start = new DateTime(2024, 1, 1, 8, 0, 0);
            // Tags are passed as strings; for the IO interface type, the type ID's ToString is
            // used.
            var io = RSEntityTypes.RSIOInterface.ToString();
            var a = "4ca7b43e-e858-4928-a77a-f2d068a0d0c9";

            // The window includes its start and leaves out its end (the 08:20 value).
            Assert.Equal(new[] { 1.0, 2.0 }, series.GetValues(start, start.AddMinutes(20), new[] { a, io }).Select(x => x.Value));
            Assert.Equal(new[] { 10.0, 2.0, 20.0, 3.0 }, series.GetValues(start.AddMinutes(5), start.AddHours(1), new[] { io }).Select(x => x.Value));
            // Adding a tag that no value carries empties the result, rather than falling back to
            // the values that carry tag a.
            Assert.Empty(series.GetValues(start, start.AddHours(1), new[] { a, "70f1ffc1-a3f5-4813-9c5d-ce4197daa2bc" }));
        }

        [Fact]
        public void SyncStatusCountsPendingAndRefusedSaves()
        {
            var container = NewContainer();
            var model = container.Resolve<DataModel>();
            var messages = new List<SyncStatusMessage>();
            // Messages are gathered in the order they are sent.
            container.Resolve<IMessenger>().Register<SyncStatusMessage>(this, messages.Add);

            dynamic unit = model.CreateNew(RSEntityTypes.RSProducingUnit);
            model.Save(unit);
            // One save yields two messages: one while the change is pending and one once it has
            // gone through.
            Assert.Equal(new long[] { 1, 0 }, messages.Select(x => x.NumberOfPendingChanges));
            Assert.True(messages.Last().ConnectionActive);

            // The server refuses an item of a type it does not know: the change stays pending as
            // failed, and is still pending after the next save went through.
            model.Save(model.CreateNew(Guid.NewGuid()));
            model.Save(unit);
            var last = messages.Last();
            Assert.Equal(1, last.NumberOfPendingChanges);
            Assert.Equal(1, last.NumberOfErrorChanges);
            // Nothing is overdue and the connection stays active, so the refusal is counted as an
            // error, not as a lost connection.
            Assert.Equal(0, last.NumberOfOverdueChanges);
            Assert.True(last.ConnectionActive);
        }
    }
}
