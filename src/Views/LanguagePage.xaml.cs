/*
 * Builds a language page from its XAML, binds it to the passed-in view model, and sets its title
 * from shared strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class LanguagePage : ContentPage
{
    public LanguagePage(LanguageViewModel viewModel)
    {
        InitializeComponent();
        // Bindings declared in the page's XAML resolve against this view model.
        BindingContext = viewModel;
        Title = Strings.Language;
    }
}
