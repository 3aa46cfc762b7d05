/*
 * Implements navigation with Shell routes. Parameters travel as a dictionary that Shell hands to
 * QueryProperty targets on the destination page.
 */
namespace NetMauiDocxResumeCreator.Services.Navigation;

public class MauiNavigationService : INavigationService
{
    public Task NavigateToAsync(string route, IDictionary<string, object> parameters = null)
    {
        return parameters != null
            ? Shell.Current.GoToAsync(route, parameters)
            : Shell.Current.GoToAsync(route);
    }

    public Task PopAsync()
    {
        // ".." is Shell's relative route for going back one page.
        return Shell.Current.GoToAsync("..");
    }
}
