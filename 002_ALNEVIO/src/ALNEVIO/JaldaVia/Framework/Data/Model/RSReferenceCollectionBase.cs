using System.Collections.ObjectModel;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    /// <summary>
    /// The items of a many reference field.
    /// </summary>
    public abstract class RSReferenceCollectionBase : ObservableCollection<dynamic>
    {
    }
}
