/*
 * Binding converter that decodes a base64 string into an image source and falls back to a bundled
 * photo.png when the string is null or empty.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace NetMauiDocxResumeCreator.Converters
{
    public class ImageConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The cast throws if the bound value is not a string.
            if (string.IsNullOrEmpty((string?)value))
            {
                return ImageSource.FromFile("photo.png");
            }
            else
            {
                // Malformed base64 throws here.
                var byteArray = System.Convert.FromBase64String((string?)value!);

                // The factory wraps the same decoded bytes in a new stream on each call, so the
                // image can be loaded more than once.
                return ImageSource.FromStream(() => new MemoryStream(byteArray));
            }
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
