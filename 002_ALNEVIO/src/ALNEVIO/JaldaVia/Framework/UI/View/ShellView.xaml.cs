using System;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using GalaSoft.MvvmLight;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using Microsoft.Practices.Unity;
using Module.WPFUI.Framework.UI.Helpers;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
	/// <summary>
	/// ShellView is the 'Chrome' that surrounds the main content window
	/// </summary>
	public partial class ShellView : Window, IShellView
	{
		/// <summary>
		/// Create a new instance
		/// </summary>
		public ShellView()
		{
			// The XAML wires Closing to MainContentWindow_Closing, so the window placement is
			// saved whenever this window closes.
			InitializeComponent();
		}

		#region Private Methods and Properties

		/// <summary>
		/// This resolves a fresh lookup from the Unity container on every access. It relies on
		/// Application.Current exposing a Container property at run time.
		/// </summary>
		private ILocalDataStore LocalSettings
		{
			get { return ((Application.Current as dynamic).Container as IUnityContainer).Resolve<ILocalDataStore>(); }
		}

		/// <summary>
		/// Fires after the window handle is established
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The placement is applied after the base call because restoring it needs the window
			// handle, which only exists from this point on.
			base.OnSourceInitialized(e);

			// Restore the last saved state of the main window placement
			WindowPlacementHelper.SetPlacement(this, LocalSettings.LastMainWindowSavedState);
		}

		/// <summary>
		/// Handled event for close button click event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			// These button handlers act on Application.Current.MainWindow rather than on this
			// instance, so they only affect this window while it is the main window.
			Application.Current.MainWindow.Close();
		}


		/// <summary>
		/// Handled event for minimize button click event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MinButton_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.MainWindow.WindowState = WindowState.Minimized;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the ShellRegion so that it can be registered with Prism for navigation
		/// </summary>
		public FrameworkElement ShellRegion => MainShellRegion;

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handled event for maximize button click event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MaxButton_Click(object sender, RoutedEventArgs e)
		{
			// A minimized window is left unchanged, because only Maximized and Normal are toggled
			// here.
			if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
			{
				Application.Current.MainWindow.WindowState = WindowState.Normal;
			}
			else if (Application.Current.MainWindow.WindowState == WindowState.Normal)
			{
				Application.Current.MainWindow.WindowState = WindowState.Maximized;
			}
		}

		/// <summary>
		/// Handled event for drag the window 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove must be called while the left mouse button is down. Calling it from another
			// button's press throws an exception.
			Application.Current.MainWindow.DragMove();
		}

		/// <summary>
		/// Handle event when the window begins to close
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainContentWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Save the window placement
			LocalSettings.LastMainWindowSavedState = WindowPlacementHelper.GetPlacement(this);
		}


		#endregion
	}
}
