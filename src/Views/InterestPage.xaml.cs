/*
 * Page that receives its view model through the constructor, binds it, and sets its title from a
 * shared string constant.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class InterestPage : ContentPage
{
	public InterestPage(InterestViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
		Title = Strings.Interest;
	}
}
