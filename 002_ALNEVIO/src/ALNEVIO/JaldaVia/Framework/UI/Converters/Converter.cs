/*
 * WPF value converters for bindings. One returns the current user's language code, falling back to
 * the model's default language. One wraps the environment's localized prefix lookup. One renders a
 * TimeSpan as text. All of them only convert one way: converting back either returns
 * DependencyProperty.UnsetValue or throws NotSupportedException.
 */
using Microsoft.Win32;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Utils.Time;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Directory = System.IO.Directory;

namespace ALNEVIO.JaldaVia.Framework.UI.Converters
{
	public class GetCurrentLanguage : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// If Environment.Current or its user is null, the null-conditional leaves user null
			// and the default-language lookup below runs instead.
			dynamic user = ALNEVIO.JaldaVia.Framework.UI.Model.Environment.Current?.CurrentUser;
			if (user != null && user.Language != null)
				return user.Language.Code;
			try
			{
				// If Model is null, the whole chain yields null. Any exception thrown during the
				// lookup is swallowed, so the converter falls through to the literal "Error"
				// instead of breaking the binding.
				dynamic defaultLanguage = ALNEVIO.JaldaVia.Framework.UI.Model.Environment.Current?.Model?.GetItems(DataRepositoryShared.RSEntityTypes.RSLanguage, true).Cast<dynamic>().FirstOrDefault(l => l.IsDefault);
				if (defaultLanguage != null)
					return defaultLanguage.Code;
			}
			catch
			{
			}
			return "Error";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}
	}

	public class PrefixStringLanguageConverter : IValueConverter
	{
		/// <summary>
		/// This static overload lets code outside bindings apply the same prefix rule. The binding
		/// entry point below calls it and ignores targetType and culture.
		/// </summary>
		public static string Convert(object value, object parameter)
		{
			// Prefixing only happens when a string parameter is given and the value renders
			// non-empty. A null value renders as an empty string.
			if (parameter is string && value != null && value.ToString().Length > 0)
				return ALNEVIO.JaldaVia.Framework.UI.Model.Environment.Current.GetLocalPrefixStringAutoUpperCaseDontAddMissing(parameter.ToString(), value.ToString());
			else
				return value?.ToString() ?? "";
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert(value, parameter);
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}
	}

	public class TimeSpanFormaterConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any value that is not a TimeSpan, null included, renders as an empty string.
			if (value is TimeSpan)
			{
				var ts = (TimeSpan)value;
				return ts.FormatTimeSpan(false, false);
			}
			else
			{

				return "";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

}
