using System;
using System.Windows.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Utils;
using Environment = ALNEVIO.JaldaVia.Framework.UI.Model.Environment;

namespace ALNEVIO.JaldaVia.Framework.UI.Converters
{
	/// <summary>
	/// Converter instantiates XAML textblocks for use with
	/// the Telerik graphs
	/// </summary>
	public class XamlGraphContentSettingsConverter : IValueConverter
	{
		/// <summary>
		/// The parameter is a property path resolved against Environment.Current. The template it
		/// reaches must expose XAMLSource.Value at run time.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				if (parameter is string && Environment.Current != null)
				{
					// Get the template path
					var myVal = parameter as string;

					// Find the template (that is, add the template to the path)
					var myTemplate = TypeHelper.GetPropertyValueFromPath(Environment.Current, myVal);

					// Create the control
					return XamlService.CreateUserControl(((dynamic)myTemplate).XAMLSource.Value);
				}
			}
			catch
			{}

			// This fallback is reached when the parameter is not a string, when there is no
			// environment, or when any step throws. Bindings therefore always receive a control.
			return XamlService.CreateUserControl(@"<TextBlock Text='Error: Unable to create control with selected template'/>");
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return System.Windows.DependencyProperty.UnsetValue;
		}
	}
}
