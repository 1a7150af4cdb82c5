/*
 * Plain data for a local database: its CreateDate and a CompensateTime flag.
 */
using System;

namespace Library.SLLocalStorage
{
    public class LocalDbMetaData
    {
        public DateTime CreateDate { get; set; }

        public bool CompensateTime { get; set; }
    }
}
