/*
 * Maps a numeric code to a brush from application resources for a one-way binding: codes 1 and 2
 * get "GeneralFontColor2", and anything else gets the gray "GeneralOpacityGrayColor". As a markup
 * extension it can be written inline in XAML, and ProvideValue hands every use one shared
 * instance.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows;

namespace Quavelio.Common.Converter
{
    public class InputToBackgroundConverter : MarkupExtension, IValueConverter
    {
        private static InputToBackgroundConverter convertor;

        //소스 -> 타겟 변화
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A null or non-numeric value counts as no code and gets the gray brush.
            Int16.TryParse(value?.ToString(), out short input);
            // For example, "2" gives the colored brush, while "5", "abc" or a number beyond the
            // Int16 range leaves input at 0 and gives gray.
            if(input == 2 || input == 1)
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

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Created on first use and then shared, since it keeps no per-binding state.
            if (convertor == null)
            {
                convertor = new InputToBackgroundConverter();
            }

            return convertor;
        }
    }
}
