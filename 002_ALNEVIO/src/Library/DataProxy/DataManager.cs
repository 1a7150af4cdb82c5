using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using DataRepositoryShared;
using Library.DataProxy.Helpers;
using Library.DataRepositoryShared.Xml;
using Library.SLLocalStorage;

namespace Library.DataProxy
{
    /// <summary>
    /// The entity types of the model, and the export of the whole model to a file.
    /// </summary>
    public class DataManager
    {
        private readonly DataModel model;

        public DataManager(DataModel model)
        {
            this.model = model;
        }

        /// <summary>
        /// One entry per definition item, by the type's Guid.
        /// </summary>
        public Dictionary<Guid, RSMetaEntity> EntityDefinitions
        {
            get
            {
                return ((IDataModel)model).GetItems(RSEntityTypes.RSEntityDefinition, false)
                    .ToDictionary(x => x.ID, x => new RSMetaEntity { ID = x.ID, Caption = x.Caption });
            }
        }

        /// <summary>
        /// Writes every item, disabled ones included, and the metadata to one XML file:
        /// RSModel holding MetaData and RSEntities. ImportEntitiesFromXML reads it back.
        /// </summary>
        public void ExportModelToFile(string fileName, LocalDbMetaData metaData)
        {
            var serializer = new XmlSerializer();
            var items = new DataConverter(EntityDefinitions, null).UnBoxItems(model.AllItems);
            var file = new XElement("RSModel",
                XElement.Parse(serializer.ToXml("MetaData", metaData)),
                XElement.Parse(serializer.ToXml("RSEntities", items)));
            file.Save(fileName);
        }
    }
}
