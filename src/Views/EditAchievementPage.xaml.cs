/*
 * Builds the page's XAML-defined controls, binds them to the view model it is given, and titles
 * the page from shared string constants.
 */
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditAchievementPage : ContentPage
{
    public EditAchievementPage(EditAchievementViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;
        Title = Constants.Strings.EditAchievement;
    }
}
