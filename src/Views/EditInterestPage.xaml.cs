/*
 * Builds the page from its XAML, binds it to the supplied view model, and sets its title.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditInterestPage : ContentPage
{
	public EditInterestPage(EditInterestViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
		Title = Strings.EditInterest;
	}
}
