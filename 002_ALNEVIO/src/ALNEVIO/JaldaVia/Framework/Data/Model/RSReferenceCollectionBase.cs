using System;
using System.Collections.ObjectModel;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    public abstract class RSReferenceCollectionBase : ObservableCollection<dynamic>
    {
    }
}
