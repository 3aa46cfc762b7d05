/*
 * Builds the page's XAML view, binds it to the injected view model, and sets its title from shared
 * string constants.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditOtherSectionDetailEntryPage : ContentPage
{
    public EditOtherSectionDetailEntryPage(EditOtherSectionDetailEntryViewModel viewModel)
    {
        InitializeComponent();
        // Set after InitializeComponent, so the bindings the XAML created resolve against this
        // view model.
        BindingContext = viewModel;
        Title = Strings.EditEntry;
    }
}
