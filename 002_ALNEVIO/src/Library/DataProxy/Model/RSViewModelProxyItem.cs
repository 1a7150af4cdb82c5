using System;
using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI;
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace Library.DataProxy.Model
{
    /// <summary>
    /// An item of a view-model type (one derived from RSViewModel): the view model of a custom
    /// page or a form. Its fields are what its XAML binds to; Initialize, Sleep and Wakeup also
    /// run the methods of those names when its type declares them.
    /// </summary>
    public class RSViewModelProxyItem : RSProxyItem, IRSViewModelProxyItem
    {
        private IView view;

        internal RSViewModelProxyItem(DataModel model, Guid id, Guid entityTypeID) : base(model, id, entityTypeID)
        {
        }

        /// <summary>
        /// The page view that shows ChildView; this item is its data context.
        /// </summary>
        public IView View
        {
            get { return view; }
            set
            {
                view = value;
                if (view != null)
                {
                    view.DataContext = this;
                }
            }
        }

        /// <summary>
        /// The view made of the page's own XAML; it is set before View.
        /// </summary>
        public object ChildView { get; set; }

        public Dictionary<string, object> Parameters { get; set; } = new Dictionary<string, object>();

        public IPopupService PopupService { get; set; }

        public bool IsAwake { get; private set; }

        public void Initialize(IUnityContainer container)
        {
            RunDeclaredMethod(nameof(Initialize), container);
        }

        /// <summary>
        /// A new, unsaved item of the same type with the same field values and parameters; views
        /// are not shared.
        /// </summary>
        public IRSViewModelProxyItem Clone()
        {
            var clone = new RSViewModelProxyItem(Model, Guid.NewGuid(), EntityTypeID) { IsNew = true };
            var values = new Dictionary<string, object>();
            foreach (var name in GetDynamicMemberNames())
            {
                var value = GetField(name);
                if (value is RSReferenceCollection)
                {
                    value = new RSReferenceCollection((RSReferenceCollection)value);
                }
                if (value != null)
                {
                    values[name] = value;
                }
            }
            clone.SetFields(values);
            clone.Parameters = new Dictionary<string, object>(Parameters);
            return clone;
        }

        public void Sleep()
        {
            RunDeclaredMethod(nameof(Sleep));
            IsAwake = false;
        }

        public void Wakeup()
        {
            RunDeclaredMethod(nameof(Wakeup));
            IsAwake = true;
        }

        public void Dispose()
        {
            view = null;
            ChildView = null;
            PopupService = null;
        }

        private void RunDeclaredMethod(string name, params object[] args)
        {
            var method = Model?.GetMethod(EntityTypeID, name);
            if (method != null)
            {
                Model.RunMethod(this, method, args);
            }
        }
    }
}
