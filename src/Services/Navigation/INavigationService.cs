/*
 * Navigation contract: go to a route with optional parameters, or go back.
 */
namespace NetMauiDocxResumeCreator.Services.Navigation;

public interface INavigationService
{
    Task NavigateToAsync(string route, IDictionary<string, object> parameters = null);

    Task PopAsync();
}
