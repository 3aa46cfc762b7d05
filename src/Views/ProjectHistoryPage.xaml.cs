/*
 * Builds the project history page, binding it to an injected view model and setting its title from
 * shared constants.
 */
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class ProjectHistoryPage : ContentPage
{
    public ProjectHistoryPage(ProjectHistoryViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;

        Title = Constants.Strings.ProjectHistory;
    }
}
