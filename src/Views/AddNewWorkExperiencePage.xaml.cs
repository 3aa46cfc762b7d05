/*
 * Builds the page's XAML-defined content, sets its title from the shared string constants, and
 * binds it to the injected view model.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;


namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewWorkExperiencePage : ContentPage
{
	public AddNewWorkExperiencePage(AddNewWorkExperienceViewModel viewModel)
	{
		InitializeComponent();
		Title = Strings.AddNewWorkExperience;
		// The XAML bindings resolve against this view model.
		BindingContext = viewModel;
	}
}
