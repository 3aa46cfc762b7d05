/*
 * Builds the education editing page from its XAML and sets its title.
 */
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditEducationPage : ContentPage
{
    /// <summary>
    /// Edit Education page constructor
    /// </summary>
    public EditEducationPage(EditEducationViewModel viewModel)
    {
        InitializeComponent();
        // The XAML bindings resolve against this view model, which the caller supplies.
        BindingContext = viewModel;
        Title = Constants.Strings.EditEducation;
    }
}
