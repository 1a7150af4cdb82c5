/*
 * Declares the model store: look items up by ID, alone or within an entity type, list items of a
 * type, create, save and import items from XML.
 */
using System;
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    public interface IDataModel
    {
        dynamic GetItem(Guid id);

        dynamic GetItem(Guid entityTypeID, Guid id, bool includeDerivedTypes = true);

        IEnumerable<IRSProxyItem> GetItems(Guid entityTypeID, bool includeDerivedTypes);

        dynamic CreateNew(Guid entityTypeID, object viewModel = null);

        void Save(IRSProxyItem item);

        void ImportEntitiesFromXML(string xml, List<IRSProxyItem> parts);
    }
}
