using System.IO;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using DataRepositoryShared;
using Newtonsoft.Json;

namespace Library.SLLocalStorage
{
    /// <summary>
    /// The storage of a local model's master file.
    /// </summary>
    public class MasterStorage
    {
        private readonly ILog log;
        private readonly string masterFile;

        public MasterStorage(ILog log, IUnityContainer container, string masterFile, bool a, bool b)
        {
            this.log = log;
            this.masterFile = masterFile;
        }

        /// <summary>
        /// Writes every item of the environment's model as JSON beside the master file (its name
        /// with .json), in the data server's sample-data form: { "Items": [ item data ] }, Python
        /// and XAML values as their text.
        /// </summary>
        public void SaveAllFileData(IEnvironment environment)
        {
            var items = environment.Model.AllItems.Select(x => x.ToDataProxy()).ToList();
            foreach (var item in items)
            {
                foreach (var key in item.Values.Keys.ToList())
                {
                    if (item.Values[key] is RSPythonString || item.Values[key] is RSXAMLString)
                        item.Values[key] = item.Values[key].ToString();
                }
            }
            var file = Path.Combine(Path.GetDirectoryName(masterFile), Path.GetFileNameWithoutExtension(masterFile) + ".json");
            File.WriteAllText(file, JsonConvert.SerializeObject(new { Items = items }, Formatting.Indented));
            log.Information("Saved " + items.Count + " items to " + file, "MasterStorage");
        }
    }
}
