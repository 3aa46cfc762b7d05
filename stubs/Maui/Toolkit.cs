// Stand-in for CommunityToolkit.Maui (builder extension and DrawingView's image export), with only the members the app calls.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui
{
    public class Options { }

    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder unchanged and never calls options, unlike the toolkit, which invokes
        /// the delegate and registers its services and handlers.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder, Action<Options> options = null) => builder;
    }
}

namespace CommunityToolkit.Maui.Converters
{
    // The app imports this namespace; nothing of it is called.
    public interface ICommunityToolkitValueConverter { }
}

namespace CommunityToolkit.Maui.Core
{
    public interface IDrawingLine
    {
        ObservableCollection<PointF> Points { get; set; }

        Color LineColor { get; set; }

        float LineWidth { get; set; }
    }
}

namespace CommunityToolkit.Maui.Views
{
    public class DrawingLine : IDrawingLine
    {
        public ObservableCollection<PointF> Points { get; set; } = new();

        public Color LineColor { get; set; } = Colors.Black;

        public float LineWidth { get; set; } = 5;
    }

    public class DrawingView : View
    {
        // Writes the lines as an SVG image of the given size on the background colour.
        public static ValueTask<Stream> GetImageStream(IEnumerable<IDrawingLine> lines, Size imageSize, Brush background, CancellationToken token = default)
        {
            string Number(double value) => value.ToString(CultureInfo.InvariantCulture);
            // Unlike the toolkit, which encodes a raster image, this writes point coordinates
            // unscaled and never checks the token.
            var svg = new StringBuilder($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{Number(imageSize.Width)}\" height=\"{Number(imageSize.Height)}\">");
            if (background is SolidColorBrush brush)
                svg.Append($"<rect width=\"100%\" height=\"100%\" fill=\"{brush.Color.ToArgbHex()}\"/>");
            foreach (var line in lines)
                svg.Append($"<polyline fill=\"none\" stroke=\"{line.LineColor.ToArgbHex()}\" stroke-width=\"{Number(line.LineWidth)}\" points=\"{string.Join(" ", line.Points.Select(p => $"{Number(p.X)},{Number(p.Y)}"))}\"/>");
            svg.Append("</svg>");
            return ValueTask.FromResult<Stream>(new MemoryStream(Encoding.UTF8.GetBytes(svg.ToString())));
        }
    }
}
