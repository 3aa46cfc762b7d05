/*
 * Builds the XAML page, binds it to the supplied view model, and sets its title.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditReferencePage : ContentPage
{
    public EditReferencePage(EditReferenceViewModel viewModel)
    {
        InitializeComponent();

        // Any XAML bindings resolve against this view model.
        BindingContext = viewModel;

        Title = Strings.EditReference;
    }
}
