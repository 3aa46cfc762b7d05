/*
 * Displays education details, with data bindings resolved against the view model passed into its
 * constructor.
 */
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EducationPage : ContentPage
{
	public EducationPage(EducationViewModel viewModel)
	{
		InitializeComponent();
        BindingContext = viewModel;
        Title = Constants.Strings.Education;
	}
}
