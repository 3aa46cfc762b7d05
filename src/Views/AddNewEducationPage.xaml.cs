/*
 * Builds a page whose XAML bindings resolve against a view model supplied by its caller.
 */
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewEducationPage : ContentPage
{
	public AddNewEducationPage(AddNewEducationViewModel viewModel)
	{
		InitializeComponent();
		// Set after InitializeComponent loads the XAML, so the declared bindings resolve against
		// this view model.
		BindingContext = viewModel;
		Title = NetMauiDocxResumeCreator.Constants.Strings.AddNewEducation;
	}
}
