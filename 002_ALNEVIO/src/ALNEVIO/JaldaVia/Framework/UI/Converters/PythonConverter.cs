using System;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using Environment = ALNEVIO.JaldaVia.Framework.UI.Model.Environment;

namespace ALNEVIO.JaldaVia.Framework.UI.Converters
{
	/// <summary>
	/// Python coverter....
	/// </summary>
	public class PythonConverter : System.Windows.Data.IValueConverter
	{
		/// <summary>
		/// A parameter that parses as a Guid is treated as an item ID whose Code holds the script.
		/// Any other string parameter is used as the Python expression itself.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				string python = "";
				Guid itemId;
				if (parameter is string && Guid.TryParse(parameter as string, out itemId))
				{
					// Get the item
					dynamic myItem = Environment.Current.Model.GetItem(itemId);
					if (myItem != null)
						python = myItem.Code.ToString();
				} else if( parameter is string )
				{
					// We must have an actual python string - use that.
					python = parameter as string;
				}

				// Check if we have python
				if (!string.IsNullOrEmpty(python))
				{
					// Create host
					var myHost = Environment.Current.PythonHost;
	
					// Create a scope
					var myScope = myHost.CreateEmptyScopeWithEnvironment();

					// Set the item being processed
					myScope.SetVariable("item", value);
	
					// Execute expression
					return myHost.ExecuteExpression(python, myScope);

				}

			}
			catch
			{
				// A failure yields null. An empty script or a non-string parameter instead returns
				// the value unchanged.
				return null;
			}
			return value;
		}

		/// <summary>
		/// Converting back is not supported, so the source is never written.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return System.Windows.DependencyProperty.UnsetValue;
		}
	}
}
