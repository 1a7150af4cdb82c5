using System;
using System.Windows.Data;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using Environment = ALNEVIO.JaldaVia.Framework.UI.Model.Environment;

namespace ALNEVIO.JaldaVia.Framework.UI.Converters
{
	/// <summary>
	/// Value converter will transform a string containing
	/// a Guid into an IRSProxyItem
	/// </summary>
	public class GuidToItemConverter : IValueConverter
	{
		/// <summary>
		/// The value is tried before the parameter, so a parsable value string always wins. If
		/// Environment.Current is null or neither string parses, the value is returned unchanged.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				// Convert the string value to a Guid
				if ((value is string || parameter is string) && Environment.Current != null)
				{
					// Try as value
					if (value is string)
					{
						Guid itemId;
						if (Guid.TryParse(value as string, out itemId))
						{
							// Wrap current item
							return Environment.Current.Model.GetItem(Guid.Empty, itemId);
						}
					}
					// Try as parameter
					if (parameter is string)
					{
						Guid itemId;
						if (Guid.TryParse(parameter as string, out itemId))
						{
							// Wrap current item
							return Environment.Current.Model.GetItem(Guid.Empty, itemId);
						}
					}
				}
			}
			catch
			{
			}
			
			return value;
		}

		/// <summary>
		/// This is a one-way converter. Returning UnsetValue leaves the source untouched.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return System.Windows.DependencyProperty.UnsetValue;
		}
	}
}
