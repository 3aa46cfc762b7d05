/*
 * Drives the main menu. TapCommand navigates to the route passed as its parameter, and a
 * "GoToResumePage" message from ProfileViewModel navigates to the route in ResumesPage. Route
 * names and card texts are read from Strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels;

public class HomeViewModel : ViewModelBase
{
    public HomeViewModel(IDialogService dialogService, INavigationService navigationService) : base(dialogService, navigationService)
    {
        // Each navigation adds a "Dummy" parameter holding the current tick count, so successive
        // navigations carry different query values.
        TapCommand = new Command<string>(async (route) =>
        {
            await NavigationService.NavigateToAsync(route, new Dictionary<string, object>()
            {
                { "Dummy", DateTime.Now.Ticks.ToString() },
            });
        });

        // The message carries no argument, so the Subscribe overload with only a sender type is
        // used.
        MessagingCenter.Subscribe<ProfileViewModel>(this, "GoToResumePage", async (sender) =>
        {
            await NavigationService.NavigateToAsync(ResumesPage, new Dictionary<string, object>()
            {
                { "Dummy", DateTime.Now.Ticks.ToString() },
            });
        });
    }

    public ICommand TapCommand { get; set; }

    public string ProfilesPage => Strings.ProfilesPage;
    public string TemplatesPage => Strings.TemplatesPage;
    public string ResumesPage => Strings.ResumesPage;

    public string Profiles => Strings.Profiles;
    public string Templates => Strings.Templates;
    public string Resumes => Strings.Resumes;

    public string ProfilesDescription => Strings.Profiles_description;
    public string TemplatesDescription => Strings.Templates_description;
    public string ResumesDescription => Strings.Resumes_description;
}
