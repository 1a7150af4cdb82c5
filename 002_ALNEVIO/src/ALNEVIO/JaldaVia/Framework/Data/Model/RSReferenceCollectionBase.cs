using System.Collections.ObjectModel;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    /// <summary>
    /// The items of a many reference field.
    /// </summary>
    public abstract class RSReferenceCollectionBase : ObservableCollection<dynamic>
    {
        // x.Count() through dynamic binds to this method; the runtime binder never reaches LINQ's.
        public new int Count() => base.Count;
    }
}
