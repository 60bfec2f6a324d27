using System;
using System.Globalization;
using System.Windows.Data;

namespace Hitori
{
	/// <summary>
	/// Value: days since the first start. Parameter: { trial days, dates ok }. True while the dates
	/// are ok and the trial has not run out.
	/// </summary>
	public class UsageAllowedConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object[] args = (object[])parameter;
			return (bool)args[1] && (int)value <= (int)args[0];
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Value: days since the first start. Parameter: { trial days, format }, the format taking the
	/// days first and the trial days second.
	/// </summary>
	public class TrialMessageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object[] args = (object[])parameter;
			return string.Format((string)args[1], value, args[0]);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
