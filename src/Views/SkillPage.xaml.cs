/*
 * Shows the skill page, binds its XAML to the supplied view model, and sets a shared title.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class SkillPage : ContentPage
{
	public SkillPage(SkillViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
        Title = Strings.Skill;
    }
}
