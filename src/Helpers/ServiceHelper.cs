/*
 * Resolves a service of the requested type from the running app's dependency injection container.
 */
namespace NetMauiDocxResumeCreator.Helpers;

public static class ServiceHelper
{
    public static TService GetService<TService>() => IPlatformApplication.Current.Services.GetService<TService>();
}
