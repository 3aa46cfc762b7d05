/*
 * Page whose bindings resolve against the view model passed to its constructor, titled from a
 * shared string.
 */
using NetMauiDocxResumeCreator.ViewModels;
using NetMauiDocxResumeCreator.Constants;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewAchievementPage : ContentPage
{
	public AddNewAchievementPage(AddNewAchievementViewModel viewModel)
	{
		InitializeComponent();
		
		BindingContext = viewModel;
        Title = Strings.AddNewAchievement;
	}
}
