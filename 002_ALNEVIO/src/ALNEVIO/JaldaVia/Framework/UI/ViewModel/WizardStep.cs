/*
 * Describes one wizard step: its view model, name, position, icon, header flag, help link and
 * width limit, plus a Clickable flag that raises change notification only when its value flips.
 */
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Framework.Model;
using System.Diagnostics;
using System.Windows;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
	public class WizardStep : PropertyChangedBase
	{
		private bool clickable = false;
		public string Icon { get; set; } = "/RSPResource;component/Images/essential/add-line-64.png";
		/// <summary>
		/// The constructor always assigns MaxWidth, so this initializer is overwritten. The
		/// parameter's own default is also 800.
		/// </summary>
		public double MaxWidth { get; } = 800;

		public WizardStep(WizardStepViewModelBase viewModel, string name, int position, string icon = "", bool showHeader = true, string helpLink = "",double maxWidth = 800)
		{
			ViewModel = viewModel;
			Name = name;
			Position = position;
			ShowHeader = showHeader;
			HelpLink = helpLink;
			HelpClickedCommand = new RelayCommand(HelpClicked);
			MaxWidth = maxWidth;
			// A null or empty icon keeps the default add-line image.
			if (!string.IsNullOrEmpty(icon)) Icon = icon;
		}

		private void HelpClicked()
		{
			// HelpLink is handed to Process.Start unchanged, so the shell opens it with its
			// default handler.
			Process.Start(this.HelpLink);
		}

		public RelayCommand HelpClickedCommand { get; }
		public WizardStepViewModelBase ViewModel { get; set; }
		public string Name { get; set; }
		public int Position { get; set; }
		public string HelpLink { get; }
		public bool Clickable
		{
			get
			{
				return clickable;
			}
			set
			{
				if (clickable != value)
				{
					clickable = value;
					NotifyPropertyChanged("Clickable");
				}
			}
		}
		public bool ShowHeader { get; }
	}
}
