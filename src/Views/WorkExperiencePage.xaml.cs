/*
 * Shows the work experience page, bound to an injected view model, with its title taken from
 * shared string constants.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class WorkExperiencePage : ContentPage
{
	public WorkExperiencePage(WorkExperienceViewModel viewModel)
	{
		InitializeComponent();
        this.BindingContext = viewModel;
        this.Title = Strings.WorkExperience;
    }
}
