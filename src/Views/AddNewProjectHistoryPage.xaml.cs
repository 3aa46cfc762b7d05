/*
 * Page for adding a project history entry, bound to the view model passed into its constructor and
 * titled from shared string constants.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewProjectHistoryPage : ContentPage
{
    public AddNewProjectHistoryPage(AddNewProjectHistoryViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;
        Title = Strings.AddNewProjectHistory;
    }
}
