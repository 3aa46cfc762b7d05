/*
 * Achievement page that receives its view model through the constructor and binds to it.
 */
namespace NetMauiDocxResumeCreator.Views;

using NetMauiDocxResumeCreator.ViewModels;
using NetMauiDocxResumeCreator.Constants;

public partial class AchievementPage : ContentPage
{
	public AchievementPage(AchievementViewModel viewModel)
	{
		InitializeComponent();
		// The XAML bindings resolve against this view model.
		BindingContext = viewModel;
		
		Title = Strings.Achievement;
	}
}
