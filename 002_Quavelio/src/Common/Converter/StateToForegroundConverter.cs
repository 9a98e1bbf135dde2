/*
 * Picks a foreground brush for a state value: null and text that is exactly "1", "2" or "3" get
 * "GeneralGridSelectFontColor", and everything else gets "MinusColor". ProvideValue hands every
 * XAML use one shared instance, and ConvertBack throws, so only one-way bindings work.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows;

namespace Quavelio.Common.Converter
{
    public class StateToForegroundConverter : MarkupExtension, IValueConverter
    {
        private static StateToForegroundConverter convertor;

        //소스 -> 타겟 변화
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Null gets the same brush as a matching state rather than MinusColor.
            if(value == null)
            {
                return (SolidColorBrush)Application.Current.Resources["GeneralGridSelectFontColor"];
            }

            // Matching is on text rather than a parsed number, so int 1 and "1" match, but " 1",
            // "01" or "1.0" fall through to MinusColor.
            if(value.ToString().Equals("1") || value.ToString().Equals("2") || value.ToString().Equals("3")) 
            {
                return (SolidColorBrush)Application.Current.Resources["GeneralGridSelectFontColor"];
            } else
            {
                return (SolidColorBrush)Application.Current.Resources["MinusColor"];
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
            if (convertor == null)
            {
                convertor = new StateToForegroundConverter();
            }

            return convertor;
        }
    }
}
