using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.Calendar.Helper
{

	/// <summary>
	/// [Calendar Widget]  로그인 화면에서 숨기는 Gride의 가시성을 State값에 따라 변경 해주는 Converter.
	/// </summary>
	public sealed class MultipleAccountVisibilityConverter : IMultiValueConverter
	{
        /// <summary>
        /// Data를 User interface값으로 변경 해주는 Method
        /// </summary>
		public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Both casts throw on null or UnsetValue, so both bindings must resolve before Convert
			// runs.
			ServiceState AccountState = (ServiceState)values[0];
			Visibility IsVisibility = (Visibility)values[1];

			switch (AccountState)
			{
				// 일반 상태
				case ServiceState.AvailableTransport:
				case ServiceState.BusyNow:
				case ServiceState.Synchronizing:
				case ServiceState.OutOfRetry:
					// In the four normal states the given visibility passes through; every other
					// state, such as the login state, collapses the grid.
					return IsVisibility;
				default:
					return Visibility.Collapsed;


			}
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// One-way only; a TwoWay binding would throw.
			throw new System.NotSupportedException();
		}
	}
}
