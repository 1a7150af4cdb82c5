/*
 * Code-behind for the client settings view; the constructor builds the XAML-defined content and
 * drops any exception that building throws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View
{
	public partial class ClientSettingsView : UserControl, IClientSettingsView, IView
	{
		public ClientSettingsView()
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
