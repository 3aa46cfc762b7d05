/*
 * Profiles list page: it receives its ProfileViewModel by injection, binds to it and takes its
 * title from Strings.Profiles.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class ProfilesPage : ContentPage
{
    public ProfilesPage(ProfileViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        Title = Strings.Profiles;
    }
}
