/*
 * Code-behind for the statistics view that builds its XAML content. Its Loaded and Unloaded
 * handlers turn notification on the bound StatisticsViewModel on while the control is shown and
 * off once it is removed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View
{
	public partial class StatisticsView : UserControl, IStatisticsView, IView
	{
		public StatisticsView()
		{
			try
			{
				this.InitializeComponent();
			}
			catch
			{
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			(DataContext as StatisticsViewModel).NotifyEnabled=true;
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			(DataContext as StatisticsViewModel).NotifyEnabled=false;
		}
    }
}
