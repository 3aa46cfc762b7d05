/*
 * MAUI page that loads its XAML layout, binds the injected view model and sets a title.
 */
using NetMauiDocxResumeCreator.ViewModels;
using Microsoft.Maui.Controls;


namespace NetMauiDocxResumeCreator.Views;

public partial class OtherSectionPage : ContentPage
{
    public OtherSectionPage(OtherSectionViewModel viewModel)
    {
        // Builds the XAML-declared controls before anything else touches the page.
        InitializeComponent();

        BindingContext = viewModel;

        Title = Constants.Strings.OtherSection;
    }
}
