using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    /// <summary>
    /// A model item that is also a view model: a custom page's ViewModel, and the forms' view
    /// models, are stored as items and cloned for each page that shows them.
    /// </summary>
    public interface IRSViewModelProxyItem : IRSProxyItem, IViewModelBase
    {
        new IView View { get; set; }

        object ChildView { get; set; }

        Dictionary<string, object> Parameters { get; set; }

        void Initialize(IUnityContainer container);

        IRSViewModelProxyItem Clone();
    }
}
