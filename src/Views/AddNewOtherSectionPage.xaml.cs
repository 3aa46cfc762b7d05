/*
 * Code-behind for the add-other-section page: binds to the view model passed in and takes its
 * title from the strings constants.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewOtherSectionPage : ContentPage
{
	public AddNewOtherSectionPage(AddNewOtherSectionViewModel viewModel)
	{
		InitializeComponent();
        BindingContext = viewModel;
        Title = Strings.AddNewOtherSection;
    }
}
