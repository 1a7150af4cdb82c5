/*
 * Code-behind for the XAML load errors view; the constructor builds the XAML-defined content and
 * drops any exception that building throws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View
{
	public partial class XamlLoadErrorsView : UserControl, IXamlLoadErrorsView, IView
	{
		public XamlLoadErrorsView()
		{
			try
			{
				this.InitializeComponent();
			}
			catch
			{
			}
		}
    }
}
