/*
 * Builds the page's XAML layout, binds it to the view model passed into the constructor, and sets
 * its title from the shared strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class ProfileDetailPage : ContentPage
{
    public ProfileDetailPage(ProfileDetailViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        Title = Strings.ProfileDetail;
    }
}
