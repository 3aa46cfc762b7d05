/*
 * Builds the resumes page, binds its XAML to the given view model and sets its title from shared
 * constants.
 */
namespace NetMauiDocxResumeCreator.Views;

public partial class ResumesPage : ContentPage
{
    public ResumesPage(ViewModels.ResumeViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        Title = Constants.Strings.Resumes;
    }
}
