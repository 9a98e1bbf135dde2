using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows;

namespace Quavelio.Common.Converter
{
    /// <summary>
    /// Markup extension and value converter in one; maps an output code to a highlight or gray
    /// brush.
    /// </summary>
    public class OutputToBackgroundConverter : MarkupExtension, IValueConverter
    {
        private static OutputToBackgroundConverter convertor;

        //소스 -> 타겟 변화
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // value must be non-null and its text an integer in Int16 range, or this throws.
            int input = System.Convert.ToInt16(value.ToString());
            // Codes 2 and 3 count as output; 2 is highlighted here and in the input converter
            // alike.
            if(input == 2 || input == 3)
            {
                return (SolidColorBrush)Application.Current.Resources["GeneralFontColor2"];
            }
            else
            {
                return (SolidColorBrush)Application.Current.Resources["GeneralOpacityGrayColor"];
            }

        }

        //소스 <- 타겟 변화
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Every XAML use shares one lazily created static instance.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (convertor == null)
            {
                convertor = new OutputToBackgroundConverter();
            }

            return convertor;
        }
    }
}
