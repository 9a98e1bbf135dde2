/*
 * Picks a foreground brush from application-wide resources for an IMEI status value, and serves as
 * a XAML markup extension so bindings can use it inline. Only a value whose text equals the fixed
 * status literal gets "MainColor"; null, empty and any other text get "MinusColor".
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Data;

namespace Quavelio.Common.Converter
{
    public class ImeiToForegroundConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Shared instance handed out by ProvideValue, so every XAML use of this extension gets the
        /// same converter object.
        /// </summary>
        private static ImeiToForegroundConverter convertor;

        /// <summary>
        /// 첫번째 변환기
        /// IMEI 상태 값을 전경색 브러시로 변경 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
                return (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["MinusColor"];

            // The match is an exact, case-sensitive string.Equals, so a status with surrounding
            // spaces also falls through to "MinusColor".
            if (value.ToString().Equals("정상"))
                return (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["MainColor"]; 

            return (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["MinusColor"];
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
            // Bindings that use this converter must be one-way; a two-way binding would throw here
            // when writing back.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (convertor == null)
            {
                convertor = new ImeiToForegroundConverter();
            }
            return convertor;
        }
    }
}
