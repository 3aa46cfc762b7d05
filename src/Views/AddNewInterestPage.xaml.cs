/*
 * Code-behind that builds the add-interest page and binds its XAML to the view model passed to its
 * constructor.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewInterestPage : ContentPage
{
    public AddNewInterestPage(AddNewInterestViewModel viewModel)
    {
        InitializeComponent();
        // Bindings declared in the XAML resolve against this view model.
        BindingContext = viewModel;
        Title = Strings.AddNewInterest;
    }
}
