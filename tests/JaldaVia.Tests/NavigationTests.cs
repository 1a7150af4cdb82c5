using System;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using Unity;
using Unity.Resolution;
using Xunit;

namespace JaldaVia.Tests
{
    public class NavigationTests
    {
        // The sample data's PDF page; its page parameter "Page" holds "1".
        private static readonly Guid ManualPage = new Guid("ba5ed3e2-1dde-4d00-adc4-086d760b08c8");

        /// <summary>
        /// ViewModelService names WPF types, so under Mono the page item the model returns is handed
        /// to the page's view model as ViewModelService makes it.
        /// </summary>
        [Fact]
        public void APagesParametersReachItsViewModel()
        {
            var container = TestFramework.Boot();
            var page = container.Resolve<IDataModel>().GetItem(ManualPage);
            var viewModel = container.Resolve<PdfViewModel>(new ParameterOverride("url", (string)page.URL));

            // Called statically: under Mono the runtime binder cannot read a view model's members.
            viewModel.TrySetParameters((object)page);

            Assert.Equal("1", viewModel.GetParameterValue("Page"));
        }
    }
}
