// Stand-in for Microsoft.Maui.Hosting and the Microsoft.Maui core interfaces: the app builder over Microsoft.Extensions.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Maui
{
    public interface IApplication { }

    public interface IPlatformApplication
    {
        static IPlatformApplication Current { get; set; }

        IServiceProvider Services { get; }

        IApplication Application { get; }
    }

    public class Keyboard { }
}

namespace Microsoft.Maui.Hosting
{
    public sealed class MauiApp
    {
        internal MauiApp(IServiceProvider services) => Services = services;

        public IServiceProvider Services { get; }

        public static MauiAppBuilder CreateBuilder() => new();
    }

    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder() { }

        public IServiceCollection Services { get; } = new ServiceCollection();

        public MauiApp Build() => new(Services.BuildServiceProvider());
    }

    public interface IFontCollection
    {
        IFontCollection AddFont(string filename, string alias = null);
    }

    public static class FontsMauiAppBuilderExtensions
    {
        // Fonts only change how text is drawn; here nothing is drawn, so the registrations are kept and not used.
        public static MauiAppBuilder ConfigureFonts(this MauiAppBuilder builder, Action<IFontCollection> configureDelegate)
        {
            var fonts = new FontCollection();
            configureDelegate(fonts);
            builder.Services.AddSingleton<IFontCollection>(fonts);
            return builder;
        }

        private sealed class FontCollection : List<(string Filename, string Alias)>, IFontCollection
        {
            public IFontCollection AddFont(string filename, string alias = null)
            {
                Add((filename, alias));
                return this;
            }
        }
    }
}

namespace Microsoft.Maui.LifecycleEvents
{
    // The app imports this namespace; nothing of it is called.
    public interface ILifecycleBuilder { }
}
