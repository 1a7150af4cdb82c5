/*
 * A plain settable pair of an ID and a caption.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    public class RSMetaEntity
    {
        public Guid ID { get; set; }

        public string Caption { get; set; }
    }
}
