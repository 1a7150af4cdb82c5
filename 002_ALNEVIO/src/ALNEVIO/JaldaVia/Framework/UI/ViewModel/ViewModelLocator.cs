using System;
using ALNEVIO.JaldaVia.Framework.UI.View;
using Microsoft.Practices.Unity;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
	/// <summary>
	/// Resolves ViewModels
	/// </summary>
	public class ViewModelLocator : IViewModelLocator
	{
		private readonly IUnityContainer container;

		/// <summary>
		/// Creates an instance of <see cref="ViewModelLocator"/>
		/// </summary>
		/// <param name="container">The container where ViewModels have been registered</param>
		public ViewModelLocator(IUnityContainer container)
		{
			this.container = container;
		}


        /// <summary>
        /// Resolves the named registration when one exists for this name, otherwise falls back to
        /// the default registration, so callers can pass a name that was never registered.
        /// </summary>
        public TViewModel Locate<TViewModel>(string viewName, params ResolverOverride[] resolverOverrides)
        {
            if(container.IsRegistered(typeof(TViewModel), viewName))
            {
                return container.Resolve<TViewModel>(viewName, resolverOverrides);
            }

            // Resolving an unregistered concrete class still succeeds in Unity, but then no View
            // property is injected by Register.
            return container.Resolve<TViewModel>(resolverOverrides);
        }

        /// <summary>
        /// Resolves instance of the <typeparamref name="TViewModel"/>.
        /// </summary>
        /// <typeparam name="TViewModel">Type of the view model</typeparam>
        /// <returns>Instance of the viewmodel with all its dependencies</returns>
        public TViewModel Locate<TViewModel>(params ResolverOverride[] resolverOverrides)
        {
            return container.Resolve<TViewModel>(resolverOverrides);
        }

		/// <summary>
		/// Registers a viewmodel
		/// </summary>
		/// <typeparam name="TViewModelInterface">Interface type of the viewmodel</typeparam>
		/// <typeparam name="TViewModel">Type of the viewmodel</typeparam>
		/// <typeparam name="TView">Type of the view</typeparam>
		/// <param name="viewName">Name of the registered instance</param>
        public void Register<TViewModelInterface, TViewModel, TView>(string viewName = "")
            where TViewModel : ViewModelBase, TViewModelInterface
            where TView : IView
        {
            // An empty or null name means the default registration; a named one can sit beside it
            // under the same interface.
            if (string.IsNullOrEmpty(viewName))
            {
                // The View property is filled by resolving TView from the container each time the
                // view model is resolved, so TView must itself be resolvable.
                container.RegisterType<TViewModelInterface, TViewModel>(
                    new InjectionProperty("View", new ResolvedParameter<TView>())
                    );
            }
            else
            {
                container.RegisterType<TViewModelInterface, TViewModel>(
                    viewName,
                    new InjectionProperty("View", new ResolvedParameter<TView>())
                    );
            }
        }

        /// <summary>
        /// Registers a viewmodel
        /// </summary>
        /// <typeparam name="TViewModel">Type of the viewmodel</typeparam>
        /// <typeparam name="TView">Type of the view</typeparam>
        /// <param name="viewName">Name of the registered instance</param>
        public void Register<TViewModel, TView>(string viewName = "")
            where TViewModel : ViewModelBase
            where TView : IView
        {
            // Same rule as the interface overload: no name registers the default mapping for the
            // concrete type.
            if (string.IsNullOrEmpty(viewName))
            {
                container.RegisterType<TViewModel>(
                    new InjectionProperty("View", new ResolvedParameter<TView>())
                    );
            }
            else
            {
                container.RegisterType<TViewModel>(
                    viewName,
                    new InjectionProperty("View", new ResolvedParameter<TView>())
                    );
            }
        }



    }
}
