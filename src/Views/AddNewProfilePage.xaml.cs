/*
 * Builds the page's XAML controls, then binds them to the injected view model and sets the title.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewProfilePage : ContentPage
{
    public AddNewProfilePage(AddNewProfileViewModel viewModel)
    {
        InitializeComponent();
        
        BindingContext = viewModel;

        Title = Strings.AddNew;
    }
}
