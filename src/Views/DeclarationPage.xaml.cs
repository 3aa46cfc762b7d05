/*
 * Builds the declaration page from a supplied view model, which serves as its binding context, and
 * titles it from a string constant.
 */
using NetMauiDocxResumeCreator.ViewModels;
using NetMauiDocxResumeCreator.Constants;
namespace NetMauiDocxResumeCreator.Views;

public partial class DeclarationPage : ContentPage
{
    public DeclarationPage(DeclarationViewModel viewModel)
    {
        InitializeComponent();

        // Set after InitializeComponent, so the XAML-created controls exist when their bindings
        // resolve against this view model.
        BindingContext = viewModel;
        Title = Strings.Declaration;
    }
}
