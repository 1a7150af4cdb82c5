/*
 * Bindable model of a banner message: text, key, link, and an optional button with a caption and
 * an action. Severity drives the colour, brush and icon. These are computed on each read, not
 * stored, so the severity setter raises notifications for all four. ButtonAction and ButtonVisible
 * are plain auto-properties that raise no notification, so a change made after binding is not seen
 * by the view.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ALNEVIO.JaldaVia.Framework.UI.GSColors;
using ALNEVIO.JaldaVia.Framework.Model;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
	public class BannerMessage : ALNEVIO.JaldaVia.Framework.Model.PropertyChangedBase
	{

		private string key;
		private BannerMessageSeverity bannerMessageSeverity;
		private string url;
		private string message;
		private string buttonContent;

		public Action ButtonAction { get; set; }
		public bool ButtonVisible { get; set; }

		public string URL
		{
			get { return url; }
			// Unlike the other setters, URL raises its notification even when the value is
			// unchanged.
			set { url = value; NotifyPropertyChanged(() => this.URL); }
		}

		public string Message
		{
			get { return message; }
			set { if (message != value) { message = value; NotifyPropertyChanged(() => this.Message); } }
		}

		public string Key
		{
			get { return key; }
			set { if (key != value) { key = value; NotifyPropertyChanged(() => this.Key); } }
		}

		public string ButtonContent
		{
			get { return buttonContent; }
			set { if (buttonContent != value) { buttonContent = value; NotifyPropertyChanged(() => this.ButtonContent); } }
		}


		public BannerMessageSeverity BannerMessageSeverity
		{
			get { return bannerMessageSeverity; }
			// Color, Brush and ImagePath derive from severity, so they are notified too.
			set { if (bannerMessageSeverity != value) { bannerMessageSeverity = value; NotifyPropertyChanged(() => BannerMessageSeverity); NotifyPropertyChanged(() => Color); NotifyPropertyChanged(() => Brush); NotifyPropertyChanged(() => ImagePath); } }
		}

		public Color Color
		{
			get
			{
				// Any severity without a case falls back to the same colour as Medium.
				switch (BannerMessageSeverity)
				{
					case BannerMessageSeverity.Mild:
						return GSColors.GSColors.Warning;
					case BannerMessageSeverity.Medium:
						return GSColors.GSColors.Worse;
					case BannerMessageSeverity.Severe:
						return GSColors.GSColors.Bad;
					default:
						return GSColors.GSColors.Worse;
				}
			}
		}

		public Brush Brush
		{
			get
			{
				// The brush uses the same mapping as Color, so the two stay consistent for every
				// severity.
				switch (BannerMessageSeverity)
				{
					case BannerMessageSeverity.Mild:
						return GSColors.GSColors.WarningBrush;
					case BannerMessageSeverity.Medium:
						return GSColors.GSColors.WorseBrush;
					case BannerMessageSeverity.Severe:
						return GSColors.GSColors.BadBrush;
					default:
						return GSColors.GSColors.WorseBrush;
				}
			}
		}

		public string ImagePath
		{
			get
			{
				// Any other severity gets the triangle icon, the same as Mild, while its colour
				// and brush fall back to Medium's.
				if (BannerMessageSeverity == BannerMessageSeverity.Medium)
					return "/RSPResource;component/Images/core/alert-circle-64.png";
				else if (BannerMessageSeverity == BannerMessageSeverity.Mild)
					return "/RSPResource;component/Images/core/alert-triangle-64.png";
				else if (BannerMessageSeverity == BannerMessageSeverity.Severe)
					return "/RSPResource;component/Images/core/alert-octagon-64.png";
				else
					return "/RSPResource;component/Images/core/alert-triangle-64.png";
			}
		}

	}
}
