/*
 * Builds the page's XAML-defined UI, binds it to the injected clone-profile view model, and sets
 * the page title from shared strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class CloneProfilePage : ContentPage
{
    public CloneProfilePage(CloneProfileViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        Title = Strings.CloneProfile;
    }
}
