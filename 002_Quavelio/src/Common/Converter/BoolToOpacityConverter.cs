using System;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Data;

namespace Quavelio.Common.Converter
{
	/// <summary>
	/// Turns an active flag into opacity; usable directly in XAML as a markup extension.
	/// </summary>
	public class BoolToOpacityConverter : MarkupExtension, IValueConverter
	{
		private static BoolToOpacityConverter convertor;

		/// <summary>
		/// 첫번째 변환기
		/// Bool 타입의 value값을 Opacity 값으로 변경 
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null counts as active so unbound items are not dimmed; a non-bool value throws
			// InvalidCastException.
			if (value == null)
				return 1;

			if ((bool)value)
				return 1;	//활성화

			return 0.8;	//비활성화
		}

		/// <summary>
		/// 두번째 변환기 (사용 X)
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Every XAML use shares one instance, which is fine because the converter has no state.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (convertor == null)
			{
				convertor = new BoolToOpacityConverter();
			}
			return convertor;
		}
	}
}
