/*
 * Builds the contact information page, binding its XAML controls to the injected view model and
 * titling it from shared strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class ContactInformationPage : ContentPage
{
    public ContactInformationPage(ContactInformationViewModel viewModel)
    {
        InitializeComponent();
        // Bindings declared in the page's XAML resolve against this view model.
        this.BindingContext = viewModel;
        Title = Strings.ContactInformation;
    }
}
