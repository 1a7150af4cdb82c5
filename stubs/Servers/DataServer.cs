// Stand-in for the data server behind IDataStore, which cannot be had here. It keeps the server's
// items as plain records in memory, loaded from a sample-data file, stores what clients save,
// answers time-series queries, and runs scripts as the remote script hub does.
//
// The sample-data file (SampleData.json beside this assembly) is plain JSON:
// {
//   "ServerVersion": "1.0.0",
//   "ClientDownloadAddress": "https://...",
//   "Items": [ { "ID": "<guid>", "EntityTypeID": "<guid>",
//                "Values": { "<field>": <plain value>, ... },
//                "References": { "<field>": "<guid of the item it names>", ... },
//                "ManyReferences": { "<field>": [ "<guid>", ... ], ... } } ],
//   "TimeSeries": [ { "Tags": [ "<tag>", ... ], "Values": [ { "Time": "2024-01-01T08:00:00", "Value": 1.5 }, ... ] } ]
// }
// A type is an item of type RSEntityDefinition whose ID is the type's Guid: Values Caption,
// References BaseType, ManyReferences FieldDefinitions and Methods. A field item (type
// RSFieldDefinition) has Caption, IsReference, IsManyReference and References DataType: the
// definition of the referenced type, or of a plain type (String, Integer, Double, Boolean,
// DateTime, Guid, PythonString, XAMLString) by which the model types the stored value. A method
// item (type RSMethodDefinition) has Caption, Code (Python; its last line's value is returned),
// ManyReferences Parameters (type RSMethodParameter: Position, Caption, References DataType) and
// References ReturnDataType. A reference field may name the back-reference it gives the type it
// points at (DestinationCaption, IsManyReferenceEndPoint); the model sets each field item's
// EntityType to the definition that declares it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ALNEVIO.JaldaVia.Framework.Collections;
using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using IronPython.Hosting;
using Library.DataProxy.Model;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Newtonsoft.Json;

namespace Servers
{
    public class DataServer : IDataStore
    {
        private readonly Dictionary<Guid, RSItemDataProxy> items;
        private readonly List<Series> timeSeries;
        private string serverVersion;

        /// <summary>
        /// The server over the SampleData.json beside this assembly (where it was loaded from,
        /// not where a test runner's shadow copy lies).
        /// </summary>
        public DataServer()
            : this(Path.Combine(Path.GetDirectoryName(new Uri(typeof(DataServer).Assembly.CodeBase).LocalPath), "SampleData.json"))
        {
        }

        public DataServer(string sampleDataFile)
        {
            var data = JsonConvert.DeserializeObject<SampleData>(File.ReadAllText(sampleDataFile));
            serverVersion = data.ServerVersion;
            ClientDownloadAddress = data.ClientDownloadAddress;
            items = (data.Items ?? new List<RSItemDataProxy>()).ToDictionary(x => x.ID, x => RSItemDataProxy.CopyOf(x));
            timeSeries = data.TimeSeries ?? new List<Series>();
        }

        public event EventHandler<ServerVersionChangedEventArgs> ServerVersionChangedEvent;

        /// <summary>
        /// Setting another version (the server being upgraded) raises ServerVersionChangedEvent.
        /// </summary>
        public string ServerVersion
        {
            get { return serverVersion; }
            set
            {
                if (serverVersion == value)
                    return;
                serverVersion = value;
                ServerVersionChangedEvent?.Invoke(this, new ServerVersionChangedEventArgs());
            }
        }

        public string ClientDownloadAddress { get; }

        public IEnumerable<IRSItemDataProxy> GetItems()
        {
            lock (items)
            {
                return items.Values.Select(RSItemDataProxy.CopyOf).ToList();
            }
        }

        /// <summary>
        /// Refuses (InvalidOperationException) an item of a type the server has no definition of.
        /// </summary>
        public void SaveItem(IRSItemDataProxy item)
        {
            lock (items)
            {
                RSItemDataProxy definition;
                if (!items.TryGetValue(item.EntityTypeID, out definition) || definition.EntityTypeID != RSEntityTypes.RSEntityDefinition)
                    throw new InvalidOperationException("The server has no entity type " + item.EntityTypeID + " for item " + item.ID + ".");
                items[item.ID] = RSItemDataProxy.CopyOf(item);
            }
        }

        public IEnumerable<DataLogValue> GetValues(DateTime from, DateTime to, string[] tags)
        {
            return timeSeries.Where(x => tags.All(x.Tags.Contains))
                .SelectMany(x => x.Values)
                .Where(x => x.Time >= from && x.Time < to)
                .OrderBy(x => x.Time)
                .Select(x => new DataLogValue(x.Time, x.Value))
                .ToList();
        }

        /// <summary>
        /// The hub refuses a plain http address unless unsecure execution is allowed, and an
        /// installation the server does not hold. The script runs in a fresh Python runtime that
        /// holds System.Core and the product's assemblies; the answer is what the script printed,
        /// followed by the value of its last line when that line is an expression.
        /// </summary>
        public string RunScriptOnHub(string url, string user, string password, long installation, string script, bool allowUnsecure)
        {
            Uri hub;
            if (!Uri.TryCreate(url, UriKind.Absolute, out hub))
                throw new ArgumentException("Not a hub address: " + url);
            if (hub.Scheme != Uri.UriSchemeHttps && !allowUnsecure)
                throw new InvalidOperationException("The hub refuses unsecure execution over " + hub.Scheme + ".");
            lock (items)
            {
                if (!items.Values.Any(x => x.EntityTypeID == RSEntityTypes.RSInstallation && x.Values.ContainsKey("InstallationID") && Convert.ToInt64(x.Values["InstallationID"]) == installation))
                    throw new InvalidOperationException("The hub holds no installation " + installation + ".");
            }

            var engine = Python.CreateEngine();
            engine.Runtime.LoadAssembly(typeof(Enumerable).Assembly);
            engine.Runtime.LoadAssembly(typeof(IDataStore).Assembly);
            var output = new MemoryStream();
            engine.Runtime.IO.SetOutput(output, Encoding.UTF8);
            var result = Execute(engine, script, engine.CreateScope());
            return Encoding.UTF8.GetString(output.ToArray()) + (result?.ToString() ?? "");
        }

        private static object Execute(ScriptEngine engine, string script, ScriptScope scope)
        {
            var lines = script.Replace("\r\n", "\n").TrimEnd().Split('\n');
            var last = lines.Last();
            if (last.Length > 0 && !char.IsWhiteSpace(last[0]))
            {
                var expression = engine.CreateScriptSourceFromString(last, SourceCodeKind.Expression);
                if (expression.GetCodeProperties() == ScriptCodeParseResult.Complete)
                {
                    engine.Execute(string.Join("\n", lines.Take(lines.Length - 1)), scope);
                    return expression.Execute(scope);
                }
            }
            engine.Execute(script, scope);
            return null;
        }

        private class SampleData
        {
            public string ServerVersion { get; set; }

            public string ClientDownloadAddress { get; set; }

            public List<RSItemDataProxy> Items { get; set; }

            public List<Series> TimeSeries { get; set; }
        }

        private class Series
        {
            public List<string> Tags { get; set; } = new List<string>();

            public List<DataLogValue> Values { get; set; } = new List<DataLogValue>();
        }
    }
}
