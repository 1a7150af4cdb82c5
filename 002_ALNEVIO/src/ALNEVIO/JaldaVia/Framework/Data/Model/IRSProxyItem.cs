/*
 * A model item with an ID, entity type and base type that raises change notifications, exposes its
 * metadata as dynamic sequences and lists references as RSReferenceInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    public interface IRSProxyItem : INotifyPropertyChanged
    {
        Guid ID { get; }

        Guid EntityTypeID { get; }

        Guid BaseTypeID { get; }

        string Caption { get; }

        object Name { get; }

        bool Disabled { get; set; }

        IRSProxyItem BaseType { get; }

        IEnumerable<dynamic> Methods { get; }

        IEnumerable<dynamic> FieldDefinitions { get; }

        IEnumerable<dynamic> DataTypeChilds { get; }

        IEnumerable<RSReferenceInfo> GetReferences();
    }
}
