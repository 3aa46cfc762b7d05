/*
 * Multi-binding converter that hands the bound values on unchanged as a single array.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace NetMauiDocxResumeCreator.Converters
{
    public class MultiValueConverter : IMultiValueConverter
    {
        public object Convert(object?[]? values, Type targetType, object? parameter, CultureInfo culture)
        {
            // Returns the incoming array itself, so the target gets every bound value in binding
            // order.
            return values!;
        }

        public object[]? ConvertBack(object? value, Type[]? targetTypes, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
