// Stand-in for the MAUI host (on Android, MauiApplication and the activity): creates the app through the app's CreateMauiApp,
// makes its services current and lets the Application set up its main page, as the platform does at start.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace StandIn
{
    public static class MauiHost
    {
        public static Application Start(Func<MauiApp> createMauiApp, string dataFolder)
        {
            Phone.Start(dataFolder);
            var mauiApp = createMauiApp();
            var platformApplication = new PlatformApplication(mauiApp.Services);
            IPlatformApplication.Current = platformApplication;
            platformApplication.Application = mauiApp.Services.GetRequiredService<IApplication>();
            return (Application)platformApplication.Application;
        }

        private sealed class PlatformApplication(IServiceProvider services) : IPlatformApplication
        {
            public IServiceProvider Services { get; } = services;

            public IApplication Application { get; set; }
        }
    }
}
