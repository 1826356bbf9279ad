/*
 * Turns a bound int into a bool for one-way WPF bindings: zero gives false and any other int gives
 * true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	// This converter will convert to Boolean.
	class ObjectToBoolConverter : IValueConverter
	{
		public object Convert(Object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be a boxed int, because anything else fails this cast.
			if ((int)value == 0)
			{
				return false;
			}
			else
				return true;
		}

		public object ConvertBack(Object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("This is oneway converter, so ConvertBack is not supported");
		}
	}
}
