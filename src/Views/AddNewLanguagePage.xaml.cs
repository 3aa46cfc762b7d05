/*
 * Code-behind that builds the add-language page and binds its XAML to the view model passed to its
 * constructor.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewLanguagePage : ContentPage
{
    public AddNewLanguagePage(AddNewLanguageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // The page title comes from the shared string constants.
        Title = Strings.AddNewLanguage;
    }
}
